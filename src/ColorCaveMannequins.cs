using UnityEngine;
using System.Collections;

public class ColorCaveMannequins : MonoBehaviour {

	public Color skinColor;
	public MeshRenderer[] mySkin;
	public MeshRenderer myHair;

	// Use this for initialization
	void Start () {
		//Needs to be after the animation, other color setting has happended so that values are in the right places
		StartCoroutine("ColorCaveMan");
	}

	IEnumerator ColorCaveMan(){
		// Waits so the player's colours are already set before they are copied onto the mannequin.
		yield return new WaitForSeconds(0.3f);

		skinColor = KeepPlayerColors.skinColor;
		foreach(MeshRenderer skinMR in mySkin){
			skinMR.material.color = skinColor;
		}

		myHair.material.color = KeepPlayerColors.hairColor;
	}
}
