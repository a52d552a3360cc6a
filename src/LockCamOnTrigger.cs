/*
 * On player entry, copies both lock flags onto the camera singleton, so a zone with both flags
 * false also clears locks set by an earlier zone.
 */
using UnityEngine;

public class LockCamOnTrigger : MonoBehaviour
{

    public bool lockHorizontal;
    public bool lockVertical;

    [SerializeField] Transform myTransform;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            CameraMovement.camMovement.lockHorizontal = lockHorizontal;
            CameraMovement.camMovement.lockVertical = lockVertical;
        }
    }
}
