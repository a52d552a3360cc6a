/*
 * A screenshot helper. P toggles a freeze that moves the camera above the player at
 * CameraMovement's height and sets timeScale to 0. While frozen, the arrow keys narrow or widen
 * the field of view by one degree per press, and unfreezing restores normal speed and a 60-degree
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Screenshots : MonoBehaviour
{

    bool frozen;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Update keeps running at timeScale 0, so these keys still work while frozen.
        if (Input.GetKeyDown(KeyCode.P))
        {
            FreezeTime();
        }

        if(frozen)
        {
            if(Input.GetKeyDown(KeyCode.UpArrow))
            {
                Camera.main.fieldOfView--;
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Camera.main.fieldOfView++;
            }
        }

    }

    void FreezeTime()
    {
        if (!frozen)
        {
            frozen = true;
            Vector3 camVector = new Vector3(CameraMovement.camMovement.player.position.x,
                CameraMovement.camMovement.height, CameraMovement.camMovement.player.position.z);
            CameraMovement.camMovement.transform.position = camVector;
            Time.timeScale = 0;
        }
        else
        {
            frozen = false;
            Time.timeScale = 1;
            Camera.main.fieldOfView = 60;
        }
    }
}
