/*
 * An NPC that leads the player to a bathroom door. WaitToStart shows its opening line, and Update
 * watches the NPCMovement waypoint index. At a few set waypoints it starts CheckPlayerRange once
 * each; that check halts the walk, turns toward the player and calls out while the player is too
 * far, then resumes when they come back. The CheckDoorRange loop, started on enable, waits until
 * the NPC is near the bathroom door. It then removes the door, sends the NPC on and destroys this
 * component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class GasStationAttendant : MonoBehaviour
{
    public float range;
    public float doorRange;

    public bool stopped;
    public bool started;
    public bool rotating;

    public bool stop0;
    public bool stop1;
    public bool stop2;
    public bool stop3;
    public bool stop4;
    public bool stop5;
    public bool spottedPlayer;

    public Transform player;
    public Transform bathroomDoor;
    public Transform bodyPartsObj;
    public Transform rotateObj;
    public Transform eyeObj;
    public Transform myTrigger;

    public NavMeshAgent nma;
    public NPCMovement myMove;
    public NPCSpotPlayer myEyes;
    public NPCSpeech mySpeech;

    // Use this for initialization
    void Start()
    {
        myMove = GetComponent<NPCMovement>();
        myEyes = GetComponent<NPCSpotPlayer>();
        // The flag is cleared again in CheckDoorRange just before this component removes itself.
        myEyes.gasStationAttendant = true;
        nma = GetComponent<NavMeshAgent>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        myTrigger.GetComponent<TriggerNPCs>().player = transform;
        // Without a BodyObj child, bodyPartsObj, rotateObj and eyeObj keep whatever values they
        // already held.
        if (transform.FindChild("BodyObj"))
        {
            bodyPartsObj = transform.FindChild("BodyObj");
            rotateObj = bodyPartsObj.transform.FindChild("RotateObj");
            eyeObj = transform.Find("EyeObj");
        }
        started = true;
        StartCoroutine("WaitToStart");
    }

    // Update is called once per frame
    void Update()
    {
        if (rotating)
        {
            if (rotateObj != null)
            {
                // Only yaw is kept: the two euler assignments zero pitch and roll, and the eye
                // object copies the same yaw. A Slerp factor of deltaTime * 10 eases the turn, so
                // at 60 fps each frame covers about a sixth of the remaining angle.
                Vector3 lookPos = player.position - transform.position;
                Quaternion rotation = Quaternion.LookRotation(lookPos);
                rotateObj.transform.rotation = Quaternion.Slerp(rotateObj.transform.rotation, rotation, Time.deltaTime * 10);
                rotateObj.transform.localEulerAngles = new Vector3(0, rotateObj.transform.localEulerAngles.y, 0);
                eyeObj.transform.localEulerAngles = new Vector3(0, rotateObj.transform.localEulerAngles.y, 0);
            }
            else
            {
                Vector3 lookPos = player.position - transform.position;
                Quaternion rotation = Quaternion.LookRotation(lookPos);
                // Quaternion.Slerp clamps its factor to 1, so this turns the whole object to face
                // the player at once, pitch included.
                transform.rotation = Quaternion.Slerp(bodyPartsObj.transform.rotation, rotation, 10);
            }
        }

        // Each stop flag makes its waypoint start exactly one range check. While the NPC is
        // stopped, the checks then repeat on their own.
        if (myMove.currentWaypointNum == 1)
        {
            if (!stop1)
            {
                stop1 = true;
                mySpeech.mySpeech.text = "Follow me!";
                StartCoroutine("CheckPlayerRange");
            }
        }

        if (myMove.currentWaypointNum == 3)
        {
            if (!stop2)
            {
                stop2 = true;
                StartCoroutine("CheckPlayerRange");
            }
        }

        if (myMove.currentWaypointNum == 5)
        {
            if (!stop3)
            {
                stop3 = true;
                StartCoroutine("CheckPlayerRange");
            }
        }

        if (myMove.currentWaypointNum == 8)
        {
            if (!stop4)
            {
                stop4 = true;
                StartCoroutine("CheckPlayerRange");
            }
        }

        if (myMove.currentWaypointNum == 11)
        {
            if (!stop5)
            {
                stop5 = true;
                StartCoroutine("CheckPlayerRange");
            }
        }
    }

    IEnumerator CheckPlayerRange()
    {
        yield return new WaitForSeconds(.5f);
        // The squared distance is compared with range directly, so range is a squared length: a
        // range of 25 means 5 units.
        float dist = (player.position - transform.position).sqrMagnitude;
        if (started)
        {
            // When the player is too far, the walk coroutine and the agent are halted once and the
            // NPC says its first line. A second later Update begins turning it toward the player,
            // and the call-out depends on spottedPlayer.
            if (dist >= range)
            {
                if (!stopped)
                {
                    stopped = true;
                    myMove.StopCoroutine("WalkTheLine");
                    nma.isStopped = true;
                    mySpeech.mySpeech.enabled = true;
                    mySpeech.mySpeech.text = "Huh?";
                    yield return new WaitForSeconds(1);
                    rotating = true;
                    mySpeech.mySpeech.enabled = true;
                    if (!spottedPlayer)
                    {
                        mySpeech.mySpeech.text = "Hey where'd you go?";
                    }
                    else
                    {
                        mySpeech.mySpeech.text = "WHOA WHERE'S YOUR PANTS";
                    }
                }
            }

            else
            {
                // When the player is back in range after a stop, the turn is cleared and the agent
                // resumes. WalkTheLine is stopped before it is started so only one copy runs.
                if (stopped)
                {
                    stopped = false;
                    rotating = false;
                    nma.isStopped = false;
                    myMove.StopCoroutine("WalkTheLine");
                    myMove.StartCoroutine("WalkTheLine");
                    mySpeech.mySpeech.enabled = true;

                    if (!spottedPlayer)
                    {
                        mySpeech.mySpeech.text = "Follow me!";

                    }
                    else
                    {
                        mySpeech.mySpeech.text = "WHOA WHERE'S YOUR PANTS";

                    }
                    StopCoroutine("CheckPlayerRange");
                }
            }

            if (myMove.isMoving)
            {
                if (stopped)
                {
                    myMove.StopCoroutine("WalkTheLine");
                    nma.isStopped = true;
                }
            }

        }

        // While stopped, the check queues itself again, so the player's distance is polled every
        // half second until they return.
        if (stopped)
        {
            StartCoroutine("CheckPlayerRange");
        }
    }

    IEnumerator CheckDoorRange()
    {
        // Without a door reference, the door is looked up by the name bathroomDoor and the check
        // starts over at once.
        if (bathroomDoor != null)
        {
            yield return new WaitForSeconds(1f);
            float dist = (bathroomDoor.position - transform.position).sqrMagnitude;
            // doorRange is also a squared length. Once close enough, the door is removed, the walk
            // resumes with a farewell, and this component destroys itself, which ends its waypoint
            // checks.
            if (dist < doorRange)
            {
                Destroy(bathroomDoor.gameObject);
                nma.isStopped = false;
                mySpeech.mySpeech.enabled = true;
                StopCoroutine("CheckPlayerRange");
                mySpeech.mySpeech.text = "Good luck!";
                myMove.StartCoroutine("WalkTheLine");
                myEyes.gasStationAttendant = false;
                Destroy(this);
            }

            StartCoroutine("CheckDoorRange");
        }
        else
        {
            bathroomDoor = GameObject.Find("bathroomDoor").transform;
            StartCoroutine("CheckDoorRange");
        }
    }

    IEnumerator WaitToStart()
    {
        // The speech component is fetched here, after a short delay. The waypoint-1 line in Update
        // uses mySpeech, so it relies on this having run.
        yield return new WaitForSeconds(.2f);
        mySpeech = GetComponent<NPCSpeech>();
        mySpeech.mySpeech.enabled = true;
        mySpeech.mySpeech.text = "I have the bathroom key!";
    }

    private void OnEnable()
    {
        StartCoroutine("CheckDoorRange");
    }

    // Disabling the component does not stop its coroutines, so the loop is stopped here.
    private void OnDisable()
    {
        StopCoroutine("CheckDoorRange");
    }
}
