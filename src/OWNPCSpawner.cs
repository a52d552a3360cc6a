/*
 * Spawns NPCs around this object while the player is near. A distance check re-runs itself every
 * 0.1 seconds and starts or stops a spawn routine that also repeats itself. Each spawn uses a
 * random spawn point that is off camera and sends the NPC along either the waypoint list or its
 * reversed copy.
 */
using UnityEngine;
using System.Collections;

public class OWNPCSpawner : MonoBehaviour {

	public Transform[] spawnPoints;
	public Transform[] wayPoints;
	public Transform[] wayPoints_R;

	public Transform player;
	
	public GameObject NPC;
	public float spawnTime;
	public float range;
	
	public float waitTime;

	public bool spawning;
	bool started;
	void Start(){
		player = GameObject.FindGameObjectWithTag("Player").transform;

		// Builds the reversed path once: waypoints A, B, C become C, B, A, so NPCs can walk the
		// route both ways.
		wayPoints_R = new Transform[wayPoints.Length];
		for(int i = 0; i < wayPoints.Length; i++){
			wayPoints_R[i] = wayPoints[wayPoints.Length - 1 -i];
		}
		StartCoroutine("CheckPlayerDistance");
		started = true;

	}

	IEnumerator SpawnNPCs(){
		Vector3 spawnPos = spawnPoints[Random.Range(0,spawnPoints.Length)].position;

		//check not on screen
		GameObject testPos = new GameObject();
		testPos.transform.position = spawnPos;

		Vector3 screenPoint = Camera.main.WorldToViewportPoint(testPos.transform.position);
          // The point is on screen only if it is in front of the camera and its x and y lie
          // strictly inside 0..1. If so, nothing spawns this round.
          bool onScreen = screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1;
		if(onScreen){
			yield return null;
			Destroy(testPos);
		} else {
			GameObject newNPC = Instantiate(NPC, spawnPos, Quaternion.identity);
			newNPC.GetComponent<NPCMovement>().startWithClosestPosition = true;
			newNPC.GetComponent<NPCMovement>().looping = true;
			// Integer Random.Range leaves out its upper bound, so this gives 1 or 2, picking
			// either direction.
			int whichPath = Random.Range(1,3);
			if(whichPath == 1){
				newNPC.GetComponent<NPCMovement>().myWaypoints = wayPoints;
			} else {
				newNPC.GetComponent<NPCMovement>().myWaypoints = wayPoints_R;
			}
				newNPC.AddComponent<DestroyWhenOffScreen>();
			yield return new WaitForSeconds(0.5f);
			newNPC.GetComponent<NPCMovement>().StartCoroutine("WalkTheLine");
			Destroy(testPos);
		}
		// The integer offset runs from -3 to 2, so a spawnTime of 5 waits 2 to 7 seconds, even
		// after a skipped spawn.
		yield return new WaitForSeconds(spawnTime + Random.Range(-3,3));
		StartCoroutine("SpawnNPCs");
	}

	IEnumerator CheckPlayerDistance(){
		// The squared distance is compared with range directly, so a range of 100 reaches 10
		// units.
		float dist = (player.position - transform.position).sqrMagnitude;
		if(dist <= range && spawning == false){
			spawning = true;
			StartCoroutine("SpawnNPCs");
		} else if(dist > range && spawning == true) {
			spawning = false;
			StopCoroutine("SpawnNPCs");
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("CheckPlayerDistance");
	}

	// Re-enabling after the first Start starts the distance check again.
	void OnEnable(){
		if(started){
			Start();
		}
	}
}
