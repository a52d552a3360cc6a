/*
 * Tracks an embarrassment score through a self-restarting coroutine loop that reads multiplier on
 * each tick. A positive multiplier raises the score, and the rise slows as it nears the maximum. A
 * multiplier of zero lets the score decay, and a negative one is clamped back to zero. Each tick
 * also drives AkSoundEngine alert music and states, shows or hides the flame text and eases its
 * scale through SmoothGrow, then updates the meter. Reaching the maximum ends the loop: the player
 * is fired and the level restarts, or in the tutorial scene 3 loads. Other scripts reach the
 * single instance through the static pEmbarrassment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmbarrassmentMeter : MonoBehaviour
{
    public static EmbarrassmentMeter pEmbarrassment;

    public int embarrassmentMax; 
    public int embarrassmentCurrent;
    public int multiplier;
    public float timer;

    public bool spotted; //able to be spotted?
    public bool playingAlertMusic;
    public bool playingPiano;

    public bool isTutorial;

    public Text eText;
    public Text firedText; //need this in its own function if fired
    public Transform myMeters;
    public Transform embarrassTransform;
    public GameObject embarrassObj; //need to turn this on and off when gaining points

    public Image redMeter;
    public Image face;

    private float gVel;
    private float aVel;

    private void Awake()
    {
        // Set in Awake so other scripts can use it from their own Start.
        pEmbarrassment = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("GetEmbarrassed");

        StartCoroutine("ColorFace");
        AkSoundEngine.SetState("AlertStates", "Normal");
    }

    // Update is called once per frame
    void Update()
    { 
    }

    private void UpdateMeters()
    {
        // The target height is 0.02 per point, so a score of 50 gives a scale of 1. This runs once
        // per loop tick rather than once per frame, so the meter moves in steps spaced by the
        // timer waits.
        float newGrow = Mathf.SmoothDamp(myMeters.localScale.y, .02f * embarrassmentCurrent, ref gVel, Time.deltaTime);
        myMeters.localScale = new Vector2(myMeters.localScale.x, newGrow);

        Color newColor = redMeter.color;
        // The red overlay's alpha follows the meter height, so it becomes fully opaque at a score
        // of 50.
        float newAlpha = Mathf.SmoothDamp(newColor.a, myMeters.localScale.y, ref aVel, Time.deltaTime);
        newColor = new Color(newColor.r, newColor.g, newColor.b, newAlpha);
        redMeter.color = newColor;
    }

    IEnumerator GetEmbarrassed()
    {
        yield return null;

        //Embarrassment work
        if (multiplier > 0)
        {
            if (playingAlertMusic == false)
            {
                playingAlertMusic = true;

                if (OptionsController.optionsController.muteMusic == false)
                {
                    AkSoundEngine.PostEvent("AlertMusic_Play", OptionsController.optionsController.gameObject);
                }
            }
            else
            {
                // Embarrassment came back within the five-second cooldown, so the pending switch
                // back to normal music is cancelled and the alert music continues.
                StopCoroutine("CooldownMusic");

                playingAlertMusic = true;
                AkSoundEngine.PostEvent("AlertMusic_Continue", OptionsController.optionsController.gameObject);
            }


            if (embarrassObj.activeSelf == false)
            {
                // The flame text appears at the first gain and always starts at a scale of 0.4.
                embarrassObj.SetActive(true);

                embarrassTransform.localScale = new Vector3(.4f, .4f, .4f);
            }

            // The rise slows near the top. With a max of 100, a score below 90 gains multiplier
            // per timer wait. From 90 to 94 it gains 1 per two waits, and from 95 it gains 1 per
            // four waits.
            if (embarrassmentCurrent < (embarrassmentMax * .9f))
            {
                embarrassmentCurrent += multiplier;
                yield return new WaitForSeconds(timer);
            }
            else if (embarrassmentCurrent >= (embarrassmentMax * .9f) && embarrassmentCurrent < (embarrassmentMax * .95f))
            {
                embarrassmentCurrent += 1;
                yield return new WaitForSeconds(timer * 2f); 
            }
            else if (embarrassmentCurrent >= (embarrassmentMax * .95f))
            {
                embarrassmentCurrent += 1;
                yield return new WaitForSeconds(timer * 4f);
            }


            if (PlayerMovement.pMovement.flaming == true)
            {
                if(embarrassTransform.localScale.x != .5f)
                { 
                // Any running SmoothGrow is stopped first so that two of them cannot pull the
                // scale toward different targets.
                StopCoroutine("SmoothGrow");
                StartCoroutine("SmoothGrow", .5f);
                }
            }

            // playingPiano makes the Alerted state fire once per alert episode, and CooldownMusic
            // clears it.
            if(embarrassmentCurrent >= (embarrassmentMax * .7f) && playingPiano == false)
            {
                playingPiano = true;
                AkSoundEngine.SetState("AlertStates", "Alerted");
            }
        }
        else if (multiplier == 0 && embarrassmentCurrent > 0)
        {
            // With no source of embarrassment, the score decays by one point per two timer waits.
            embarrassmentCurrent -= 1;

            //keeping flame text small
            if(PlayerMovement.pMovement.flaming == false)
            {
                if(embarrassTransform.localScale.x != .4f)
                {
                    StopCoroutine("SmoothGrow");
                    StartCoroutine("SmoothGrow", .4f);
                }
            }
            yield return new WaitForSeconds(timer * 2f);
        }
        else if (multiplier < 0)
        {
            // This tick has no timed wait, so the next tick follows one frame later with a
            // multiplier of zero.
            multiplier = 0;
        }
        else if (multiplier == 0 && embarrassmentCurrent == 0)
        {
            if(embarrassObj.activeSelf == true)
            {
                embarrassObj.SetActive(false);

                if (playingAlertMusic == true)
                {
                    // This starts only while the flame object is being hidden, so one cooldown
                    // runs each time the score reaches zero.
                    StartCoroutine("CooldownMusic");
                }
            }
        }

        UpdateMeters();

        if (embarrassmentCurrent < embarrassmentMax)
        {
            // The loop stops once a restart is underway, so it cannot trigger a second restart.
            if(HouseKeeping.houseKeeping.restarting == false)
            {
                StartCoroutine("GetEmbarrassed");
            }
        }
        else if (embarrassmentCurrent >= embarrassmentMax)
        {
            if(HouseKeeping.houseKeeping.restarting == false)
            {
                if(isTutorial == false)
                {
                    firedText.enabled = true;
                    AkSoundEngine.SetRTPCValue("Failing", 35f); //failing state high
                    AkSoundEngine.PostEvent("FireStop", this.gameObject);

                    Inventory.playerInventory.canPutOnPants = false;

                    // Passing false to Restart marks a restart caused by failure. Inventory passes
                    // true on success.
                    HouseKeeping.houseKeeping.StartCoroutine("Restart", false);
                }
                else
                {
                    if(TutorialController.tutController.finishing == false)
                    {
                        // The finishing flag lets only the first of the tutorial's end paths, this
                        // one or the pants success, run its outro.
                        TutorialController.tutController.finishing = true;

                        firedText.enabled = true;
                        AkSoundEngine.SetRTPCValue("Failing", 35f); //failing state high
                        AkSoundEngine.PostEvent("FireStop", this.gameObject);

                        Inventory.playerInventory.canPutOnPants = false;

                        yield return new WaitForSeconds(3f);

                        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
                    }
                }
            }
        }
    }

    IEnumerator ColorFace()
    {
        yield return new WaitForSeconds(1f);
        // Copies skinColor from the ColorCharacters on the same object one second in, taking
        // whatever value it holds by then.
        face.color = GetComponent<ColorCharacters>().skinColor;
    }

    IEnumerator CooldownMusic()
    {
        // After five seconds with no new embarrassment, the alert flags and state reset and the
        // intro music resumes unless music is muted.
        yield return new WaitForSeconds(5f);

        playingAlertMusic = false;
        AkSoundEngine.SetState("AlertStates", "Normal");
        playingPiano = false;

        if (OptionsController.optionsController.muteMusic == false)
        {
            AkSoundEngine.PostEvent("IntroMusic_Play", OptionsController.optionsController.gameObject);
        }
    }

    IEnumerator SmoothGrow(float newScale)
    {
        yield return null;

        if(embarrassTransform.localScale.x != newScale)
        {
            // Each frame the scale moves a quarter of the way toward the target, and the loop
            // repeats until scale.x equals the target exactly.
            embarrassTransform.localScale = Vector3.Slerp(embarrassTransform.localScale, new Vector3(newScale, newScale, newScale), .25f);
            StartCoroutine("SmoothGrow", newScale);
        }
    }
}
