/*
 * Spawns store NPCs in an endless self-restarting loop. Each pass, if the spawner's position is
 * off-screen, it creates an NPC and gives it one of three random routes and a wait time. After a
 * short delay it starts the NPC's WalkTheLine coroutine.
 */
using UnityEngine;
using System.Collections;

public class ClothingStoreNPCSpawner : MonoBehaviour
{
    public GameObject NPC;
    public int npcCount;
    public float spawnTime;
    public float NPCWaitTime;

    /// <summary>
    /// While this is false, OnEnable does nothing. Start sets it, so once Start has run, each later
    /// re-enable calls Start again to restart the loop.
    /// </summary>
    public bool canEnable;

    public Transform[] wayPoints1;
    public Transform[] wayPoints2;
    public Transform[] wayPoints3;
    public Transform startPoint;
    public Transform endPoint;

    // Use this for initialization
    void Start()
    {
        canEnable = true;
        StartCoroutine("SpawnNPCs");
    }

    IEnumerator SpawnNPCs()
    {
        Vector3 screenPoint = Camera.main.WorldToViewportPoint(transform.position);
        bool onScreen = screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1
            && screenPoint.y > 0 && screenPoint.y < 1;

        if (!onScreen)
        {
            GameObject newNPC = Instantiate(NPC, transform.position, Quaternion.identity);
            // The integer Random.Range excludes 4, so the route is 1, 2 or 3 with equal odds.
            int whichRoute = Random.Range(1, 4);
            if (whichRoute == 1)
            {
                newNPC.GetComponent<NPCMovement>().myWaypoints = wayPoints1;
            }

            else if (whichRoute == 2)
            {
                newNPC.GetComponent<NPCMovement>().myWaypoints = wayPoints2;
            }

            else if (whichRoute == 3)
            {
                newNPC.GetComponent<NPCMovement>().myWaypoints = wayPoints3;
            }

            newNPC.GetComponent<NPCMovement>().waitTime = NPCWaitTime;
            yield return new WaitForSeconds(.2f);
            newNPC.GetComponent<NPCMovement>().StartCoroutine("WalkTheLine");
        }

        // The random offset is -3 to 2 whole seconds, so with a spawnTime of 10 the next pass
        // comes 7 to 12 seconds later.
        yield return new WaitForSeconds(spawnTime + Random.Range(-3, 3));
        StartCoroutine("SpawnNPCs");
    }

    private void OnEnable()
    {
        if (canEnable)
        {
            Start();
        }
    }
}
