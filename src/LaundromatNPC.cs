/*
 * Sends a spawned customer along a fixed route between a washer, drier, table and counter picked
 * at random from its spawner, then on to the end point. SetPath hands NPCMovement a twelve-stop
 * waypoint list and starts its walk. Update watches the waypoint index to place pants at the
 * counter from stop 7 to stop 11, and it removes the NPC once it passes the last stop.
 */
using UnityEngine;

public class LaundromatNPC : MonoBehaviour {

	// Washer to get to
	public Transform myWasher;
	// Dryer to get to
	public Transform myDrier;
	public Transform myCounter;
	public Transform myTable;
	public Transform endPoint;

	public float washerWait;
	public float tableWait;
	public float drierWait;
	public float counterWait;

	public bool folding;
	public GameObject pants;
	public GameObject myPants;

	public NPCMovement myMove;
	public LaundromatNPCSpawner mySpawner;

	void Start () {
		myMove = GetComponent<NPCMovement>();
		myMove.waitTime = 3f;
		// Each spawner array must hold at least one entry. Picks are random, with no check for
		// other NPCs using the same one.
		myWasher = GetOpenMachine(mySpawner.washers);
		myDrier = GetOpenMachine(mySpawner.driers);
		myTable = GetOpenMachine(mySpawner.tables);
		myCounter = GetOpenMachine(mySpawner.counters);
		endPoint = mySpawner.endPoint;
		pants = mySpawner.pants;
		SetPath();
	}

	void Update () {
		// folding makes the pants appear once, even though the index stays at 7 for many frames.
		if (myMove.currentWaypointNum == 7 && !folding){

			folding = true;
			myPants = Instantiate(pants, myCounter.position, Quaternion.identity);
		} else if (myMove.currentWaypointNum == 11 && folding){
			
			folding = false;
			Destroy(myPants);
		} else if (myMove.currentWaypointNum > 11){
			Destroy(gameObject);
			// Kill NPC
		}
	}

	Transform GetOpenMachine (Transform[] myArray) {
		return myArray[Random.Range(0, myArray.Length)];
	}

	void SetPath () {
		myMove.myWaypoints = new Transform[12];
		myMove.myLookTargets = new Transform[12];

		myMove.myWaypoints[0] = myWasher.transform;
		myMove.myWaypoints[1] = myTable.transform;

		myMove.myWaypoints[2] = myWasher.transform;
		myMove.myWaypoints[3] = myDrier.transform;
		myMove.myWaypoints[4] = myTable.transform;
		myMove.myWaypoints[5] = myDrier.transform;
		myMove.myWaypoints[6] = myCounter.transform;

		myMove.myWaypoints[7] = myDrier.transform;
		myMove.myWaypoints[8] = myCounter.transform;
		myMove.myWaypoints[9] = myDrier.transform;
		myMove.myWaypoints[10] = myCounter.transform;
		myMove.myWaypoints[11] = endPoint.transform;

		myMove.currentWaypointList = myMove.myWaypoints;

		myMove.StartCoroutine("WalkTheLine");
	}
}
