using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// A person's eyes: the same spotting as CarNPC_Spotting, on an NPCMovement. A child keeps moving
/// and screams on a confirmed spot; in gasStationAttendant mode the attendant's own script stops
/// and resumes the walk.
/// </summary>
public class NPCSpotPlayer : MonoBehaviour {

	public LayerMask ignoreHidingPlayer;
	//range is squared: 100 means 10 units
	public float range, distractionTime;
	//View angles are current, roaming and spotted
	public float mAngle, rAngle, sAngle;
	public float mCheckRange, waitTime, spotTime, radius, forgetTime;
	public bool spottedPlayer, distracted, cantGetDistracted, playerInSights, embarrassingPlayer, inBush, gasStationAttendant;
	public Transform eyes, punctuation;
	public MeshRenderer questionMark, exclamationPoint;
	public AudioClip questioningSound, alertedSound;

	Transform player;
	EmbarrassmentMeter meter;
	NPCMovement myMove;
	NavMeshAgent nma;
	ChildSpotPlayer child;
	CameraMovement myCam;
	AudioSource audSor;
	bool started;

	public void Start () {
		myMove = GetComponent<NPCMovement>();
		nma = GetComponent<NavMeshAgent>();
		child = GetComponent<ChildSpotPlayer>();
		audSor = GetComponent<AudioSource>();
		myCam = Camera.main.GetComponent<CameraMovement>();
		player = GameObject.FindGameObjectWithTag("Player").transform;
		meter = player.GetComponent<EmbarrassmentMeter>();

		mAngle = rAngle;
		StartCoroutine("CheckIfPlayerInRange");
		started = true;
	}

	bool LookForPlayer(){
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
		bool onScreen;
		// Once anyone embarrasses the player the view box shrinks from 0.1-0.9 to 0.2-0.8 across.
		if(meter.multiplier > 0){
			onScreen = screenPos.z > 0 && screenPos.x > 0.2f && screenPos.x < 0.8f && screenPos.y > 0.2f && screenPos.y < 0.8f;
		}else{
			onScreen = screenPos.z > 0 && screenPos.x > 0.1f && screenPos.x < 0.9f && screenPos.y > 0.15f && screenPos.y < 0.85f;
		}
		if(!onScreen){
			return false;
		}
		// Aims a quarter unit below the player's pivot; a hiding player is on a layer the mask leaves out.
		Vector3 targetDir = new Vector3(player.position.x, player.position.y - 0.25f, player.position.z) - eyes.position;
		RaycastHit hit;
		return Vector3.Angle(targetDir, eyes.forward) <= mAngle && Physics.Raycast(eyes.position, targetDir, out hit, mCheckRange, ignoreHidingPlayer) && hit.collider.transform == player;
	}

	void AlertNearby(){
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
		for (int i = 0; i < hitColliders.Length; i++){
			NPCSpotPlayer npc = hitColliders[i].GetComponent<NPCSpotPlayer>();
			if(npc && !npc.spottedPlayer){
				// Only people with a clear line hear the shout.
				RaycastHit hit;
				if(Physics.Raycast(transform.position, npc.transform.position - transform.position, out hit, radius) && hit.transform == npc.transform){
					npc.spottedPlayer = true;
					npc.StartCoroutine("SpotPlayer");
				}
			}
		}
	}

	IEnumerator CheckIfPlayerInRange(){
		float distToPlayer = (player.position - transform.position).sqrMagnitude;
		if(distToPlayer <= range){
			if(!spottedPlayer && !distracted && LookForPlayer()){
				spottedPlayer = true;
				StartCoroutine("SpotPlayer");
			}else{
				yield return null;
				StartCoroutine("CheckIfPlayerInRange");
			}
		}else{
			yield return new WaitForSeconds(waitTime);
			StartCoroutine("CheckIfPlayerInRange");
		}
	}

