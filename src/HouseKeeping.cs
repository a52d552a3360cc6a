/*
 * Game-flow manager, reached through the static houseKeeping set in Awake. Each frame it advances
 * a minutes:seconds run timer until a restart begins, and while waiting for respawn it turns a
 * Jump press into a scene change. Restart slows time and waits in real time. It then either shows
 * the results screen (pants count with medal bonuses, time, records saved through SavedInfo, and a
 * slot-by-slot reveal that pauses on each first-time unlock) or prompts the player to respawn.
 * TransitionScene plays the fade animation before loading a scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HouseKeeping : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts reach this component without a lookup.
    /// </summary>
    public static HouseKeeping houseKeeping;
    public Sprite[] pantsSprites;
    public Color[] skinColors;
    public Color[] hairColors;
    public Color[] clothingColors;
    public Color[] pantsColors;
    public Color pSkinColor;
    public Color pHairColor;
    public Color mikeSkin;
    public Color mikeHairColor;

    public GameObject newPantsImage;
    public GameObject pantsScoreImage;
    public Image[] scorePantsImages;
    public Image newPants_PantsImage;

    public GameObject[] hairStyles;
    public GameObject mikeHair;

    public Transform respawnPoint;
    public Transform player;

    public float respawnTime;
    public float gameTimer;
    public bool canRespawn;
    public bool restarting;
    public bool firstCam;
    public bool waitingForRespawn;

    public bool succeeded;
    public bool earnedSilver;
    public bool earnedGold;
    public bool paused;

    public Text scoreText_Pants;
    public Text scoreText_Minutes;
    public Text pantsText;
    public Text spaceText;
    public Text callToActionText;
    public Text newPantsText;
    public Text newRecord;

    /// <summary>
    /// Names unlocked for the first time this run. CheckIfNewPants fills it, and RevealPantsImages
    /// matches it against sprite names.
    /// </summary>
    public List<string> newPants;

    /// <summary>
    /// The timer is kept as three floats, and miliseconds counts hundredths of a second.
    /// </summary>
    private float minutes;
    private float seconds;
    private float miliseconds;
    public int pantsCollectedCount;

    public Animator sceneTransitionAnim;

    private void Awake()
    {
        houseKeeping = this;
    }

    // Use this for initialization
    void Start()
    {
        AkSoundEngine.SetState("AlertStates", "Normal");
        AkSoundEngine.SetState("IntroStates", "Normal");
        AkSoundEngine.PostEvent("IntroMusic_Play", OptionsController.optionsController.gameObject);
        newPants = new List<string>();
        if (callToActionText != null)
        {
            StartCoroutine("CallToAction");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!restarting)
        {
            // Once 100 hundredths accumulate, one second is added and 100 removed, keeping the
            // remainder. At 1:59 the next carry gives 2:00, with seconds reset to 0.
            if (miliseconds >= 100)
            {
                if (seconds >= 59)
                {
                    minutes++;
                    seconds = 0;
                }
                else if (seconds <= 59)
                {
                    seconds++;
                }
                miliseconds -= 100;
            }
            // This uses scaled time, so the clock slows with Time.timeScale and stops while
            // restarting.
            miliseconds += Time.deltaTime * 100;
        }

        if (waitingForRespawn)
        {
            if (Input.GetAxisRaw("Jump") == 1)
            {
                // Restores normal speed, since Restart left time running at a quarter.
                Time.timeScale = 1;
                // Cleared so a held Jump starts one transition.
                waitingForRespawn = false;
                if (!succeeded)
                {
                    // Loads build index 1 after a failed run and build index 4 after a success.
                    StartCoroutine("TransitionScene", 1);
                }
                else
                {
                    StartCoroutine("TransitionScene", 4);
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame at a time until a Player-tagged object exists, then moves it to the current
    /// respawn point.
    /// </summary>
    IEnumerator FindPlayer()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
            player.position = respawnPoint.position;
        }
        else
        {
            yield return null;
            StartCoroutine(FindPlayer());
        }
    }

    /// <summary>
    /// Does nothing unless canRespawn is set. The restarting flag makes repeat calls during one
    /// restart do nothing, and it also freezes the timer in Update.
    /// </summary>
    IEnumerator Restart(bool success)
    {
        if (canRespawn)
        {
            if (!restarting)
            {
                succeeded = success;
                restarting = true;
                Time.timeScale = .25f;
                // A real-time wait, so the slowed timeScale does not stretch it: a respawnTime of
                // 2 waits two real seconds.
                yield return new WaitForSecondsRealtime(respawnTime);

                if (scoreText_Pants != null && success)
                {
                    pantsText.enabled = false;
                    pantsCollectedCount = Inventory.playerInventory.myPants.Count;
                    // Each medal adds one bonus pair to the count. For example, 14 real pants
                    // gives 14 + 1 + 1 = 16, and the two extra slots show the medal sprites. Gold
                    // counts the real pants, so silver's bonus does not earn it.
                    if (pantsCollectedCount >= 7)
                    {
                        pantsCollectedCount += 1;
                        earnedSilver = true;
                    }

                    if (Inventory.playerInventory.myPants.Count >= 14)
                    {
                        pantsCollectedCount += 1;
                        earnedGold = true;
                    }
                    pantsScoreImage.SetActive(true);
                    scoreText_Pants.text = pantsCollectedCount.ToString();
                    scoreText_Minutes.text = string.Format("{0}:{1:00}", minutes, seconds);
                    CheckIfNewPants(Inventory.playerInventory.myPantsNames);
                    StartCoroutine("RevealPantsImages");

                    // Records compare total seconds, minutes * 60 + seconds, so 3:05 is 185. An
                    // equal pants count saves only a faster time, while a higher count replaces
                    // both the count and the time.
                    if (pantsCollectedCount == SavedInfo.localMostPants)
                    {
                        if ((minutes * 60) + seconds < SavedInfo.localBestTime)
                        {
                            SavedInfo.localBestTime = (minutes * 60) + seconds;
                            SavedInfo.Save();
                            print("BEST SCORE!!!");
                            newRecord.enabled = true;
                        }
                    }
                    else if (pantsCollectedCount > SavedInfo.localMostPants)
                    {
                        SavedInfo.localMostPants = pantsCollectedCount;
                        SavedInfo.localBestTime = (minutes * 60) + seconds;
                        SavedInfo.Save();
                        newRecord.enabled = true;
                    }
                }
                else if (scoreText_Pants != null && !success)
                {
                    // A failed run only shows the prompt, and Update then waits for Jump.
                    spaceText.enabled = true;
                    waitingForRespawn = true;
                }
                else if (scoreText_Pants == null)
                {
                    // Without a results UI, build index 1 loads straight away.
                    StartCoroutine("TransitionScene", 1);
                }
            }
        }
    }

    IEnumerator RevealPantsImages()
    {
        // Set first so Jump can leave the results screen at any point during the reveal.
        waitingForRespawn = true;
        for (int i = 0; i < pantsCollectedCount; i++)
        {
            yield return new WaitForSecondsRealtime(.25f);
            // Slots past the real pants hold the bonus entries: slot Count takes pantsSprites[10]
            // and slot Count + 1 takes pantsSprites[11]. With 8 real pants only silver is earned,
            // so the count is 9 and only slot 8 gets entry 10. With 14 real pants, slots 14 and 15
            // get entries 10 and 11.
            if (i - Inventory.playerInventory.myPants.Count == 0)
            {
                scorePantsImages[i].sprite = pantsSprites[10];
                if (newPants.Contains(pantsSprites[10].name))
                {
                    StartCoroutine("ShowNewPants", pantsSprites[10]);
                }
            }
            else if (i - Inventory.playerInventory.myPants.Count == 1)
            {
                scorePantsImages[i].sprite = pantsSprites[11];
                if (newPants.Contains(pantsSprites[11].name))
                {
                    StartCoroutine("ShowNewPants", pantsSprites[11]);
                }
            }
            else
            {
                // Real pants are matched to a sprite by name, so a pair with no matching sprite
                // leaves its slot unchanged.
                foreach (Sprite pant in pantsSprites)
                {
                    if (Inventory.playerInventory.myPants[i].name == pant.name)
                    {
                        scorePantsImages[i].sprite = pant;
                        if (newPants.Contains(pant.name))
                        {
                            StartCoroutine("ShowNewPants", pant);
                        }
                    }
                }
            }

            // Holds the next slot while ShowNewPants is displaying an unlock, so unlocks are shown
            // one at a time.
            while (paused)
            {
                yield return null;
            }

        }
    }

    /// <summary>
    /// For each pair, the unlock flag is set and the name queued only the first time it appears, so
    /// pants already saved never show as new. The medals use the earned flags instead of names, and
    /// every change is saved once at the end.
    /// </summary>
    void CheckIfNewPants(List<string> pantsNames)
    {
        if (!SavedInfo.localPants_Alley && pantsNames.Contains("Pants_Alley"))
        {
            SavedInfo.localPants_Alley = true;
            newPants.Add("Pants_Alley");
        }
        if (!SavedInfo.localPants_Art && pantsNames.Contains("Pants_Art"))
        {
            SavedInfo.localPants_Art = true;
            newPants.Add("Pants_Art");
        }
        if (!SavedInfo.localPants_BCoff && pantsNames.Contains("Pants_BigCoff"))
        {
            SavedInfo.localPants_BCoff = true;
            newPants.Add("Pants_BigCoff");
        }
        if (!SavedInfo.localPants_Vintage && pantsNames.Contains("Pants_Vintage"))
        {
            SavedInfo.localPants_Vintage = true;
            newPants.Add("Pants_Vintage");
        }
        if (!SavedInfo.localPants_Museum && pantsNames.Contains("Pants_Museum"))
        {
            SavedInfo.localPants_Museum = true;
            newPants.Add("Pants_Museum");
        }
        if (!SavedInfo.localPants_Gas && pantsNames.Contains("Pants_Gas"))
        {
            SavedInfo.localPants_Gas = true;
            newPants.Add("Pants_Gas");
        }
        if (!SavedInfo.localPants_Motel && pantsNames.Contains("Pants_Motel"))
        {
            SavedInfo.localPants_Motel = true;
            newPants.Add("Pants_Motel");
        }
        if (!SavedInfo.localPants_Clothing && pantsNames.Contains("Pants_ClothingStore"))
        {
            SavedInfo.localPants_Clothing = true;
            newPants.Add("Pants_ClothingStore");
        }
        if (!SavedInfo.localPants_SCoff && pantsNames.Contains("Pants_SmallCoff"))
        {
            SavedInfo.localPants_SCoff = true;
            newPants.Add("Pants_SmallCoff");
        }
        if (!SavedInfo.localPants_Park && pantsNames.Contains("Pants_Vintage_Nice(Clone)"))
        {
            SavedInfo.localPants_Park = true;
            newPants.Add("Pants_Vintage_Nice(Clone)");
        }
        if (!SavedInfo.localPants_Sewer && pantsNames.Contains("Pants_Sewer(Clone)"))
        {
            SavedInfo.localPants_Sewer = true;
            newPants.Add("Pants_Sewer(Clone)");
        }
        if (!SavedInfo.localPants_Ghost && pantsNames.Contains("Pants_Ghost"))
        {
            SavedInfo.localPants_Ghost = true;
            newPants.Add("Pants_Ghost");
        }
        if (!SavedInfo.localPants_Robo && pantsNames.Contains("Pants_Robo(Clone)"))
        {
            SavedInfo.localPants_Robo = true;
            newPants.Add("Pants_Robo(Clone)");
        }
        if (!SavedInfo.localPants_Silver && earnedSilver)
        {
            SavedInfo.localPants_Silver = true;
            newPants.Add("Pants_Silver");
        }
        if (!SavedInfo.localPants_Gold && earnedGold)
        {
            SavedInfo.localPants_Gold = true;
            newPants.Add("Pants_Gold");
        }
        SavedInfo.Save();
    }

    /// <summary>
    /// Shows the prompt after one second and hides it five seconds later.
    /// </summary>
    IEnumerator CallToAction()
    {
        yield return new WaitForSeconds(1f);
        if (callToActionText != null)
        {
            callToActionText.enabled = true;
        }
        yield return new WaitForSeconds(5f);
        callToActionText.enabled = false;
    }

    IEnumerator ShowNewPants(Sprite newSprite)
    {
        // Pauses the reveal for the whole two-second display: half a second of lead-in, then 1.5
        // seconds on screen. Both waits use real time, so slow motion does not stretch them.
        paused = true;
        yield return new WaitForSecondsRealtime(.5f);
        newPantsText.enabled = true;
        newPantsImage.SetActive(true);
        newPants_PantsImage.sprite = newSprite;
        yield return new WaitForSecondsRealtime(1.5f);
        newPantsText.enabled = false;
        newPantsImage.SetActive(false);
        paused = false;

    }

    IEnumerator TransitionScene(int scene)
    {
        // The animation gets half a second of scaled time before the scene loads, which at the
        // quarter speed Restart leaves is two real seconds.
        sceneTransitionAnim.SetBool("Transitioning", true);
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadScene(scene);
    }

}
