/*
 * Lets a kinematic body drop under physics the first time something tagged Player, CaveMannequin
 * or MuseumBoy collides with it.
 */
using UnityEngine;

public class CaveMannequinController : MonoBehaviour {

    [SerializeField] private Rigidbody rigbod;

	// Use this for initialization
	void Start () {
	
	}

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "CaveMannequin" || coll.gameObject.tag == "MuseumBoy")
        {
            if (rigbod.isKinematic)
            {
                rigbod.isKinematic = false;
                // With this component gone, no later collision reaches this check.
                Destroy(this);
            }
        }
    }
}
