/*
 * Runs a changing-room booth. Trigger enter and exit events count ColorCharacters inside, and each
 * frame CheckDoor shows the door only while exactly one occupant is counted. Showing the door
 * means enabling both its renderer and collider. Separately, a self-restarting ManageLine
 * coroutine spawns a queue NPC at the spawn point every few seconds, but only while that point is
 * off-screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangingRoomController : MonoBehaviour
{

    public Transform trigger;
    public Transform currentOccupant;
    public Transform door;
    public Transform pos;
    public Transform frontOfLine;
    public Transform spawnPoint;

    public Transform[] myWaypoints;

    public GameObject NPC;

    public List<Transform> myLine;

    public float changingTime;
    public int occupantCount;
    public bool doorOpen;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        CheckDoor();
    }

    void SpawnNPCs()
    {
        Vector3 screenPoint = Camera.main.WorldToViewportPoint(spawnPoint.position);
        // Viewport x and y between 0 and 1 with positive depth mean the point is in front of the
        // camera and inside the view, so NPCs never pop in while visible.
        bool onScreen = screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1
            && screenPoint.y > 0 && screenPoint.y < 1;

        if (!onScreen)
        {
            GameObject newNPC = Instantiate(NPC, spawnPoint.position, Quaternion.identity);
            newNPC.GetComponent<NPCMovement>().startWithClosestPosition = true;
            newNPC.GetComponent<NPCMovement>().startingAtAwake = true;
            newNPC.GetComponent<NPCMovement>().myWaypoints = myWaypoints;
            newNPC.GetComponent<NPCMovement>().waitTime = 4;
        }
    }

    void CheckDoor()
    {
        // The doorOpen flag makes each branch touch the door components only when the state
        // changes, not on every frame.
        if (occupantCount == 0 || occupantCount > 1)
        {
            if (!doorOpen)
            {
                doorOpen = true;
                door.GetComponent<MeshRenderer>().enabled = false;
                door.GetComponent<BoxCollider>().enabled = false;

            }
        }
        else if (occupantCount == 1)
        {
            if (doorOpen)
            {
                doorOpen = false;
                door.GetComponent<MeshRenderer>().enabled = true;
                door.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.GetComponent<ColorCharacters>())
        {
            occupantCount += 1;
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.GetComponent<ColorCharacters>())
        {
            occupantCount -= 1;
        }
    }

    IEnumerator ManageLine()
    {
        // The integer Random.Range excludes its upper bound, so the delay is 8, 9, 10 or 11
        // seconds.
        yield return new WaitForSeconds(10 + Random.Range(-2, 2));
        SpawnNPCs();
        // Each pass starts a fresh copy of itself by name, which is what lets StopCoroutine with
        // the same name end the loop.
        StartCoroutine("ManageLine");

    }

    private void OnEnable()
    {
        StartCoroutine("ManageLine");
    }

    // Disabling the component does not stop its coroutines, so the loop is stopped here.
    private void OnDisable()
    {
        StopCoroutine("ManageLine");
    }
}
