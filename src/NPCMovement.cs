using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// A person walking a waypoint route with its NavMeshAgent, the same walk as CarNPC without the
/// engine sounds.
/// </summary>
public class NPCMovement : MonoBehaviour {

	public Transform[] myWaypoints, currentWaypointList, myLookTargets;
	public int currentWaypointNum;
	public float waitTime;
	public bool looping, startingAtAwake, startWithClosestPosition, isMoving;
	float range;
	bool started;
	NavMeshAgent nma;

	// The agent is taken in Awake, so a spawner can start the walk before Start has run.
	void Awake () {
		nma = GetComponent<NavMeshAgent>();
	}

	// NPCSpotPlayer calls this again so a child rejoins its route after panicking.
	public void Start () {
		// Compared against a squared distance, so stoppingDistance 1 reaches about 1.7 units.
		range = nma.stoppingDistance + 2;

		float closestDistance = 1000000;
		int closestIndex = 0;
		if(startWithClosestPosition){
			for(int i = 0; i < myWaypoints.Length; i++){
				float dist = (transform.position - myWaypoints[i].position).sqrMagnitude;
				if(dist < closestDistance){
					closestDistance = dist;
					closestIndex = i;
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

	// Each step starts a new copy of itself; an empty list, or an index past the end, ends the walk.
	IEnumerator WalkTheLine(){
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
					}
				}else{
					StartCoroutine("WalkTheLine");
				}
			}
		}
	}

	void OnEnable () {
		// Begins the route again, from the nearest point if so set, when set active again.
		if(started == true){
			Start();
		}
	}
}
