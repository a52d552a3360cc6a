/*
 * Makes an object distract nearby NPCs that have NPCSpotPlayer, either by being thrown, when it
 * has a Rigidbody, or on a timer when continuous. GetSpeed samples the body's squared speed every
 * 0.02 s. Update launches the object once that value reaches launchSpeed, and a collision at
 * topSpeed or above sends out a distraction and starts the cooldown. Continuous objects send a
 * distraction every cooldown seconds, starting after a 0.2 s delay.
 */
using UnityEngine;
using System.Collections;

public class Distraction : MonoBehaviour {

	public float radius;
	public float cooldown;

	public float topSpeed;
	public float launchSpeed;
	/// <summary>
	/// Holds squared speed, so launchSpeed and topSpeed are compared as squares: a launchSpeed of
	/// 25 fires at a speed of 5.
	/// </summary>
	public float currentSpeed;
	public float force;

	public Vector3 currentPosition;

	public bool continuous;
	public bool launched;
	public bool coolingDown;

	private Rigidbody rigbod;

	void Start () {
		// Subtract a random amount from cooldown timer.
		cooldown += Random.Range(-.5f, 0f);
		if (GetComponent<Rigidbody>()){
			rigbod = GetComponent<Rigidbody>();
			StartCoroutine("GetSpeed");
		}
		if (continuous){
			StartCoroutine("StartDistracting");
		}
	}

	void Update () {
		// Check to see if it is time to launch.
		if (currentSpeed >= launchSpeed && !launched && !coolingDown && rigbod != null) {
			launched = true;
			StartCoroutine("GetLaunched");
		}
	}

	IEnumerator MakeDistraction () {
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
		for (int i = 0; i < hitColliders.Length; i++) {
			if (hitColliders[i].GetComponent<NPCSpotPlayer>()) {
				Vector3 dir = hitColliders[i].transform.position - transform.position;
				RaycastHit hit;
				// Only NPCs with nothing in the way are distracted, because the ray must hit that
				// NPC's own transform first, within radius.
				if (Physics.Raycast(transform.position, dir, out hit, radius)) {
					if (hit.transform == hitColliders[i].transform) {
						// The wait comes before each NPC in sight, so with three of them the last
						// one is reached about 0.075 s after the scan.
						yield return new WaitForSeconds(.025f);
						hitColliders[i].GetComponent<NPCSpotPlayer>().StopCoroutine("GetDistracted");
						// Stopping first restarts any running GetDistracted on the NPC, now aimed
						// at this object.
						hitColliders[i].GetComponent<NPCSpotPlayer>().StartCoroutine("GetDistracted", transform);
					}
				}
			}
		}
	}

	IEnumerator GetLaunched () {
		currentPosition = transform.position;
		yield return new WaitForSeconds(.02f);
		// Points back from the new position, so -dir is the travel over the last 0.02 s. Moving
		// 0.1 units with force 50 adds a velocity change of 5 along that travel.
		Vector3 dir = currentPosition - transform.position;
		if (rigbod != null){
			rigbod.AddForce(-dir * force, ForceMode.VelocityChange);
		}
	}

	IEnumerator DistractPeople () {
		StartCoroutine("MakeDistraction");
		yield return new WaitForSeconds(cooldown);
		StartCoroutine("DistractPeople");
	}

	IEnumerator StartDistracting () {
		yield return new WaitForSeconds(.2f);
		StartCoroutine("DistractPeople");
	}

	IEnumerator GetSpeed () {
		yield return new WaitForSeconds(.02f);
		currentSpeed = rigbod.velocity.sqrMagnitude;
		StartCoroutine("GetSpeed");
	}

	IEnumerator CoolDown () {
		coolingDown = true;
		yield return new WaitForSeconds(cooldown);
		coolingDown = false;
	}

	void OnCollisionEnter (Collision coll) {
		// Any collision clears launched, so the object can launch again the next time its speed
		// reaches launchSpeed.
		launched = false;
		// Check to see who hit and if we should distract.
		if (GetComponent<Rigidbody>() && !coolingDown && currentSpeed >= topSpeed){
			StartCoroutine("MakeDistraction");
			StartCoroutine("CoolDown");
		}
	}

}
