/*
 * Tutorial mother NPC: Start tags this object "MuseumAdult" so MuseumChildTut can find it, and
 * Update then turns rotateObj toward the "MuseumBoy" object while started is true. The child
 * starts TriggerText, which stops the turning after half a second and shows the line. On a first
 * tutorial run (MuseumTutorial preference 0) the text starts at size 35 and ShrinkText reduces it,
 * then hides it.
 */
using UnityEngine;
using System.Collections;

public class MuseumAdultTut : MonoBehaviour {

	public bool started;
	public Transform bodyPartsObj, rotateObj, myBoy;
	NPCMovement myMove;
	NPCSpeech mySpeech;

	// Use this for initialization
	void Start () {
		tag = "MuseumAdult";

		myMove = GetComponent<NPCMovement>();
		mySpeech = GetComponent<NPCSpeech>();
		if(PlayerPrefs.GetInt("MuseumTutorial") == 0){
			mySpeech.mySpeech.fontSize = 35;
		}
		mySpeech.notSpeaking = true;

		myBoy = GameObject.FindGameObjectWithTag("MuseumBoy").transform;

		if(transform.FindChild("BodyObj")){
			bodyPartsObj = transform.FindChild("BodyObj");
			rotateObj = bodyPartsObj.transform.FindChild("RotateObj");
		}

		started = true;
	}

	// Update is called once per frame
	void Update () {
		if(started){
			Rotate();
		}
	}

	IEnumerator TriggerText(){
		yield return new WaitForSeconds(0.5f);
		started = false;
		mySpeech.mySpeech.gameObject.SetActive(true);

		mySpeech.mySpeech.enabled = true;
		mySpeech.mySpeech.text = "You're part of the exhibit!";

		if(PlayerPrefs.GetInt("MuseumTutorial") == 0){
			StartCoroutine("ShrinkText");
		}
	}

	void Rotate(){
		Vector3 targetDir = myBoy.position - transform.position;
		Quaternion targetRotation = Quaternion.LookRotation(targetDir);

		// Eases toward the target by deltaTime * 10 each frame instead of snapping.
		rotateObj.transform.rotation = Quaternion.Slerp(rotateObj.transform.rotation, targetRotation, Time.deltaTime * 10);
		// Keeps only yaw so the body does not tilt toward the boy's height.
		rotateObj.transform.localEulerAngles = new Vector3(0, rotateObj.transform.localEulerAngles.y, 0);
	}

	IEnumerator ShrinkText(){
		yield return new WaitForSeconds(1.5f);
		mySpeech.mySpeech.fontSize = 20;
		yield return new WaitForSeconds(2.0f);
		mySpeech.mySpeech.enabled = false;
	}
}