	IEnumerator SpotPlayer(){
		StopCoroutine("CheckIfPlayerInRange");
		if(!child && !gasStationAttendant){
			myMove.StopCoroutine("WalkTheLine");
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
		if(!myCam.coolingDown){
			myCam.spotted = true;
			myCam.spotter = transform;
			myCam.StartCoroutine("CoolDown");
		}
		playerInSights = true;

		// The mark grows over the spot time in frames at 60 a second, longer the farther the player.
		float dist = (transform.position - player.position).sqrMagnitude;
		StartCoroutine("GrowPunctuation", 1/((spotTime + dist*0.0025f) * 60));
		yield return new WaitForSeconds(0.25f);
		if(!child){
			StartCoroutine("CheckPlayerStillInView");
		}
		yield return new WaitForSeconds(spotTime - 0.25f + dist*0.0025f);

		// A child always confirms, even without line of sight.
		if(child || LookForPlayer()){
			StopCoroutine("GrowPunctuation");
			AkSoundEngine.PostEvent("NPC_Alert", gameObject);
			questionMark.enabled = false;
			exclamationPoint.enabled = true;
			audSor.clip = alertedSound;
			audSor.Play();
			// Each person adds 1 to the multiplier at most; ForgetAboutPlayer takes it back off.
			StopCoroutine("ForgetAboutPlayer");
			if(!embarrassingPlayer){
				meter.multiplier ++;
				embarrassingPlayer = true;
			}
			AlertNearby();
			if(gasStationAttendant){
				GetComponent<GasStationAttendant>().spottedPlayer = true;
			}
			if(child){
				// StartScreaming swaps in the panic route at once; it is run from its start.
				child.StartCoroutine("StartScreaming");
				myMove.currentWaypointNum = 0;
				myMove.StopCoroutine("WalkTheLine");
				myMove.StartCoroutine("WalkTheLine");
			}
		}else{
			ClearSpot();
			Resume();
		}
	}

	IEnumerator CheckPlayerStillInView(){
		if(playerInSights){
			if(LookForPlayer()){
				yield return new WaitForSeconds(0.02f);
				StopCoroutine("ForgetAboutPlayer");
				StartCoroutine("CheckPlayerStillInView");
			}else{
				ClearSpot();
				Resume();
			}
		}
	}

	// The person walks to the distraction and ignores the player for distractionTime.
	IEnumerator GetDistracted(Transform newDist){
		if(!cantGetDistracted){
			distracted = true;
			ClearSpot();
			StopCoroutine("CheckIfPlayerInRange");
			if(!gasStationAttendant){
				myMove.StopCoroutine("WalkTheLine");
				nma.isStopped = false;
				nma.SetDestination(newDist.position);
			}
			yield return new WaitForSeconds(distractionTime);
			distracted = false;
			Resume();
		}
	}

	// Ends a spot: marks hidden, view angle and camera given back, a confirmed spot forgotten later.
	void ClearSpot(){
		if(embarrassingPlayer){
			StartCoroutine("ForgetAboutPlayer");
		}
		StopCoroutine("SpotPlayer");
		StopCoroutine("GrowPunctuation");
		StopCoroutine("CheckPlayerStillInView");
		questionMark.enabled = false;
		exclamationPoint.enabled = false;
		mAngle = rAngle;
		spottedPlayer = false;
		playerInSights = false;
		if(myCam.spotter == transform){
			myCam.spotted = false;
			myCam.spotter = null;
		}
	}

	void Resume(){
		StartCoroutine("CheckIfPlayerInRange");
		Walk();
	}

	void Walk(){
		if(!gasStationAttendant){
			nma.isStopped = false;
			if(child){
				myMove.Start();
			}
			myMove.StopCoroutine("WalkTheLine");
			myMove.StartCoroutine("WalkTheLine");
		}
	}

	// A person who sees the player again by then keeps its +1.
	IEnumerator ForgetAboutPlayer(){
		yield return new WaitForSeconds(forgetTime);
		if(embarrassingPlayer && !playerInSights){
			meter.multiplier --;
			embarrassingPlayer = false;
		}
	}

	IEnumerator GrowPunctuation(float growRate){
		yield return null;
		// While paused the mark holds its size.
		if(Time.timeScale != 0){
			punctuation.localScale += new Vector3(growRate, growRate, growRate);
		}
		StartCoroutine("GrowPunctuation", growRate);
	}

	void OnEnable () {
		// NPCComponentController stops the coroutines off screen; the range check starts again here,
		// and a spot or distraction they cut short ends and the walk goes on.
		if(started){
			StopCoroutine("CheckIfPlayerInRange");
			if(spottedPlayer || distracted){
				distracted = false;
				ClearSpot();
				Walk();
			}
			StartCoroutine("CheckIfPlayerInRange");
		}
	}

	void OnDisable () {
		// NPCComponentController stops the coroutines off screen, so a pending forget goes on on the meter.
		if(embarrassingPlayer && !playerInSights){
			meter.StartCoroutine(ForgetAboutPlayer());
		}
	}
}
