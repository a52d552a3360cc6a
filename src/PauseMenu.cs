using UnityEngine;

/// <summary>
/// Escape pauses or resumes the level. The panel's menu (Resume, Restart, BackToTitle) is run by
/// its MenuController_StartScreen, whose Resume calls HandlePause.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public static PauseMenu pauseMenu;

    public bool paused;
    public GameObject pausePanel;

    private void Awake()
    {
        pauseMenu = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandlePause();
        }
    }

    public void HandlePause()
    {
        paused = !paused;
        Time.timeScale = paused ? 0 : 1;
        pausePanel.SetActive(paused);
        AkSoundEngine.PostEvent(paused ? "PauseSound" : "ResumeSound", gameObject);
    }
}
