using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the lock UI for maxTime seconds after the player bumps into the door.
/// </summary>
public class LockedDoorController : MonoBehaviour {

    public GameObject lockUI;
    public float timer;
    public float maxTime;
    public bool timing;

    IEnumerator ShowLock()
    {
        lockUI.SetActive(true);
        AkSoundEngine.PostEvent("LockedDoor", gameObject);
        while (timing)
        {
            timer += Time.deltaTime;
            yield return null;
            if (timer >= (maxTime))
            {
                timing = false;
                lockUI.SetActive(false);
            }
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // A new bump resets the timer, but it also starts a second ShowLock running beside any
            // that is already going.
            timer = 0;
            timing = true;
            StartCoroutine("ShowLock");
        }
    }
}
