/*
 * Grows a bush or clothing trigger while anything occupies it, and reports to the player's
 * movement component whether the player is hiding in it. Trigger enter and exit keep
 * occupantsCounter and the list of NPCs inside. Only while the player is inside the trigger,
 * Update compares the squared distance with range and adds or removes this bush's single share of
 * PlayerMovement.pMovement.bushCount, with checkingDist matching each increment with one
 * decrement. OnDisable hands back that share and resets occupancy.
 */
using System.Collections.Generic;
using UnityEngine;

public class BushController : MonoBehaviour {
	public float growth;
	public float range;
	public float screenCheckTime;

	Vector3 mySize;
	public Vector3 growthSize;

	public int occupantsCounter;
	public bool occupied;
	public bool checkingDist;
	public bool containsPlayer;
	public bool isClothing;

	Transform player;
	BoxCollider myCollider;

	List<NPCSpotPlayer> currentNPCs;

	[SerializeField] ParticleSystem myParticles;

	void Awake(){
		currentNPCs = new List<NPCSpotPlayer> ();
	}

	void Start(){
		mySize = transform.localScale;
		player = HouseKeeping.houseKeeping.player;
		screenCheckTime = Random.Range (0.7f, 1.3f);
		myCollider = GetComponent<BoxCollider> ();
	}

	void Update(){
		if(containsPlayer == true && myCollider.enabled == true){
			CheckPlayerDist ();
		}
	}

	void CheckPlayerDist(){
		float dist = (transform.position - player.position).sqrMagnitude;
		// range is compared with a squared distance, so a range of 9 counts the player within 3
		// units.
		if (dist <= range) {
			//Player is close enough
			if (checkingDist == false) {
				checkingDist = true;
				PlayerMovement.pMovement.bushCount++;
				MakeSound ();
				// The bush most recently reached decides whether the player's enter and exit
				// sounds use the clothing variant.
				PlayerMovement.pMovement.inClothing = isClothing;
			}
		} else {
			if (checkingDist == true) {
				checkingDist = false;
				PlayerMovement.pMovement.bushCount--;
			}
		}
	}

	void MakeSound(){
		if (isClothing == false) {
			//use bush version
			AkSoundEngine.PostEvent ("RemainBush", gameObject);
		} else {
			//use other version
			AkSoundEngine.PostEvent ("RemainClothing", gameObject);
		}
	}

	void OnTriggerEnter(Collider coll){
		if(coll.name.Contains("NPC")){
			NPCSpotPlayer npc = coll.GetComponent<NPCSpotPlayer> ();
			npc.inBush = true;
			occupantsCounter++;
			currentNPCs.Add (npc);

			MakeSound ();
		}
		if(coll.transform == player && containsPlayer == false){
			containsPlayer = true;
			occupantsCounter++;
		}
		// occupied makes the growth apply once per activation; the scale is reset only when the
		// counter returns to zero on exit or when the bush is disabled.
		if(occupied == false){
			//Activate
			occupied = true;
			if (myParticles != null) {
				myParticles.Play ();
			}
			transform.localScale += growthSize;
		}
	}
	void OnTriggerExit(Collider coll){
		if(coll.transform == player){
			containsPlayer = false;
			occupantsCounter--;
			// Leaving the trigger while still within range gives back this bush's share too.
			if (checkingDist == true) {
				checkingDist = false;
				PlayerMovement.pMovement.bushCount--;
			}
		}
		if(coll.name.Contains("NPC")){
			NPCSpotPlayer npc = coll.GetComponent<NPCSpotPlayer> ();
			// Only NPCs recorded on entry are removed, so an exit with no matching entry never
			// lowers the counter.
			if (currentNPCs.Contains (npc)) {
				npc.inBush = false;
				currentNPCs.Remove (npc);
				occupantsCounter--;
			}
		}
		if(occupantsCounter == 0){
			//Deactivate
			occupied = false;
			transform.localScale = mySize;
		}
	}

	void OnDisable(){
		if (containsPlayer == true && checkingDist == true) {
			checkingDist = false;
			PlayerMovement.pMovement.bushCount--;
		}
		if (occupantsCounter > 0) {
			// The occupants are released too; those still inside enter again when it is enabled.
			occupantsCounter = 0;
			containsPlayer = false;
			foreach (NPCSpotPlayer npc in currentNPCs) {
				npc.inBush = false;
			}
			currentNPCs.Clear ();
			occupied = false;
			//Deactivate
			transform.localScale = mySize;
		}
	}
}
