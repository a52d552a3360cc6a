/*
 * Drives a car NPC along a waypoint list with a NavMeshAgent and posts engine sound events on
 * start and destroy. Start picks the first waypoint, either index 0 or the nearest one, then
 * launches WalkTheLine if startingAtAwake is set. WalkTheLine restarts itself by name each frame
 * while driving, waits waitTime on arrival, then advances, wrapping to 0 only when looping.
 * CarNPC_Spotting stops and restarts WalkTheLine by name to pause the route.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class CarNPC : MonoBehaviour {

	public Transform[] myWaypoints, currentWaypointList;
	public int currentWaypointNum;
	public float range, waitTime, rSpeed;
	public bool looping, startingAtAwake, followLastKnownPosition, startWithClosestPosition, isMoving, started;
	NavMeshAgent nma;
	
	// Use this for initialization
	public void Start () {
		AkSoundEngine.PostEvent("CarEngine", gameObject);
		nma = GetComponent<NavMeshAgent>();
		// Compared with a squared distance, so stoppingDistance 1 gives range 3 and a waypoint
		// counts as reached within about 1.73 units.
		range = nma.stoppingDistance + 2;

		// Sentinel: only waypoints within 1000 units (squared 1000000) replace it; if none
		// qualify, index 0 stays.
		float closestDistance = 1000000;
		int closestIndex = 0;
		if(startWithClosestPosition){
			foreach(Transform waypoint in myWaypoints){
				float dist = (transform.position - waypoint.position).sqrMagnitude;
				if(dist < closestDistance){
					closestDistance = dist;
					// IndexOf returns the first match, so a transform listed twice yields its
					// earlier index.
					closestIndex = System.Array.IndexOf(myWaypoints, waypoint);
				}
			}
		}
		currentWaypointNum = closestIndex;
		currentWaypointList = myWaypoints;

		if(startingAtAwake){
			StartCoroutine("WalkTheLine");
		}
		started = true;
	}

	IEnumerator WalkTheLine(){
		// An empty list or an index past the end ends the coroutine and the car stays put.
		if(currentWaypointNum < currentWaypointList.Length && currentWaypointList.Length > 0){
			float distToPoint = (currentWaypointList[currentWaypointNum].position - transform.position).sqrMagnitude;
			if(distToPoint > range){
				isMoving = true;
				nma.SetDestination(currentWaypointList[currentWaypointNum].position);
				yield return null;
				StartCoroutine("WalkTheLine");
			}else{
				isMoving = false;

				yield return new WaitForSeconds(waitTime);
				currentWaypointNum ++;
				if(currentWaypointNum >= currentWaypointList.Length){
					if(looping){
						currentWaypointNum = 0;
						StartCoroutine("WalkTheLine");
					}else{
						yield break;
					}
				}else{
					StartCoroutine("WalkTheLine");
				}

			}
		}
	}

	//Toggling the gameObject that the script is attached to - OnEnable runs every time the gameobject is set to active
	void OnEnable () {
		if(started == true){
			Start();
		}
	}

	void OnDestroy () {
		AkSoundEngine.PostEvent("StopSounds", gameObject);
	}
}
