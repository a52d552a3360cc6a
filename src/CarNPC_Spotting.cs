/*
 * Watches for the player from a car NPC and runs a spot-then-alert sequence through coroutines
 * that are started and stopped by name. CheckIfPlayerInRange polls distance, then LookForPlayer
 * tests screen position, view angle and a raycast; a hit starts SpotPlayer, which pauses CarNPC's
 * WalkTheLine, grows a question mark, waits and checks again. A confirmed sighting shows an
 * exclamation point, raises the EmbarrassmentMeter multiplier once and pushes nearby NPCSpotPlayer
 * components into spotting. Losing sight resets the state, restarts polling and the route, and
 * ForgetAboutPlayer later removes the increment. GetDistracted suspends everything for
 * distractionTime.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class CarNPC_Spotting : MonoBehaviour {
	
	//Public Variables
	public LayerMask ignoreHidingPlayer;
	/// <summary>
	/// range is compared with squared distances, so range 100 means within 10 units.
	/// </summary>
	public float range, distractionTime, listeningRange;
	//View Angles are message, dude/distraction, spotted
	public float mAngle, rAngle, sAngle;
	//Check Ranges are how far he can see
	public float mCheckRange;
	//How fast he turns, check time, and waiting time
	public float waitTime, spotTime;
	//Turn Speed, SphereCast
	public float rSpeed;
	public float radius;
	public float forgetTime;
	/// <summary>
	/// spottedPlayer blocks a second SpotPlayer run; embarrassingPlayer marks that this NPC's
	/// increment to the multiplier is still in place.
	/// </summary>
	public bool spottedPlayer, distracted, cantGetDistracted, playerInSights, embarrassingPlayer;
	public Transform eyes, distraction, head, bodyPartsObj, rotateObj, punctuation;
	//Colors
	public Color questioningColor, spottedColor, distractedColor, normalColor;
	public MeshRenderer myFace, questionMark, exclamationPoint;
	public Quaternion startRot;
	public AudioClip questioningSound, alertedSound;

	//Publics but don't need to be
	private Transform player, pPants;
	private CarNPC myMove;
	private NavMeshAgent nma;
	CameraMovement myCam;
	AudioSource audSor;
	bool started;

	//Methods
	public void Start(){
		myMove = GetComponent<CarNPC>();
		nma = GetComponent<NavMeshAgent>();
		audSor = GetComponent<AudioSource>();
		myCam = Camera.main.GetComponent<CameraMovement>();

		player = GameObject.FindGameObjectWithTag("Player").transform;
		pPants = player.FindChild("LowerHalf");

		// mAngle is the live view angle: rAngle while idle and after losing the player, sAngle
		// during a spot.
		mAngle = rAngle;
		StartCoroutine("CheckIfPlayerInRange");
		started = true;
	}

	void Update () {
	}

	bool LookForPlayer(){
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);

		bool onScreen = false;

		// While the multiplier is above 0, the NPC must sit in the middle 60% of the viewport (0.2
		// to 0.8) on both axes; otherwise the window is 0.1 to 0.9 across and 0.15 to 0.85 up. z >
		// 0 requires it in front of the camera.
		if(player.GetComponent<EmbarrassmentMeter>().multiplier > 0){
			onScreen = screenPos.z > 0 && screenPos.x > 0.2f && screenPos.x < 0.8f && screenPos.y > 0.2f && screenPos.y < 0.8f;
		}else{
			onScreen = screenPos.z > 0 && screenPos.x > 0.1f && screenPos.x < 0.9f && screenPos.y > 0.15f && screenPos.y < 0.85f;
		}

		if(onScreen){
			Vector3 targetDir = new Vector3(player.position.x, player.position.y - 0.25f, player.position.z) - eyes.transform.position;

			float angle = Vector3.Angle(targetDir, eyes.transform.forward);
			if(angle <= mAngle){
				RaycastHit hit;
				// Only a first hit whose collider transform is the player itself counts; any other
				// collider hit returns false.
				if(Physics.Raycast(eyes.position, targetDir, out hit, mCheckRange, ignoreHidingPlayer)){
					Debug.DrawRay(eyes.position, targetDir, Color.green);
					if(hit.collider.transform == player){
						return true;
					}else{
						return false;
					}
				}else{
					return false;
				}
			}else{
				return false;
			}
		}else{
			return false;
		}
	}

	void AlertNearby(){
		// Each collider in radius with an unspotted NPCSpotPlayer is forced to spot only if an
		// unmasked raycast toward it hits that same transform first.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);

		for (int i = 0; i < hitColliders.Length; i++){

			if(hitColliders[i].GetComponent<NPCSpotPlayer>()){
				if(!hitColliders[i].GetComponent<NPCSpotPlayer>().spottedPlayer){
					Vector3 targetDir = hitColliders[i].transform.position - transform.position;
					RaycastHit hit;

					if(Physics.Raycast(transform.position, targetDir, out hit, radius)){
						if(hit.transform == hitColliders[i].transform){
							hitColliders[i].GetComponent<NPCSpotPlayer>().spottedPlayer = true;
							hitColliders[i].GetComponent<NPCSpotPlayer>().StartCoroutine("SpotPlayer");
						}	
					}
				}
			}
		}
	}


	//Checks if player is in range to see him
	IEnumerator CheckIfPlayerInRange(){

		// Out of range it rechecks after waitTime; in range but unseen it rechecks next frame.
		// Starting SpotPlayer ends this chain, and so does seeing the player while distracted,
		// until GetDistracted restarts it.
		float distToPlayer = (player.position - transform.position).sqrMagnitude;

		if(distToPlayer <= range){
			if(LookForPlayer() && !spottedPlayer){
				if(!distracted){
					spottedPlayer = true;
					StartCoroutine("SpotPlayer");
				}
			}else{
				//I added this because it was causing a freeze potentially because it was instant growing and messing with timing
				yield return null;
				StartCoroutine("CheckIfPlayerInRange");
			}
		}else{
			yield return new WaitForSeconds(waitTime);
			StartCoroutine("CheckIfPlayerInRange");
		}
	}

	IEnumerator SpotPlayer(){
		myMove.StopCoroutine("WalkTheLine");
		if(!GetComponent<ChildSpotPlayer>()){
		// NPCs with ChildSpotPlayer keep their agent moving, skip CheckPlayerStillInView and
		// always pass the final check below.
		nma.isStopped = true;
			}
			
		StopCoroutine("GrowPunctuation");
		punctuation.localScale = Vector3.zero;

		questionMark.enabled = true;
		AkSoundEngine.PostEvent("NPC_Questioning", gameObject);
		mAngle = sAngle;
		audSor.pitch = Random.Range(0.99f,1.01f);
		audSor.clip = questioningSound;
		audSor.Play();
		// The camera is claimed only outside its cooldown; the spotter comparison later lets only
		// this NPC release it.
		if(!myCam.coolingDown){
			myCam.spotted = true;
			myCam.spotter = transform;
			myCam.StartCoroutine("CoolDown");
		}

		playerInSights = true;

		Vector3 dirToPlayer = player.position - transform.position;
		float dist = (transform.position - player.position).sqrMagnitude;
		// Example: spotTime 1 and squared distance 100 give (1 + 0.25) * 60 = 75, so each frame
		// adds 1/75 to the scale, reaching about 1 after 75 frames.
		float growthWaitTime = (spotTime + (dist*0.0025f)) * 60;
		StartCoroutine("GrowPunctuation", 1/growthWaitTime);
		yield return new WaitForSeconds(0.25f);
		if(!GetComponent<ChildSpotPlayer>()){
			StartCoroutine("CheckPlayerStillInView");
		}

		// Together with the 0.25 s above, the total wait is spotTime + dist * 0.0025 seconds, 1.25
		// s in the example.
		yield return new WaitForSeconds(spotTime - 0.25f + (dist * 0.0025f));

		if(LookForPlayer() || GetComponent<ChildSpotPlayer>()){
			StopCoroutine("GrowPunctuation");
			AkSoundEngine.PostEvent("NPC_Alert", gameObject);

			questionMark.enabled = false;
			exclamationPoint.enabled = true;
			audSor.clip = alertedSound;
			audSor.Play();
			// Each spotter adds 1 to the multiplier at most, also when it sees the player again before
			// a pending forget; ForgetAboutPlayer takes it back off later.
			if(!embarrassingPlayer){
				player.GetComponent<EmbarrassmentMeter>().multiplier ++;
			}

			embarrassingPlayer = true;
			AlertNearby();

		}else{
			StopCoroutine("GrowPunctuation");
			questionMark.enabled = false;
			exclamationPoint.enabled = false;
			mAngle = rAngle;
			spottedPlayer = false;
			playerInSights = false;
			StopCoroutine("CheckPlayerStillInView");
			if(myCam.spotter == transform){
				myCam.spotted = false;
				myCam.spotter = null;
			}
			StartCoroutine("CheckIfPlayerInRange");
			nma.isStopped = false;
			myMove.StartCoroutine("WalkTheLine");
		}
	}

	IEnumerator CheckPlayerStillInView(){
		if(playerInSights){
			if(LookForPlayer()){
				playerInSights = true;

				// Polls every 0.02 s; each pass cancels a pending ForgetAboutPlayer so the
				// increment stays while the player is visible.
				yield return new WaitForSeconds(0.02f);
				if(embarrassingPlayer){
					StopCoroutine("ForgetAboutPlayer");
				}
				StartCoroutine("CheckPlayerStillInView");
			}else{
				playerInSights = false;
				if(embarrassingPlayer){
					// Losing sight starts a forget countdown instead of removing the increment at
					// once.
					StartCoroutine("ForgetAboutPlayer");
				}
				StopCoroutine("SpotPlayer");
				StopCoroutine("GrowPunctuation");
				questionMark.enabled = false;
				exclamationPoint.enabled = false;
				mAngle = rAngle;
				spottedPlayer = false;
				playerInSights = false;
				StopCoroutine("CheckPlayerStillInView");
				if(myCam.spotter == transform){
					myCam.spotted = false;
					myCam.spotter = null;
				}
				StartCoroutine("CheckIfPlayerInRange");
				nma.isStopped = false;
				myMove.StartCoroutine("WalkTheLine");
			}
		}
	}

	//When someone is distracted - this is how
	IEnumerator GetDistracted(Transform newDist) {
		// With cantGetDistracted set, the call does nothing.
		if(!cantGetDistracted){
			distracted = true;
			distraction = newDist;
			spottedPlayer = false;
			StopCoroutine("GrowPunctuation");
			questionMark.enabled = false;
			exclamationPoint.enabled = false;
			StopCoroutine("SpotPlayer");
			StopCoroutine("CheckPlayerStillInView");
			if(embarrassingPlayer){
				// Stopping first restarts the forget timer from zero instead of running a second
				// one.
				StopCoroutine("ForgetAboutPlayer");
				StartCoroutine("ForgetAboutPlayer");
			}
			StopCoroutine("CheckIfPlayerInRange");
			myMove.StopCoroutine("WalkTheLine");
			nma.isStopped = true;
			yield return new WaitForSeconds(distractionTime);
			rotateObj.transform.rotation = startRot;
			distracted = false;
			distraction = null;


			StartCoroutine("CheckIfPlayerInRange");
			nma.isStopped = false;
			myMove.StartCoroutine("WalkTheLine");
		}
	}

	/// <summary>
	/// After forgetTime this reverses the single increment made in SpotPlayer.
	/// </summary>
	IEnumerator ForgetAboutPlayer(){
		yield return new WaitForSeconds(forgetTime);
		player.GetComponent<EmbarrassmentMeter>().multiplier --;
		embarrassingPlayer = false;
	}

	//This makes the punctuation grow overtime
	IEnumerator GrowPunctuation(float growRate){
		// Grows by growRate each frame, skipping frames while timeScale is 0, and runs until it is
		// stopped by name.
		yield return null;
		if (Time.timeScale != 0){
			punctuation.transform.localScale += new Vector3(growRate, growRate, growRate);
		}
		StartCoroutine("GrowPunctuation", growRate);
	}

	void OnCollisionEnter(Collision coll){
		// Touching the player starts spotting regardless of view angle, range or distraction.
		if(coll.transform == player && !spottedPlayer){
			spottedPlayer = true;
			StartCoroutine("SpotPlayer");
		}
	}

	//Toggling the gameObject that the script is attached to - OnEnable runs every time the gameobject is set to active
	void OnEnable () {
		// Start restarts the range check when the object is enabled again after its first run.
		if(started){
			Start();
		}
	}
}
