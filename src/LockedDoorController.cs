/*
 * Shows a lock sign and plays a sound when the player bumps the door, then hides the sign once
 * maxTime seconds have passed since the last bump.
 */
using UnityEngine;
using System.Collections;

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
            // Checked after each frame's wait: with maxTime 2, the sign goes off on the first
            // frame the total reaches 2.
            if (timer >= maxTime)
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
            // A new bump resets the timer and restarts the running ShowLock.
            timer = 0;
            timing = true;
            StopCoroutine("ShowLock");
            StartCoroutine("ShowLock");
        }
    }
}
