using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ends the tutorial: marks it done in the save data and loads the town (scene 3).
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController tutController;

    public bool finishing;

    private void Awake()
    {
        tutController = this;
    }

    public void TutorialOutro()
    {
        finishing = true;
        SavedInfo.localGameTutorial = false;
        SavedInfo.Save();
        SceneManager.LoadScene(3);
    }
}
