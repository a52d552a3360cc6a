/*
 * Colours a pants chunk with the intro screen's pants colour and freezes it once it lands.
 */
using UnityEngine;
using System.Collections;

public class PantsChunkController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().material.color = IntroScreenController.introScreenController.myPantsCol;
	}
	
	IEnumerator WaitToWhatever(){
		//wait for secs
		yield return new WaitForSeconds(2.0f);
		// Two seconds after it touches Ground, the chunk loses its physics and this script, and
		// stays where it fell.
		Destroy(GetComponent<Rigidbody>());
		Destroy(GetComponent<BoxCollider>());
		Destroy(this);
	}


	void OnCollisionEnter(Collision coll){
		if(coll.gameObject.tag == "Ground"){
			StartCoroutine("WaitToWhatever");
		}
	}
}
