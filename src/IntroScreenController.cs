using UnityEngine;
using System.Collections;

/// <summary>
/// Intro screen that colors the player's pants, then loads the next scene when Jump is pressed.
/// </summary>
public class IntroScreenController : MonoBehaviour {

	public static IntroScreenController introScreenController;
	public ColorCharacters colChars;

	public Color[] pantsColors;
	public Color myPantsCol;
	public Color ghostColor;

	public Material ghostMaterial;
	public MeshRenderer[] myPants;
	
	// Checks to see if the player succeeded or failed last time.
	public bool success;
    public Animator sceneTransitionAnim;

    void Awake()
    {
        introScreenController = this;
    }

    void Start()
    {

        // Puts back normal time in case the scene was reached with the game paused.
        Time.timeScale = 1;
        AkSoundEngine.SetRTPCValue("Failing", 100);
        // If we won set our pants color to our previous color
        if (success)
        {
            myPantsCol = KeepPlayerColors.winningPantsColor;
			// Matches the ghost color by its formatted string, so it only hits values that print
			// exactly like this.
			if (myPantsCol.ToString() == "RGBA(0.640, 0.640, 0.640, 0.284)") {
				foreach (MeshRenderer pantsPart in myPants) {
					pantsPart.material = ghostMaterial;
				}
			}
        } else{
            // Otherwise pick random one from the list
            myPantsCol = pantsColors[Random.Range(0, pantsColors.Length)];
        }
        // Set it and go!
        foreach (MeshRenderer pantsPart in myPants)
        {
            pantsPart.material.color = myPantsCol;
        }
    }

    void Update()
    {
        // Jump starts the cutscene once: the script then stops updating, so a held Jump starts
        // one transition.
        if (Input.GetAxisRaw("Jump") == 1)
        {
            PlayCutscene();
            enabled = false;
        }
    }

    public void PlayCutscene ()
	{
        KeepPlayerColors.skinColor = colChars.skinColor;
        KeepPlayerColors.hairColor = colChars.hairColor;
        KeepPlayerColors.hairStyle = colChars.hairStyle;

        // Scene 2 when SavedInfo.localGameTutorial is set, otherwise scene 3.
        if (SavedInfo.localGameTutorial)
        {
            StartCoroutine("TransitionScene", 2);
        }
        else
        {
            StartCoroutine("TransitionScene", 3);
        }
    }

    IEnumerator TransitionScene(int scene)
    {
        sceneTransitionAnim.SetBool("Transitioning", true);
        // Gives the transition animation half a second before the scene loads.
        yield return new WaitForSeconds(.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }
}
