/*
 * Holds the pants the player carries and runs the routine of putting them on. Touching an object
 * tagged Pants, or collecting three robot pieces, attaches pants to the hands and sets hasPants.
 * While hasPants is set and there is no movement input, Update hides the held pants, widens the
 * camera through CameraMovement, and starts Buffer. After that delay PutOnPants counts down one
 * per second. Any input, or canPutOnPants turning false, cancels and resets this chain. When the
 * count reaches zero, the worn pants take the held pants' colour through KeepPlayerColors. After
 * that the level restarts as a success, or the tutorial outro plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    //SETUP
    public static Inventory playerInventory;

    public bool hasPants, puttingOnPants, buffering, canDropPants, isTutorial, canPutOnPants;

    public Transform hands, currentPants;
    public float buffer;
    public int pantsCounter, maxPantsCounter, timeToPutOnPants, robotPantsPieces;
    public Text pText;
    public AudioClip pants_PutOn;
    public List<Transform> myPants;
    public List<string> myPantsNames;
    public MeshRenderer[] wearingPants;
    public GameObject roboPants;

    [SerializeField] Rigidbody rigbod;

    private void Awake()
    {
        playerInventory = this;
    }

    void Start()
    {
        canPutOnPants = true;
        // The countdown starts full, and every cancel or success puts it back to maxPantsCounter.
        pantsCounter = maxPantsCounter;
    }

    // Update is called once per frame
    void Update()
    {
        //Put on new pants
        if (hasPants == true)
        {
            Vector2 myInput;
            if(PlayerMovement.pMovement.usingController == false)
            {
                myInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")); //for movement
            }
            else
            {
                // A controller reads separate axes. Only Update checks them; Buffer's recheck
                // reads the keyboard axes alone.
                myInput = new Vector2(Input.GetAxisRaw("Horizontal_Controller"), Input.GetAxisRaw("Vertical_Controller"));
            }

            // buffering is part of the test, so the start sequence runs once per spell of standing
            // still rather than every frame.
            if(myInput.x == 0 && myInput.y == 0 && buffering == false && canPutOnPants == true)
            {
                foreach(Transform pantObj in myPants)
                {
                    // The held pants are hidden while being put on and shown again if the player
                    // cancels.
                    pantObj.GetComponentInChildren<MeshRenderer>().enabled = false;
                }

                //increase camera size
                CameraMovement.camMovement.StopCoroutine("ZoomOut");
                // The camera's pending zoom-out is stopped so its wider framing during the attempt
                // is not undone.
                CameraMovement.camMovement.StartCoroutine("WaitToMiddleOut");

                buffering = true;

                if(PauseMenu.pauseMenu.paused == false)
                {
                    AkSoundEngine.PostEvent("PutOnPants", this.gameObject);
                }

                // The sound event plays only when the game is not paused, but the Hiding state is
                // set either way.
                AkSoundEngine.SetState("TotalStates", "Hiding");

                StartCoroutine("Buffer");
            }
            else if((myInput.x != 0 || myInput.y != 0) || canPutOnPants == false)
            {
                // A cancel acts only while an attempt is running, so input during normal walking
                // leaves the camera and sounds alone.
                if (buffering == true)
                {
                    StopCoroutine("PutOnPants");
                    StopCoroutine("Buffer");
                    buffering = false;
                    puttingOnPants = false;
                    pantsCounter = maxPantsCounter;

                    pText.enabled = false;
                    PlayerMovement.pMovement.puttingOnPants = false;

                    //undo camera changes
                    CameraMovement.camMovement.middlingOut = false;
                    CameraMovement.camMovement.StopCoroutine("WaitToMiddleOut");
                    CameraMovement.camMovement.StartCoroutine("ZoomOut");

                    AkSoundEngine.PostEvent("StopPuttingOnPants", this.gameObject);

                    // The Hiding state stays if the player is still inside a bush, as bushCount
                    // counts it.
                    if (PlayerMovement.pMovement.bushCount <= 0)
                    {
                        AkSoundEngine.SetState("TotalStates", "None");
                    }
                    foreach (Transform pantObj in myPants)
                    {
                        pantObj.GetComponentInChildren<MeshRenderer>().enabled = true;
                    }
                }
            }
        }
    }

    public void AddRoboPants()
    {
        robotPantsPieces += 1;
        // The robot pants appear only when the count reaches exactly 3. They spawn two units ahead
        // in z, attach to the hands with a yaw of 90, and any further piece adds nothing.
        if (robotPantsPieces == 3)
        {
            GameObject pants = Instantiate(roboPants, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 2), Quaternion.identity);
            Transform newPants = pants.transform;
            currentPants = newPants;
            myPants.Add(newPants);
            hasPants = true;
            newPants.parent = hands.transform;
            newPants.localEulerAngles = new Vector3(newPants.parent.localEulerAngles.x, 90f, newPants.parent.localEulerAngles.z);
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Pants")
        {
            // The collider goes off so the pants are taken once and block no line of sight.
            coll.enabled = false;
            // The pants snap to the hands' origin and become currentPants. Every pickup is
            // appended, so myPants can hold several.
            coll.transform.parent = hands;
            coll.transform.localPosition = Vector3.zero;
            myPants.Add(coll.transform);
            currentPants = coll.transform;
            hasPants = true;
        }
    }

    IEnumerator Buffer()
    {
        // The buffer delay gives the player a short window to move before the countdown commits.
        yield return new WaitForSeconds(buffer);

        puttingOnPants = true;
        Vector2 myInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")); //for movement
        if (myInput.x == 0 && myInput.y == 0 && canPutOnPants == true)
        {
            PlayerMovement.pMovement.puttingOnPants = true;
            StartCoroutine("PutOnPants");
        }
    }

    IEnumerator PutOnPants()
    {
        yield return new WaitForSeconds(1);

        // Each tick lasts one second, so with a maxPantsCounter of 3 success comes about three
        // seconds after the buffer.
        pantsCounter -= 1;
        if(pantsCounter == 0 && HouseKeeping.houseKeeping.restarting == false)
        {
            PlayerMovement.pMovement.lockMovement = true;

            pText.enabled = true;
            pText.text = "PANTS!";

            // The names are rebuilt from every held pants object before those objects are hidden.
            myPantsNames = new List<string>();
            foreach(Transform pantObj in myPants)
            {
                pantObj.GetComponentInChildren<MeshRenderer>().enabled = false;
                myPantsNames.Add(pantObj.name);
            }
            // The colour comes from the last pants picked up and is stored in a static field, so
            // it outlasts the scene reload.
            KeepPlayerColors.winningPantsColor = currentPants.GetComponentInChildren<MeshRenderer>().material.color;
            foreach (MeshRenderer wornPants in wearingPants)
            {
                wornPants.enabled = true;
                wornPants.material.color = KeepPlayerColors.winningPantsColor;
            }

            hasPants = false;

            buffering = false;
            puttingOnPants = false;
            pantsCounter = maxPantsCounter;
            PlayerMovement.pMovement.puttingOnPants = false;

            AkSoundEngine.SetState("TotalStates", "None");
            AkSoundEngine.PostEvent("SuccessMusic", OptionsController.optionsController.gameObject);

            if (isTutorial == false)
            {
                // Passing true to Restart marks a restart after success.
                HouseKeeping.houseKeeping.StartCoroutine("Restart", true);
            }
            else
            {
                if(TutorialController.tutController.finishing == false)
                {
                    TutorialController.tutController.finishing = true;

                    // The success text stays up for three seconds before the tutorial outro takes
                    // over.
                    yield return new WaitForSeconds(3f);
                    pText.enabled = false; 
                    TutorialController.tutController.TutorialOutro();
                }
            }
        }
        else
        {
            StartCoroutine("PutOnPants");
        }
    }
}
