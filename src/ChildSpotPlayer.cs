using UnityEngine;
using System.Collections;

public class ChildSpotPlayer : MonoBehaviour {

	//How far away to alert people when started
	public float radius, waitTime, totalTime, rSpeed, wSpeed;
	public Transform runTarget, safeSpace;
	//The waypoints that the child will take when he needs to run away
	public Transform[] panicWaypoints, oldWaypoints;
	UnityEngine.AI.NavMeshAgent nma;
	NPCMovement myMove;
	NPCSpotPlayer myEyes;
	NPCSpeech mySpeech; 


	// Use this for initialization
	void Start () {
		nma = GetComponent<UnityEngine.AI.NavMeshAgent>();
		myMove = GetComponent<NPCMovement>();
		myEyes = GetComponent<NPCSpotPlayer>();
		mySpeech = GetComponent<NPCSpeech>();
		nma.speed = wSpeed;
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Swaps to the panic route at running speed for totalTime seconds, then puts back the old
	/// route and walking speed.
	/// </summary>
	IEnumerator StartScreaming(){
		oldWaypoints = myMove.currentWaypointList;
		myMove.currentWaypointList = panicWaypoints;
		nma.speed = rSpeed;

		mySpeech.mySpeech.enabled = true;

		AkSoundEngine.PostEvent("NPC_Child_Start", gameObject);

		StartCoroutine("ScreamForAdults");

		yield return new WaitForSeconds(totalTime);

		StopCoroutine("ScreamForAdults");
		myMove.StopCoroutine("WalkTheLine");

		myMove.currentWaypointList = oldWaypoints;
		nma.speed = wSpeed;

		mySpeech.mySpeech.enabled = false;

		AkSoundEngine.PostEvent("NPC_Child_Stop", gameObject);

		// Hands control back to the spotting script's view check, which sets the child free once
		// the player is out of sight.
		myEyes.StartCoroutine("CheckPlayerStillInView");

	}


	//Shouts into the game that it sees players
	IEnumerator ScreamForAdults(){

		//Prepare the shout!
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);

		//Scare the living daylights out of everyone nearby
		for (int i = 0; i < hitColliders.Length; i++){
			// Every NPCSpotPlayer in the radius that is not yet alerted is alerted, with no
			// line-of-sight check, and this repeats every waitTime seconds.
			if(hitColliders[i].GetComponent<NPCSpotPlayer>()){
				if(!hitColliders[i].GetComponent<NPCSpotPlayer>().spottedPlayer){
					hitColliders[i].GetComponent<NPCSpotPlayer>().spottedPlayer = true;
					hitColliders[i].GetComponent<NPCSpotPlayer>().StartCoroutine("SpotPlayer");
				}	
			}
		}

		yield return new WaitForSeconds(waitTime);

		StartCoroutine("ScreamForAdults");
	}

	IEnumerator WaitToStart(){
		yield return new WaitForSeconds(0.01f);
		mySpeech.notSpeaking = true;
	}
}
