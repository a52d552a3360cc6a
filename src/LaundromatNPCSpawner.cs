/*
 * Spawns a laundromat NPC at startPoint right away and then every spawnTime seconds. It adds
 * LaundromatNPC to each one and points it back at this spawner for its machines, pants and end
 * point.
 */
using UnityEngine;
using System.Collections;

public class LaundromatNPCSpawner : MonoBehaviour {
	public LaundromatNPC npcPrefab;
    public GameObject LaundroNPC;
	public GameObject pants;
	
	public int npcCount;
	public float spawnTime;
	bool started;

    public Transform[] washers;
    public Transform[] tables;
    public Transform[] driers;
    public Transform[] counters;

	public Transform startPoint;
	public Transform endPoint;

	void Start () {
        StartCoroutine("SpawnNPCs");
        started = true;
	}

	void Update () {
	
	}

	IEnumerator SpawnNPCs () {
        GameObject newNPC = Instantiate(LaundroNPC, startPoint.position, Quaternion.identity);
        // The link is set in the same frame as AddComponent, before the new component's Start
        // reads it.
        LaundromatNPC laundro = newNPC.AddComponent<LaundromatNPC>();
        laundro.mySpawner = this;
        yield return new WaitForSeconds(spawnTime);
        // Each pass starts the next one, so spawning has no upper limit.
        StartCoroutine("SpawnNPCs");
	}

    void OnEnable () {
        // Re-enabling after the first Start starts a new spawn loop, since disabling stops the
        // previous one.
        if (started)
        {
            Start();
        }
    }
}
