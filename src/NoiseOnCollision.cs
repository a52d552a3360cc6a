/*
 * Plays the serialized sound event on a collision, at most once every two seconds. A hit from the
 * player sets the MetalObjectHit parameter from the player's overallVelocity, and any other hit
 * uses a fixed 20.
 */
using UnityEngine;
using System.Collections;

public class NoiseOnCollision : MonoBehaviour {

    private bool coolingDown;

    [SerializeField] private string akEvent;

    IEnumerator CoolDown()
    {
        yield return new WaitForSeconds(2f);
        coolingDown = false;
    }

	void OnCollisionEnter (Collision collision) {
        if (!coolingDown)
        {
            if (collision.gameObject.tag == "Player")
            {
                AkSoundEngine.SetRTPCValue("MetalObjectHit", PlayerMovement.pMovement.overallVelocity, gameObject);

            }
            else
            {
                AkSoundEngine.SetRTPCValue("MetalObjectHit", 20, gameObject);
            }
            coolingDown = true;
            AkSoundEngine.PostEvent(akEvent, gameObject);
            StartCoroutine("CoolDown");
        }
    }
}
