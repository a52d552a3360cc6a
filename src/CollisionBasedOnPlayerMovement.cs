/*
 * Shows and enables a set of colliders and meshes while the player stands in this trigger, and
 * hides them once the player leaves. A coroutine checks every tenth of a second. For notMoving
 * spots the player must also be slow, and each such spot that turns on adds one to
 * PlayerMovement's shared bushCount and takes it back when it turns off. Entering widens the
 * trigger by growth on x and z, and leaving restores the size saved at Start.
 */
using UnityEngine;
using System.Collections;

public class CollisionBasedOnPlayerMovement : MonoBehaviour {

	/// <summary>
	/// Holds the player's body, found by tag at Start, not this object's own, so a Player-tagged
	/// object must exist by then.
	/// </summary>
	private Rigidbody rigBod;

	public BoxCollider[] myCollisions;
	public MeshRenderer[] myMeshes;
	public bool notMoving;

	public bool triggered;
	public float growth;

	public bool occupied;

	private Vector3 mySize;

	private Transform player;

	void Start () {
		mySize = transform.localScale;
		player = GameObject.FindGameObjectWithTag("Player").transform;
		rigBod = player.GetComponent<Rigidbody>();
	}

	IEnumerator DealWithCollision () {
		yield return new WaitForSeconds(.1f);

		if (triggered){
			if (notMoving){
				// A squared speed up to 5 counts as still, so the spot still shows at a speed of
				// about 2.2 units per second.
				if (rigBod.velocity.sqrMagnitude <= 5){
					foreach (BoxCollider b in myCollisions){
						b.enabled = true;
					}
					foreach (MeshRenderer m in myMeshes){
						m.enabled = true;
					}
					// occupied makes each spot add to bushCount once, however many checks pass
					// while the player stays.
					if (!occupied){
						occupied = true;
						PlayerMovement.pMovement.bushCount++;
					}
				}
				else{
					if (occupied){
						foreach (BoxCollider b in myCollisions){
							b.enabled = false;
						}
						foreach (MeshRenderer m in myMeshes){
							m.enabled = false;
						}
						PlayerMovement.pMovement.bushCount--;
						occupied = false;
					}
				}
			}
			else if (triggered){
				if (!occupied){
					occupied = true;
				}
				foreach (BoxCollider b in myCollisions){
					b.enabled = true;
				}
				foreach (MeshRenderer m in myMeshes){
					m.enabled = true;
				}
			}
			else if (!triggered){
				if (occupied){
					occupied = false;
				}
				foreach (BoxCollider b in myCollisions){
					b.enabled = false;
				}
				foreach (MeshRenderer m in myMeshes){
					m.enabled = false;
				}
			}
		}
		else{
			// A still-only spot left at a slow pace gives back its share of bushCount here.
			if (occupied){
				occupied = false;
				if (notMoving){
					PlayerMovement.pMovement.bushCount--;
				}
				foreach (BoxCollider b in myCollisions){
					b.enabled = false;
				}
				foreach (MeshRenderer m in myMeshes){
					m.enabled = false;
				}
			}
		}
		// Each pass starts the next one, so the loop runs until OnDisable stops it.
		StartCoroutine("DealWithCollision");
	}

	void OnTriggerEnter (Collider coll) {
		if (coll.transform.tag == "Player"){
			if (!triggered){
				triggered = true;
				transform.localScale += new Vector3(growth, 0, growth);
			}
		}
	}

	void OnTriggerExit (Collider coll) {
		if (coll.transform.tag == "Player"){
			triggered = false;
			transform.localScale = mySize;
		}
	}

	void OnEnable () {
		StartCoroutine("DealWithCollision");
	}

	// Disabling the component does not stop its coroutines, so the loop is stopped here.
	void OnDisable () {
		StopCoroutine("DealWithCollision");
	}


}
