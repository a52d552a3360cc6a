using UnityEngine;
using System.Collections;

/// <summary>
/// Top-down follow camera: stands at height over the player, the focus point or the middle of
/// player and spotter, and widens its field of view while the player dresses.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public static CameraMovement camMovement;

    public Transform player;
    public Transform spotter;
    public Vector3 focusPos;
    public float height;
    public float coolDownTime;
    public float middleOutWait;
    public float middleFOV;
    public bool focusingOnSomething, spotted, lockHorizontal, lockVertical, coolingDown, middlingOut;

    Camera cam;

    private void Awake()
    {
        camMovement = this;
        cam = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        Vector3 target = player.position;
        if (focusingOnSomething)
        {
            target = focusPos;
        }
        else if (spotted && spotter != null)
        {
            target = (player.position + spotter.position) * .5f;
        }

        // Height is the camera's own y, as Screenshots places it.
        Vector3 pos = transform.position;
        if (!lockHorizontal)
        {
            pos.x = target.x;
        }
        if (!lockVertical)
        {
            pos.z = target.z;
        }
        pos.y = height;
        transform.position = pos;
    }

    IEnumerator CoolDown()
    {
        coolingDown = true;
        yield return new WaitForSeconds(coolDownTime);
        coolingDown = false;
    }

    IEnumerator WaitToMiddleOut()
    {
        yield return new WaitForSeconds(middleOutWait);
        middlingOut = true;
        cam.fieldOfView = middleFOV;
    }

    IEnumerator ZoomOut()
    {
        middlingOut = false;
        cam.fieldOfView = 60;
        yield break;
    }

    IEnumerator FocusWaitTime(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        focusingOnSomething = false;
        cam.fieldOfView = 60;
    }
}
