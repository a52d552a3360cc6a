/*
 * A trigger that, when the Player-tagged collider enters, makes its own myPoint the respawn point
 * held by the HouseKeeping component found on the main camera at Start.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public Transform myPoint;

    Transform player;

    HouseKeeping myCam;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        myCam = Camera.main.GetComponent<HouseKeeping>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            myCam.respawnPoint = myPoint;
        }
    }
}
