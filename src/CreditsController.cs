using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the credits panel in place of the title's main menu for creditsTime seconds.
/// </summary>
public class CreditsController : MonoBehaviour
{
    public static CreditsController creditsController;

    public GameObject creditsPanel;
    public float creditsTime;

    private void Awake()
    {
        creditsController = this;
    }

    public void StartCredits()
    {
        StartCoroutine("ShowCredits");
    }

    IEnumerator ShowCredits()
    {
        GameObject mainMenu = MenuController_StartScreen.menuController.mainMenu;
        mainMenu.SetActive(false);
        creditsPanel.SetActive(true);
        yield return new WaitForSeconds(creditsTime);
        creditsPanel.SetActive(false);
        mainMenu.SetActive(true);
    }
}
