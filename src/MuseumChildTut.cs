/*
 * Tutorial child NPC driven by NPCMovement state read each frame in Update. The first time it
 * moves on a first tutorial run, it narrows the camera to 30 degrees, focuses CameraMovement on
 * MuseumTut_CamPos for 5, and starts ShrinkText, which records the tutorial through SavedInfo.
 * When the waypoint index reaches 1, it shows its line, finds the "MuseumAdult" object, starts
 * that object's TriggerText and faces it once.
 */
using UnityEngine;
using System.Collections;

public class MuseumChildTut : MonoBehaviour {

	public bool started, doneMoving;
	public Transform bodyPartsObj, rotateObj, myMom, camPos;
	NPCMovement myMove;
	NPCSpeech mySpeech;

	// Use this for initialization
	void Start () {
		
		myMove = GetComponent<NPCMovement>();
		mySpeech = GetComponent<NPCSpeech>();
		if(PlayerPrefs.GetInt("MuseumTutorial") == 0){
			mySpeech.mySpeech.fontSize = 35;
		}
		mySpeech.mySpeech.enabled = false;

		camPos = GameObject.Find("MuseumTut_CamPos").transform;

		if(transform.FindChild("BodyObj")){
			bodyPartsObj = transform.FindChild("BodyObj");
			rotateObj = bodyPartsObj.transform.FindChild("RotateObj");
		}
	}

	// Update is called once per frame
	void Update () {
		// started makes the camera focus run once per component lifetime.
		if(myMove.isMoving && !started && PlayerPrefs.GetInt("MuseumTutorial") == 0){
			started = true;
			Camera.main.fieldOfView = 30;
			CameraMovement.camMovement.focusPos = camPos.position;
			CameraMovement.camMovement.focusingOnSomething = true;
			CameraMovement.camMovement.StartCoroutine("FocusWaitTime", 5);
			StartCoroutine("ShrinkText");
		}

		// doneMoving limits the speech and the mother's trigger to a single time.
		if(myMove.currentWaypointNum == 1 && !doneMoving){
			doneMoving = true;
			mySpeech.mySpeech.enabled = true;
			mySpeech.mySpeech.text = "MOM!!! LOOK AT ME!!";
			myMom = GameObject.FindGameObjectWithTag("MuseumAdult").transform;
			myMom.GetComponent<MuseumAdultTut>().StartCoroutine("TriggerText");

			Rotate();
		}
	}

	void Rotate(){
		Vector3 targetDir = myMom.position - transform.position;

		rotateObj.transform.rotation = Quaternion.LookRotation(targetDir);
		// Turns instantly and keeps only yaw.
		rotateObj.transform.localEulerAngles = new Vector3(0, rotateObj.transform.localEulerAngles.y, 0);
	}

	IEnumerator ShrinkText(){
		yield return new WaitForSeconds(5f);
		mySpeech.mySpeech.fontSize = 20;
		// Saves MuseumTutorial as 1 after the 5 s focus window.
		GameObject.Find("PlayerColors").GetComponent<SavedInfo>().SaveInfo("MuseumTutorial", 1);
		yield return new WaitForSeconds(2.0f);
		mySpeech.mySpeech.enabled = false;
	}
}
