using UnityEngine;
using UnityEngine.AI;

//Turn off NPC components when they are not on screen. This will save on performance.
public class NPCComponentController : MonoBehaviour {
	#region Properties


	[SerializeField] public NPCMovement myMovement;
	[SerializeField] public NPCSpotPlayer mySpotPlayer;
	[SerializeField] public NPCSpeech mySpeech;
	[SerializeField] public NPCanimation myAnimation;
	[SerializeField] public NavMeshAgent nma;
	[SerializeField] public Transform myTransform;


	public bool componentsActivated;
	public float updateTime, currentTime;

	#endregion

	#region Methods
	
	void Start(){
		// A random 1 to 2.1 second period spreads the checks of many NPCs across different frames.
		updateTime = Random.Range(1.0f, 2.1f);
		componentsActivated = CheckOnScreen();
	}

	void Update(){
		currentTime += Time.deltaTime;
		if(currentTime >= updateTime){
			UpdateComponents();
			currentTime = 0;
		}
	}

	//Check to see if NPC is on screen
	bool CheckOnScreen(){
		Vector3 screenPos = Camera.main.WorldToViewportPoint(myTransform.position);

		// Counts the full viewport as on screen, which is wider than the spotting boxes.
		bool onScreen = screenPos.z > 0 && screenPos.x > 0f && screenPos.x < 1 && screenPos.y > 0 && screenPos.y < 1;

		return onScreen;
	}

	//Updates each NPC. 
	void UpdateComponents(){
		// Movement and the NavMeshAgent are never switched here; only spotting, speech and
		// animation are.
		if(CheckOnScreen() && !componentsActivated){
			//Turn all components back on (if they exist)
			if(mySpotPlayer != null)
				mySpotPlayer.enabled = true;
			if(mySpeech != null)
				mySpeech.enabled = true;
			if(myAnimation != null)
				myAnimation.enabled = true;
			componentsActivated = true;
		}
		else if(!CheckOnScreen() && componentsActivated) {
			//Turn all components off (if they exist)
			if(mySpotPlayer != null){
				mySpotPlayer.enabled = false;
				// Disabling a component does not stop its coroutines, so they are stopped here.
				// Re-enabling does not start them again, so the component's own OnEnable has to do
				// that.
				mySpotPlayer.StopAllCoroutines();
			}
			if(mySpeech != null){
				mySpeech.enabled = false;
				mySpeech.StopAllCoroutines();
			}
			if(myAnimation != null)
				myAnimation.enabled = false;
			componentsActivated = false;
		}
	}

	#endregion
}
