/*
 * Runs the player's pants-ripping scene. Start sets the sound states and starts the intro music.
 * Public steps then change the animation speed, burst the pants into coloured chunks and move to
 * alert music.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class PlayerAnimController : MonoBehaviour {
	public GameObject chunk;
	public Color pantsColor;

	public Animator anim;

	public Image title;

	public bool success;

	// Use this for initialization
	void Start () {
		if(success){
			// Only a successful run takes the colour stored in KeepPlayerColors; otherwise the
			// field's set colour is kept.
			pantsColor = KeepPlayerColors.winningPantsColor;
		}
		AkSoundEngine.SetState("AlertStates","Normal");
		AkSoundEngine.SetState("TotalStates","None");
		AkSoundEngine.SetState("IntroMusic","Walking");
		AkSoundEngine.SetSwitch("IntroMusic","Normal",OptionsController.optionsController.gameObject);
		AkSoundEngine.PostEvent("IntroMusic_Play",OptionsController.optionsController.gameObject);
	}

	public void Bend(){
		anim.speed = 1;
		anim.SetBool("DoneWalking", true);
	}

	public void SpawnChunks(){
		// The inclusive bound makes 16 chunks, each scaled at random between 0.1 and 0.4 on each
		// axis.
		for(int i = 0; i <= 15; i ++){
			GameObject newChunk = Instantiate(chunk, transform.position, Quaternion.identity);
			newChunk.GetComponent<MeshRenderer>().material.color = pantsColor;
			newChunk.transform.localScale = new Vector3(Random.Range(0.1f,0.4f),Random.Range(0.1f,0.4f),Random.Range(0.1f,0.4f)); 
		}
	}

	public IEnumerator SlowDown(){
		
		// About twenty steps of 0.05, with very short waits between them. The assignment after the
		// loop sets the speed to exactly 0.
		for(float i = 1f; i > 0f; i -= 0.05f){
			anim.speed = i;
			yield return new WaitForSeconds(0.002f);
	      }
		anim.speed = 0;
	}

	public IEnumerator SpeedUp(){
		
		for(float i = 0f; i < 1f; i += 0.05f){
			anim.speed = i;
			yield return new WaitForSeconds(0.002f);
		}
		anim.speed = 1;
	}

	public void RipSound(){
		AkSoundEngine.PostEvent("RipPants", gameObject);
		AkSoundEngine.PostEvent("StopAmbient", null);
		AkSoundEngine.PostEvent("StopMusic", OptionsController.optionsController.gameObject);

	}
	public void ExplodeSound(){
		AkSoundEngine.PostEvent("ExplodePants", gameObject);
		StartCoroutine("PlayMusic");
	}

	/// <summary>
	/// Runs one second after the explosion sound is posted.
	/// </summary>
	IEnumerator PlayMusic(){
		yield return new WaitForSeconds(1);
		AkSoundEngine.PostEvent("AlertMusic_Play",OptionsController.optionsController.gameObject);

	}
}
