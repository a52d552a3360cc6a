/*
 * Moves, turns and hides the player each frame through one static instance set in Awake. Update
 * turns the bushCount that bushes raise and lower into one-shot hide and unhide transitions with
 * layer and Wwise state changes, and picks the base speed. It then calls Move, which adds an
 * embarrassment bonus, accelerates or decelerates and writes the rigidbody velocity. After that,
 * Rotate turns the body, and four antenna raycasts set the side flags that Move reads on the next
 * frame to block motion toward a wall.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour {
	/// <summary>
	/// BushController updates bushCount and inClothing through this instance.
	/// </summary>
	public static PlayerMovement pMovement;
	[SerializeField]
	private Rigidbody rigbod;
	public float curSpeedController;
	public float curSpeedx;
	public float curSpeedy;
	public float mSpeed;
	public float rSpeed;
	public float nSpeed;
	public float bSpeed;
	public float sSpeed;
	public float pSpeed;
	public float wallRayLength;
	public float noiseMinimum;
	public float timeBeforeWallPress;
	public float attack;
	public float release;
	public float antennaRange;
	public float overallVelocity;
	float rTimer;
	float rCastTimer;
	float lCastTimer;
	float fCastTimer;
	float bCastTimer;
	float velTimer;
	public bool flaming;
	public bool usingController;
	public bool notInControl;
	public bool lockMovement;
	public bool leavingBush;
	public bool movingFullSpeed;
	public bool inBush;
	public bool inClothing;
	public bool wasInBush;
	public bool isSneaking;
	public bool onWall;
	public bool canPressOnWall;
	public bool makingNoise;
	public bool canRotate;
	public bool puttingOnPants;
	public bool canDust;
	public bool antennaTriggered_Right;
	public bool antennaTriggered_Left;
	public bool antennaTriggered_Forward;
	public bool right, left, forward, backward;
    bool playingDrums;

	public bool colliding;

	float prevX;
	float prevY;
	Vector3 oldPos;

	[SerializeField]
	private TrailRenderer myTrail;
	[SerializeField]
	private ParticleSystem myFire;

	public int bushCount;
	public Transform bodyPartsObj;
	public Transform antennaBase;
	public GameObject dust;
	public GameObject trailObj;
	
	void Awake() {
		pMovement = this;
	}
	// Use this for initialization
	void Start () {
		mSpeed = nSpeed;
		oldPos = bodyPartsObj.position;
	}
	
	// Update is called once per frame
	void Update () {

		velTimer += Time.deltaTime;
		// overallVelocity holds the squared speed, refreshed every 0.5 seconds rather than each
		// frame.
		if (velTimer >= 0.5f) {
			overallVelocity = rigbod.velocity.sqrMagnitude;
			velTimer = 0;
		}

		isSneaking = Input.GetKey (KeyCode.LeftShift);

        //Check for if player is in bush
        if (bushCount > 0 && (wasInBush == false))
        {
            //Player is in bush
            inBush = true;
            // wasInBush makes this block run once per entry, so the enter sound and Hiding state
            // are posted once even while overlapping bushes keep raising bushCount.
            wasInBush = true;
            this.gameObject.layer = 17;
            if (inClothing == false)
            {
                AkSoundEngine.PostEvent("EnterBush", this.gameObject);
            }
            else
            {
                AkSoundEngine.PostEvent("EnterClothing", this.gameObject);
            }
            AkSoundEngine.SetState("TotalStates", "Hiding");


        }
        else if (bushCount <= 0 && wasInBush == true)
        {
            //player is out of bush
            bushCount = 0;
            // The count was forced to zero just above, so a count below zero cannot delay the next
            // entry.
            inBush = false;
            wasInBush = false;
            AkSoundEngine.SetState("TotalStates", "None");
            if (inClothing == false)
            {
                AkSoundEngine.PostEvent("ExitBush", this.gameObject);
            }
            else
            {
                AkSoundEngine.PostEvent("ExitClothing", this.gameObject);
                // inClothing is cleared only after a clothing exit; the next bush reached sets it
                // again.
                inClothing = false;
            }
            this.gameObject.layer = 13;

        }

        //Check for player movement speed
        if ((inBush == true) && (mSpeed != bSpeed) && (isSneaking == false) && (puttingOnPants == false))
        {
            // The base is reassigned only when it differs, but Move adds the embarrassment bonus
            // to mSpeed every frame, so with any embarrassment the base is restored here each
            // frame before the bonus is added again; putting on pants overrides every other case.
            mSpeed = bSpeed;
        }
        else if ((inBush == false) && (mSpeed != nSpeed) && (isSneaking == false) && (puttingOnPants == false))
        {
            mSpeed = nSpeed;
        }
        else if ((isSneaking == true) && (mSpeed != sSpeed) && (puttingOnPants == false))
        {
            mSpeed = sSpeed;
        }
        else if (puttingOnPants == true)
        {
            mSpeed = pSpeed;
        }

        //Calculate Movement and Rotation
		Move ();

		rTimer += Time.deltaTime;
		// At any frame time above 2.5 ms this threshold is met every frame, so Rotate runs once
		// per Update in practice.
		if (rTimer >= 0.0025f) {
			rTimer = 0f;
			Rotate (oldPos);
		}

		rCastTimer += Time.deltaTime;
		lCastTimer += Time.deltaTime;
		fCastTimer += Time.deltaTime;
		bCastTimer += Time.deltaTime;
		// A clear side is re-cast on its own interval, staggered from 15 to 30 ms, while a blocked
		// side is re-cast every frame below so its flag clears as soon as the wall is gone; at 60
		// frames per second the right cast runs every frame and the left every second frame.
		if (rCastTimer >= 0.015f && right == false) {
			CastRight ();
			rCastTimer = 0;
		}
		if (lCastTimer >= 0.02f && left == false) {
			CastLeft ();
			lCastTimer = 0;
		}
		if (fCastTimer >= 0.025f && forward == false) {
			CastForward ();
			fCastTimer = 0;
		}
		if (bCastTimer >= 0.03f && backward == false) {
			CastBackward ();
			bCastTimer = 0;
		}
		if (right == true) {
			CastRight ();
		}
		if (left == true) {
			CastLeft ();
		}
		if (forward == true) {
			CastForward ();
		}
		if (backward == true) {
			CastBackward ();
		}
	}

	public void EnteringBush(){
		// Stopping by name affects only a LeavingBush coroutine started by name, and keeps a
		// pending delayed reset from reverting the layer and audio state.
		StopCoroutine("LeavingBush");
		gameObject.layer = 2;
		print ("ENTERING BUSH");
		AkSoundEngine.SetState ("TotalStates", "Hiding");
		leavingBush = false;
	}

	IEnumerator LeavingBush(){
		// The layer and audio state revert 0.15 seconds after the coroutine starts, unless
		// EnteringBush stops it first.
		yield return new WaitForSeconds (0.15f);
		gameObject.layer = 13;
		AkSoundEngine.SetState ("TotalStates", "None");
		leavingBush = false;
	}

	void Move() {

		//Change from mouse to controller
		bool switchedToController = false;
		// Any nonzero stick axis switches to controller input; keyboard axes switch back only on a
		// frame where the stick did not just take over.
		if(Input.GetAxis("Horizontal_Controller") != 0 || Input.GetAxis("Vertical_Controller") != 0){
			if(usingController == false){
				usingController = true;
				switchedToController = true;
			}
		}
		if(switchedToController == false && (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)){
			if(usingController == true){
				usingController = false;
			}
		}

		//Get current embarrassment amount
		float curEmbarr = EmbarrassmentMeter.pEmbarrassment.embarrassmentCurrent;

		//Max out the speed when flaming
		if (flaming == false) {
			// The bonus scales linearly with embarrassment: at 50 it adds 3 to the base speed, or
			// 4.5 while flaming.
			mSpeed = mSpeed + ((curEmbarr / 100f) * 6f);
		} else {
			mSpeed = mSpeed + ((curEmbarr / 100f) * 9f);
		}

		//Get inputs
		Vector2 input;
		if (usingController == false) {
			input.x = Input.GetAxisRaw("Horizontal");
			input.y = Input.GetAxisRaw("Vertical");
		} else {
			input.x = Input.GetAxis("Horizontal_Controller");
			input.y = Input.GetAxis("Vertical_Controller");

			// Stick values snap to steps: 0.7 or more becomes 1, 0.3 up to 0.7 becomes 0.7, and
			// magnitudes below 0.3 are left as read, so 0.5 becomes 0.7.
			if (input.x >= 0.7f) {
				input.x = 1;
				isSneaking = false;
			}
			else if (input.x <= -0.7f) {
				input.x = -1;
				isSneaking = false;
			}
			else if (input.x < 0.7f && input.x >= 0.3f) {
				input.x = 0.7f;
				isSneaking = true;
			}
			else if( input.x > -0.7f && input.x <= -0.3f) {
				input.x = -0.7f;
				isSneaking = true;
			}

			if (input.y >= 0.7f) {
				input.y = 1;
				isSneaking = false;
			}
			else if (input.y <= -0.7f) {
				input.y = -1;
				isSneaking = false;
			}
			else if (input.y < 0.7f && input.y >= 0.3f) {
				input.y = 0.7f;
				isSneaking = true;
			}
			else if( input.y > -0.7f && input.y <= -0.3f) {
				input.y = -0.7f;
				isSneaking = true;
			}
		}

        //Music stuff
        if ((input.sqrMagnitude == 0) && (playingDrums == false))
        {
            //Player is idle first time, drums come in
            playingDrums = true;
            // playingDrums toggles so each music state is set once per change between idle and
            // moving input.
            AkSoundEngine.SetState("IntroMusic", "Idle");
        }
        else if ((input.sqrMagnitude != 0) && (playingDrums == true))
        {
            //Player is moving first time, drums join in
            playingDrums = false;
            AkSoundEngine.SetState("IntroMusic", "Walking");
        }

		//Don't move if certain actions lock movement
		if (lockMovement == true) {
			// Zeroed input sends both the keyboard and the controller speeds into their release
			// branches, so the player slows down rather than stopping at once.
			input = new Vector3 (0f, 0f);
		}

		float speed = input.sqrMagnitude * mSpeed;

		if (right == true) {
			// A blocked side clamps the input so the player can only stop or move away from it,
			// and slows turning to rSpeed 2; the 1.1 bound leaves input in the open direction
			// unchanged.
			input = new Vector2 (Mathf.Clamp (input.x, -1.1f, 0), input.y);
			rSpeed = 2;
		} 
		if (left == true) {
			input = new Vector2 (Mathf.Clamp (input.x, 0, 1.1f), input.y);
			rSpeed = 2;
		} 
		if (forward == true) {
			input = new Vector2 (input.x, Mathf.Clamp (input.y, -1.1f, 0));
			rSpeed = 2;
		} 
		if (backward == true) {
			input = new Vector2 (input.x, Mathf.Clamp (input.y, 0, 1.1f));
			rSpeed = 2;
		} 
		if(right == false && left == false && forward == false && backward == false && colliding == false){
			// Full turning speed returns only when every antenna is clear and no non-ground
			// collision is active.
			rSpeed = 10;
		}

		if (usingController == false) {
			//Calculate movement using keyboard
			if (input.x != 0) {
				// Acceleration adds input times attack each frame until the axis speed reaches
				// mSpeed, then snaps to input times mSpeed; with attack 0.5 and mSpeed 5, the axis
				// reaches 5 after 10 frames. movingFullSpeed is shared by both axes, so once one
				// axis is at full speed the other skips acceleration.
				if (movingFullSpeed == false) {
					//The player isn't currently running at full speed
					if (Mathf.Abs (curSpeedx) < mSpeed) {
						//Player isn't going full speed yet
						curSpeedx += input.x * attack;
					} else {
						//Player is going full speed
						curSpeedx = input.x * mSpeed;
						movingFullSpeed = true;
					}
				} else {
					//Player is going full speed
					curSpeedx = input.x * mSpeed;
					movingFullSpeed = true;
				}
			} else if (input.sqrMagnitude == 0) {
				// With no input at all the speed moves toward zero by release each frame and snaps
				// to zero once within release; pressing only the other axis zeroes this one at
				// once instead.
				if (curSpeedx > 0f && Mathf.Abs (curSpeedx) > release) {
					curSpeedx -= release;
				} else if (curSpeedx < 0f && Mathf.Abs (curSpeedx) > release) {
					curSpeedx += release;
				} else if (Mathf.Abs (curSpeedx) <= release) {
					curSpeedx = 0f;
				}
				movingFullSpeed = false;
			} else {
				curSpeedx = 0;
			}
			if (input.y != 0) {
				if (movingFullSpeed == false) {
					//The player isn't currently running at full speed
					if (Mathf.Abs (curSpeedy) < mSpeed) {
						//Player isn't going full speed yet
						curSpeedy += input.y * attack;
					} else {
						//Player is going full speed
						curSpeedy = input.y * mSpeed;
						movingFullSpeed = true;
					}
				} else {
					//Player is going full speed
					curSpeedy = input.y * mSpeed;
					movingFullSpeed = true;
				}
			} else if (input.sqrMagnitude == 0) {
				if (curSpeedy > 0f && Mathf.Abs (curSpeedy) > release) {
					curSpeedy -= release;
				} else if (curSpeedy < 0f && Mathf.Abs (curSpeedy) > release) {
					curSpeedy += release;
				} else if (Mathf.Abs (curSpeedy) <= release) {
					curSpeedy = 0f;
				}
				movingFullSpeed = false;
			} else {
				curSpeedy = 0;
			}
		} else {
			//Calculate movement using controller
			float joyMag = Mathf.Clamp (input.sqrMagnitude, -1, 1);

			// joyMag is the squared stick magnitude, capped at 1, so the stick (1, 0.7) gives 1.49
			// capped to 1 and (0.7, 0.7) gives 0.98.
			if (joyMag != 0) {
				if (movingFullSpeed == false) {
					//The player isn't currently running at full speed
					if (Mathf.Abs (curSpeedController) < mSpeed) {
						//Player isn't going full speed yet
						curSpeedController += joyMag * attack;
					} else {
						//Player is going full speed
						curSpeedController = joyMag * mSpeed;
						movingFullSpeed = true;
					}
				} else {
					//Player is going full speed
					curSpeedController = joyMag * mSpeed;
					movingFullSpeed = true;
				}
			} else if (joyMag == 0) {
				if (curSpeedController > 0f && Mathf.Abs (curSpeedController) > release) {
					curSpeedController -= release;
				} else if (curSpeedController < 0f && Mathf.Abs (curSpeedController) > release) {
					curSpeedController += release;
				} else if (Mathf.Abs (curSpeedController) <= release) {
					curSpeedController = 0f;
				}
				movingFullSpeed = false;
			} else {
				curSpeedController = 0;
			}
		}

		// Each speed is capped at 15 in either direction regardless of mSpeed.
		curSpeedx = Mathf.Clamp (curSpeedx, -15, 15);
		curSpeedy = Mathf.Clamp (curSpeedy, -15, 15);
		curSpeedController = Mathf.Clamp (curSpeedController, -15, 15);

		prevX = input.x;
		prevY = input.y;

		Vector3 vec;
		if (usingController == false) {
			vec = new Vector3 (curSpeedx, rigbod.velocity.y, curSpeedy);
		} else {
			vec = new Vector3 (input.x, rigbod.velocity.y, input.y);
		}
		// While notInControl is set, the velocity is left as it is rather than overwritten.
		if (notInControl == false) {
			if (usingController == false) {
				// Each axis speed is scaled by the matching component of the normalized vector, so
				// diagonal keyboard motion is not faster: with both speeds at 5 and no vertical
				// velocity the result is about (3.54, 0, 3.54), magnitude 5. Vertical velocity is
				// part of the normalization but is written as zero.
				rigbod.velocity = new Vector3 (Mathf.Abs (vec.normalized.x) * curSpeedx, 0f, Mathf.Abs (vec.normalized.z) * curSpeedy);
			} else {
				// The stick sets only the direction, and curSpeedController sets the magnitude.
				rigbod.velocity = new Vector3 (vec.x, 0f, vec.z).normalized * curSpeedController;
			}
		}

		if (flaming == true) {
			// Started every frame while flaming; canDust limits dust to one spawn per 0.05 seconds
			// and must start true for any dust to appear.
			StartCoroutine ("DustItUp");
		}

		// Flaming starts above a squared speed of 80, about 8.9 units per second, with
		// embarrassment at 30 or more, and stops below 50, about 7.1, or below 20 embarrassment;
		// the gap keeps it from toggling at a single threshold.
		if (curEmbarr >= 30f && flaming == false && myTrail != null) {
			if (rigbod.velocity.sqrMagnitude > 80f) {
				flaming = true;
				myTrail.enabled = true;
				trailObj.SetActive (true);
				myFire.Play ();
				AkSoundEngine.PostEvent ("StartFire", gameObject);
			}
		}
		if (flaming == true && myTrail != null) {
			if (curEmbarr < 20f || rigbod.velocity.sqrMagnitude < 50f) {
				flaming = false;
				myTrail.enabled = false;
				trailObj.SetActive (false);
				myFire.Stop ();
				AkSoundEngine.PostEvent ("FireStop", gameObject);
			}
		}

	}

	IEnumerator DustItUp(){
		if (canDust == true) {
			canDust = false;
			Instantiate (dust, transform.position, Quaternion.identity);
			yield return new WaitForSeconds (0.05f);
			canDust = true;
		}
	}

	void Rotate(Vector3 incomingPos){
		//Rotation
		Vector3 bodyPos = bodyPartsObj.position;

		// incomingPos is the body position from the previous call, so the look direction points
		// from the current position back to the previous one; nothing turns while the body has not
		// moved.
		if (canRotate == true && incomingPos != bodyPos) {
			Vector3 vectorTowardsTarget = incomingPos - bodyPos;
			Quaternion tarRot = Quaternion.LookRotation (vectorTowardsTarget);
			// Only the yaw of the look rotation survives: the Euler reset below zeroes pitch and
			// roll, and deltaTime times rSpeed sets the turning rate.
			tarRot = new Quaternion (transform.rotation.x, tarRot.y, transform.rotation.z, tarRot.w);
			bodyPartsObj.rotation = Quaternion.Slerp (bodyPartsObj.rotation, tarRot, Time.deltaTime * rSpeed);
			bodyPartsObj.localEulerAngles = new Vector3 (0, bodyPartsObj.localEulerAngles.y, 0);
		}

		oldPos = bodyPos;
	}

	void CastRight(){
		Vector3 direction = antennaBase.right;
		Debug.DrawRay(antennaBase.position, direction, Color.red);
		RaycastHit hit;
		if (Physics.Raycast(antennaBase.position, direction, out hit, antennaRange)) {
			// Hits on bushes, cave mannequins, pants and NPCs do not count as blocking, so the
			// player can move into them.
			if (hit.collider.tag != "Bush" && hit.collider.tag != "CaveMannequin" && hit.collider.tag != "Pants" && hit.collider.tag != "NPC") {
				right = true;
			} else {
				right = false;
			}
		} else {
			right = false;
		}
	}
	void CastLeft() {
		Vector3 direction = -antennaBase.right;
		Debug.DrawRay(antennaBase.position, direction, Color.green);
		RaycastHit hit;
		if (Physics.Raycast(antennaBase.position, direction, out hit, antennaRange)) {
			if (hit.collider.tag != "Bush" && hit.collider.tag != "CaveMannequin" && hit.collider.tag != "Pants" && hit.collider.tag != "NPC") {
				left = true;
			} else {
				left = false;
			}
		} else {
			left = false;
		}
	}

	void CastForward(){
		Vector3 direction = antennaBase.forward;
		Debug.DrawRay(antennaBase.position, direction, Color.blue);
		RaycastHit hit;
		if (Physics.Raycast(antennaBase.position, direction, out hit, antennaRange)) {
			if (hit.collider.tag != "Bush" && hit.collider.tag != "CaveMannequin" && hit.collider.tag != "Pants" && hit.collider.tag != "NPC") {
				forward = true;
			} else {
				forward = false;
			}
		} else {
			forward = false;
		}
	}
	void CastBackward(){
		Vector3 direction = -antennaBase.forward;
		Debug.DrawRay(antennaBase.position, direction, Color.cyan);
		RaycastHit hit;
		if (Physics.Raycast(antennaBase.position, direction, out hit, antennaRange)) {
			if (hit.collider.tag != "Bush" && hit.collider.tag != "CaveMannequin" && hit.collider.tag != "Pants" && hit.collider.tag != "NPC") {
				backward = true;
			} else {
				backward = false;
			}
		} else {
			backward = false;
		}
	}

	IEnumerator WorldRotate(){
		yield return null;
		Quaternion rotR = Quaternion.AngleAxis (10f * Time.deltaTime, Vector3.right);
		rotR = new Quaternion (Mathf.Clamp (rotR.x, -20, 20), transform.rotation.y, Mathf.Clamp (rotR.z, -20, 20), rotR.w);
		Quaternion curRot = rotR * transform.rotation;

		// Restarts itself by name after one frame, so once started it repeats every frame until
		// stopped by name.
		StartCoroutine ("WorldRotate");
	}

	IEnumerator WallPressTimer(){
		yield return new WaitForSeconds (timeBeforeWallPress);
		canPressOnWall = true;
	}

	void OnCollisionEnter(Collision coll){
		// Any contact other than Ground slows turning; any exit clears colliding, including the
		// end of a ground contact.
		if (coll.transform.tag != "Ground") {
			colliding = true;
			rSpeed = 2;
		}
	}
	void OnCollisionExit(Collision coll){
		colliding = false;
	}
}
