/*
 * Sets the attached UI Text to one of two fixed lines. Both calls need Start to have cached it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RippedAnimTextController : MonoBehaviour {
	
	private Text myText;

	// Use this for initialization
	void Start () {
		myText = GetComponent<Text>();
	}

	public void InNeed(){
		myText.text = "We really need some help here";
	}

	public void Counting(){
		myText.text = "I'm counting on you";
	}
}
