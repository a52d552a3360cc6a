using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    public bool walking; 

    [SerializeField] Rigidbody rigBod; //referring to this, don't want to get one from the player's body

    [SerializeField] Animator anim;

    public float waitTime;
    public Inventory myInv;
    public PlayerMovement myMovement;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 movement;
        if(PlayerMovement.pMovement.usingController == false)
        {
            movement = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")); //for movement
        }
        else
        {
            movement = new Vector2(Input.GetAxisRaw("Horizontal_Controller"), Input.GetAxisRaw("Vertical_Controller"));
        }

        // Walking is set only on the first frame of input; stopping is handled every idle frame.
        if (movement != new Vector2(0f, 0f) && walking == false)
        {
            walking = true;
            // Holding pants swaps the walk animation with the dressing pose, and rotation is
            // locked while dressing.
            if(myInv.hasPants == false || myInv.canPutOnPants == false)
            {
                anim.SetBool("Walking", true);
            }
            else if(myInv.hasPants == true && myInv.canPutOnPants == true)
            {
                myMovement.canRotate = true;
                anim.SetBool("PuttingOnPants", false);
                anim.SetBool("Walking", true);
            }
        }
        else if(movement == new Vector2(0f, 0f))
        {
            walking = false;
            if(myInv.hasPants == false || myInv.canPutOnPants == false)
            {
                anim.SetBool("Walking", false);
            }
            else if(myInv.hasPants == true && myInv.canPutOnPants == true)
            {
                myMovement.canRotate = false;
                // Rotation is zeroed so the dressing pose faces a fixed direction.
                this.transform.localEulerAngles = Vector3.zero;
                anim.SetBool("PuttingOnPants", true);
            }
        }

        if(walking == true)
        {
            // Playback speed scales with squared velocity, e.g. a speed of 5 gives 25 / 50 = 0.5.
            anim.speed = rigBod.velocity.sqrMagnitude / 50; //anim playback time = to velocity / 50
        }
        else if(walking == false)
        {
            anim.speed = 1; //return to normal playback time
        }
    }

    /// <summary>
    /// An animation event target; PlaySound calls it too.
    /// </summary>
    void FootstepSound()
    {
        AkSoundEngine.PostEvent("Player_FootStep", gameObject);
    }

    /// <summary>
    /// Repeats a footstep every waitTime seconds once started, and never stops on its own.
    /// </summary>
    IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(waitTime);
        FootstepSound();
        StartCoroutine("PlaySound");
    }
}
