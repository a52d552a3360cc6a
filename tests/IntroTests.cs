/*
 * Drives the intro screen, the pants-ripping cutscene and the museum tutorial through the Play
 * helper. Play.Scene loads a scene by number and Play.Frames steps frames, optionally with an
 * input axis held at a value; the asserts then read the game's static singletons and
 * AkSoundEngine's record of posted events. As the asserts use them, scenes 1 and 4 show the intro
 * screen, 2 is the museum tutorial and 3 the town. Static fields such as KeepPlayerColors and
 * SavedInfo outlive a scene load, so a test sets the ones it depends on before loading.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class IntroTests
{
    /// <summary>
    /// Looks up the object named after the speaker plus "_Speech", so Speech("MuseumBoy") reads the
    /// Text on "MuseumBoy_Speech"; the lookup is repeated on each call, so it follows a reload.
    /// </summary>
    static Text Speech(string name) => GameObject.Find(name + "_Speech").GetComponent<Text>();

    /// <summary>
    /// Goes through the controller's static instance on every call, so after a scene load it gives
    /// the renderers of the newly loaded intro screen.
    /// </summary>
    static MeshRenderer[] Pants() => IntroScreenController.introScreenController.myPants;

    [Fact]
    public void IntroScreen_JumpCarriesColorsThenTutorialFirstTownOnceDone()
    {
        // Collects the pants colour from both passes; the two seeds must lead to different picks,
        // which the last assert checks.
        var picked = new System.Collections.Generic.HashSet<Color>();
        foreach (bool tutorialDone in new[] { false, true })
        {
            // Cleared first, so the asserts after the jump can only pass if the intro screen wrote
            // the chosen look into these statics.
            KeepPlayerColors.skinColor = KeepPlayerColors.hairColor = Color.clear;
            KeepPlayerColors.hairStyle = -1;
            Play.Scene(1);
            // Seeded after the scene load but before its first frame, because the colour is picked
            // during that frame, as the asserts just below show.
            Random.InitState(tutorialDone ? 2 : 1);
            Play.Frames(1);
            IntroScreenController isc = IntroScreenController.introScreenController;
            picked.Add(isc.myPantsCol);
            Assert.Contains(isc.myPantsCol, isc.pantsColors);
            Assert.All(Pants(), p => Assert.Equal(isc.myPantsCol, p.material.color));
            // Set once the intro screen is up: true means the tutorial is still to play and the
            // jump leads to scene 2, while false leads to scene 3, as asserted at the end of the
            // pass.
            SavedInfo.localGameTutorial = !tutorialDone;

            // Jump is held for three frames, then thirty idle frames let the scene change
            // complete.
            Play.Frames(3, "Jump", 1f);
            Play.Frames(30);

            // The look shown on the intro screen is copied into KeepPlayerColors; the NotEqual
            // proves the skin colour was written rather than left at the cleared value.
            Assert.Equal(isc.colChars.skinColor, KeepPlayerColors.skinColor);
            Assert.Equal(isc.colChars.hairColor, KeepPlayerColors.hairColor);
            Assert.Equal(isc.colChars.hairStyle, KeepPlayerColors.hairStyle);
            Assert.NotEqual(Color.clear, KeepPlayerColors.skinColor);
            Assert.Equal(tutorialDone ? 3 : 2, SceneManager.loadedScene);
        }
        Assert.Equal(2, picked.Count);
    }

    [Fact]
    public void IntroScreen_AfterWinWearsWinningColorGhostGetsGhostMaterial()
    {
        // Statics are set as a finished run would leave them: the winning colour must show on
        // scene 4's pants with a material other than Ghost, and the skin colour must come back
        // through colChars.
        KeepPlayerColors.skinColor = Color.cyan;
        KeepPlayerColors.hairStyle = 0;
        KeepPlayerColors.winningPantsColor = Color.red;
        Play.Scene(4);
        Play.Frames(1);
        Assert.All(Pants(), p => Assert.Equal(Color.red, p.material.color));
        Assert.All(Pants(), p => Assert.NotEqual("Ghost", p.material.name));
        Assert.Equal(Color.cyan, IntroScreenController.introScreenController.colChars.skinColor);

        // A win in the town wearing Pants_Ghost.
        Play.Scene(3);
        // Placed by hand, walked down for 25 frames and left for 500; the Jump afterwards must
        // lead back to scene 4.
        PlayerMovement.pMovement.transform.position = new Vector3(-22, 0.5f, -3);
        Play.Frames(25, "Vertical", -1f);
        Play.Frames(500);
        Play.Frames(10, "Jump", 1f);
        Play.Frames(30);
        Assert.Equal(4, SceneManager.loadedScene);
        // After this win the pants take the Ghost material and the exact colour below, alpha
        // 0.284, in place of a winning colour.
        Assert.All(Pants(), p => Assert.Equal("Ghost", p.material.name));
        Assert.All(Pants(), p => Assert.Equal(new Color(0.64f, 0.64f, 0.64f, 0.284f), p.material.color));
    }

    [Fact]
    public void IntroCutscene_RipsPantsIntoSettledChunksThenTexts()
    {
        Play.Scene(1);
        Play.Frames(1);
        Color col = IntroScreenController.introScreenController.myPantsCol;
        Animator anim = GameObject.Find("IntroPlayer").GetComponent<Animator>();
        Text ripped = GameObject.Find("RippedText").GetComponent<Text>();

        // The walk is over within 40 frames, but the rip sound only comes in the next 30, so the
        // rip follows the end of the walk.
        Play.Frames(40);
        Assert.True(anim.GetBool("DoneWalking"));
        Assert.DoesNotContain("RipPants", AkSoundEngine.posted);
        Play.Frames(30);
        Assert.Contains("RipPants", AkSoundEngine.posted);

        // Tracks the lowest animator speed over 90 single frames: it must drop below 0.5 at some
        // point and be back at exactly 1 by the end.
        float slowest = 1;
        for (int i = 0; i < 90; i++)
        {
            Play.Frames(1);
            slowest = System.Math.Min(slowest, anim.speed);
        }
        Assert.True(slowest < 0.5f);
        Assert.Equal(1f, anim.speed);

        // After 90 more frames exactly 16 chunk clones exist, each in the pants colour with no
        // Rigidbody or PantsChunkController left on it.
        Play.Frames(90);
        MeshRenderer[] chunks = Object.FindObjectsOfType<MeshRenderer>().Where(m => m.name == "PantsChunk(Clone)").ToArray();
        Assert.Equal(16, chunks.Length);
        Assert.All(chunks, c => Assert.Equal(col, c.material.color));
        Assert.All(chunks, c => Assert.Null(c.GetComponent<Rigidbody>()));
        Assert.All(chunks, c => Assert.Null(c.GetComponent<PantsChunkController>()));
        // IndexOf gives the first post of each event, so this checks that the explosion sound came
        // before the alert music.
        int explode = AkSoundEngine.posted.IndexOf("ExplodePants");
        Assert.True(explode >= 0 && AkSoundEngine.posted.IndexOf("AlertMusic_Play") > explode);
        Assert.Equal("We really need some help here", ripped.text);

        Play.Frames(60);
        Assert.Equal("I'm counting on you", ripped.text);
    }

    [Fact]
    public void MuseumTutorial_ChildCallsMomAnswersCameraFocusesFlagSaved()
    {
        Play.Scene(2);
        Camera cam = Camera.main;
        // 150 frames in, the boy calls out in a 35-point font and the camera is zoomed to a field
        // of view of 30 at about x 10, z 7.
        Play.Frames(150);
        Assert.Equal("MOM!!! LOOK AT ME!!", Speech("MuseumBoy").text);
        Assert.True(Speech("MuseumBoy").enabled);
        Assert.Equal(35, Speech("MuseumBoy").fontSize);
        Assert.Equal(30, cam.fieldOfView);
        Assert.Equal(10f, cam.transform.position.x, 2);
        Assert.Equal(7f, cam.transform.position.z, 2);

        Play.Frames(40);
        Text mom = Speech("MuseumMom");
        Assert.Equal("You're part of the exhibit!", mom.text);
        Assert.True(mom.enabled);
        Transform momBody = GameObject.Find("MuseumMom").transform.Find("BodyObj").Find("RotateObj");
        // Height is dropped from the direction to the boy so only the horizontal facing counts; a
        // dot above 0.95 means the mom's body is turned within about 18 degrees (acos 0.95) of
        // him.
        Vector3 toBoy = GameObject.Find("MuseumBoy").transform.position - momBody.position;
        toBoy.y = 0;
        Assert.True(Vector3.Dot(momBody.forward, toBoy.normalized) > 0.95f);

        // 300 frames later the focus is over: fonts are back to 20, mom's speech is hidden, the
        // field of view is 60 and the MuseumTutorial flag is saved as 1.
        Play.Frames(300);
        Assert.Equal(20, mom.fontSize);
        Assert.False(mom.enabled);
        Assert.Equal(20, Speech("MuseumBoy").fontSize);
        Assert.Equal(60, cam.fieldOfView);
        Assert.Equal(1, PlayerPrefs.GetInt("MuseumTutorial"));
        Play.Frames(120);
        Assert.False(Speech("MuseumBoy").enabled);
    }

    [Fact]
    public void MuseumTutorial_SecondRunHasNoFocus()
    {
        // The scene is loaded once so that SavedInfo.saveInfo exists to save the flag; the scene
        // is then reloaded directly so the new load reads the flag.
        Play.Scene(2);
        // The flag saved, the tutorial is played again.
        SavedInfo.saveInfo.SaveInfo("MuseumTutorial", 1);
        SceneManager.LoadScene(2);
        Play.Frames(160);
        // After 160 frames the boy still calls out, but with the flag set there is no enlarged
        // font, no camera focus and no zoom.
        Assert.Equal("MOM!!! LOOK AT ME!!", Speech("MuseumBoy").text);
        Assert.NotEqual(35, Speech("MuseumBoy").fontSize);
        Assert.False(CameraMovement.camMovement.focusingOnSomething);
        Assert.Equal(60, Camera.main.fieldOfView);
    }

    [Fact]
    public void Tutorial_PuttingOnPantsMarksDoneAndLoadsTown()
    {
        Play.Scene(2);
        // Walking down for 50 frames reaches the pants; 420 frames later the pants text shows
        // while still in scene 2, and the town loads within 200 more frames.
        Play.Frames(50, "Vertical", -1f);
        Play.Frames(420);
        Assert.Equal("PANTS!", Inventory.playerInventory.pText.text);
        Assert.Equal(2, SceneManager.loadedScene);
        Play.Frames(200);
        Assert.Equal(3, SceneManager.loadedScene);
        // The flag is cleared both in memory and in PlayerPrefs; reading with a default of 1
        // proves that 0 was written and is not just missing.
        Assert.False(SavedInfo.localGameTutorial);
        Assert.Equal(0, PlayerPrefs.GetInt("GameTutorial", 1));
    }

    // A tutorial failure goes to scene 3.
    [Fact]
    public void Tutorial_FiredLoadsTown()
    {
        Play.Scene(2);
        // After 40 frames of walking left, the loop waits in 60-frame steps, at most 60 of them,
        // until the fired text shows, so the test ends even if the meter never fills.
        Play.Frames(40, "Horizontal", -1f);
        for (int i = 0; i < 60 && !EmbarrassmentMeter.pEmbarrassment.firedText.enabled; i++)
        {
            Play.Frames(60);
        }
        Assert.True(EmbarrassmentMeter.pEmbarrassment.firedText.enabled);
        Assert.Equal(2, SceneManager.loadedScene);
        Play.Frames(200);
        Assert.Equal(3, SceneManager.loadedScene);
    }
}
