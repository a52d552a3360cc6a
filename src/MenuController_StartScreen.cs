/*
 * Acts on menu choices for the start and pause screens. MenuSelection sends each choice here by
 * SendMessage as the chosen item's GameObject name. TakeInSelection matches that name against
 * fixed strings, so an item whose name matches none does nothing. Scene changes go through
 * TransitionScene, which starts the transition animation and loads the scene half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController_StartScreen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the latest instance through this static field.
    /// </summary>
    public static MenuController_StartScreen menuController;

    public GameObject optionsMenu;
    public GameObject mainMenu;

    public Text musicVolume;
    public Text soundVolume;
    public Text antiAliasingText;
    public Text ambientOcclusionText;
    public Text motionBlurText;
    public Text colorGradingText;
    public Text fullscreenText;

    public Animator sceneTransitionAnim;


    public bool pressB;
    public bool canResume;


    void Awake()
    {
        menuController = this;
    }

    void Start()
    {

    }

    void Update()
    {
        // The controller back button closes options or, where canResume is set, resumes from the
        // main menu. pressB makes a held button act once, and the axis must return to zero before
        // it can act again.
        if (Input.GetAxisRaw("Fire2_Controller") != 0 && !pressB)
        {
            pressB = true;
            if (optionsMenu.activeSelf)
            {
                TakeInSelection("Back");
                AkSoundEngine.PostEvent("RipPants", gameObject);
            }
            else if (mainMenu.activeSelf && canResume)
            {
                TakeInSelection("Resume");
                AkSoundEngine.PostEvent("RipPants", gameObject);
            }
        }
        else if (Input.GetAxisRaw("Fire2_Controller") == 0 && pressB)
        {
            pressB = false;
        }
    }

    void TakeInSelection(string input)
    {
        if (input == "PlayGame")
        {
            StartCoroutine("TransitionScene", 1);
        } else if (input == "Options")
        {
            mainMenu.SetActive(false);
            // Called while both menus are hidden, before the options menu turns on.
            OptionsController.optionsController.UpdateOptions();
            optionsMenu.SetActive(true);
            // Send us to the options choice.
        } else if (input == "Back")
        {
            mainMenu.SetActive(true);
            optionsMenu.SetActive(false);
            // Send us back to main. This option should only appear in
            // submenus
        } else if (input == "BackToTitle")
        {
            // Comes from the pause menu
            Time.timeScale = 1;
            // Restart runs these same audio steps before loading build index 1, while this branch
            // loads index 0.
            AkSoundEngine.PostEvent("ResumeSound", gameObject);
            AkSoundEngine.SetState("TotalStates", "None");
            AkSoundEngine.SetSwitch("IntroMusic", "Normal", OptionsController.optionsController.gameObject);
            AkSoundEngine.PostEvent("StopMusic", OptionsController.optionsController.gameObject);
            AkSoundEngine.PostEvent("StartMusic", OptionsController.optionsController.gameObject);
            StartCoroutine("TransitionScene", 0);
        } else if (input == "Resume")
        {
            // Resume hands control to the pause menu rather than switching menus here.
            PauseMenu.pauseMenu.HandlePause();
        } else if (input == "Restart")
        {
            // The time scale goes back to 1 first because TransitionScene waits with
            // WaitForSeconds, which counts scaled time and would not finish at a time scale of
            // zero.
            Time.timeScale = 1;
            AkSoundEngine.PostEvent("ResumeSound", gameObject);
            AkSoundEngine.SetState("TotalStates", "None");
            AkSoundEngine.SetSwitch("IntroMusic", "Normal", OptionsController.optionsController.gameObject);
            AkSoundEngine.PostEvent("StopMusic", OptionsController.optionsController.gameObject);
            AkSoundEngine.PostEvent("StartMusic", OptionsController.optionsController.gameObject);
            StartCoroutine("TransitionScene", 1);
        } else if (input == "MuteMusic")
        {
            OptionsController.optionsController.MuteMusic();
        } else if (input == "MuteSound")
        {
            OptionsController.optionsController.MuteSound();
        } else if (input == "QuitGame")
        {
            Application.Quit();
        } else if (input == "ResetData")
        {
            // ResetData, the option toggles and Credits each call straight into another singleton,
            // and this script keeps no state for them.
            SavedInfo.saveInfo.ResetSaveData();
        }
        else if (input == "AntiAliasing")
        {
            OptionsController.optionsController.AntiAliasing();
        }
        else if (input == "AmbientOcclusion")
        {
            OptionsController.optionsController.AmbientOcclusion();
        }
        else if (input == "MotionBlur")
        {
            OptionsController.optionsController.MotionBlur();
        }
        else if (input == "ColorGrading")
        {
            OptionsController.optionsController.ColorGrading();
        }
        else if (input == "Fullscreen")
        {
            OptionsController.optionsController.Fullscreen();
        } else if (input == "Credits")
        {
            CreditsController.creditsController.StartCredits();
        }
    }

    /// <summary>
    /// Only the animator bool is set here, so the scene loads after 0.5 s whether or not the
    /// animation has finished.
    /// </summary>
    IEnumerator TransitionScene(int scene)
    {
        sceneTransitionAnim.SetBool("Transitioning", true);
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadScene(scene);
    }
}
