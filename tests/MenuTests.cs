/*
 * Exercises the start menu of scene 0 through the Play helper's Tap and Select and through direct
 * Input.SetAxis calls, reading the menu controller's static instance after each step. As the taps
 * show, Vertical -1 moves the highlight down and +1 moves it up, wrapping over five main items: 0
 * starts the game, 1 opens options, 2 shows credits, 3 resets data and 4 quits. The options menu
 * flips seven settings, applies each to sound, quality, post-processing or the screen, and saves
 * them to PlayerPrefs, so a restart through Engine.Reset and Scenes.Start reapplies them. Static
 * flags such as Application.quitRequested are cleared by the tests that read them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Both properties are read afresh on each use, so they follow the controller of the scene
    /// loaded last; Main is the MenuSelection on the main menu object.
    /// </summary>
    static MenuController_StartScreen Mc => MenuController_StartScreen.menuController;
    static MenuSelection Main => Mc.mainMenu.GetComponent<MenuSelection>();

    [Fact]
    public void MenuNavigation_DownMovesHighlight()
    {
        Play.Scene(0);
        // One tap down from item 0: item 1 is enlarged, while its neighbours 0 and 2 keep the same
        // smaller scale.
        Tap("Vertical", -1f);
        Assert.Equal(1, Main.currentItem);
        Text[] l = Main.myMenuList;
        Assert.True(l[1].transform.localScale.x > l[0].transform.localScale.x);
        Assert.Equal(l[0].transform.localScale.x, l[2].transform.localScale.x);
    }

    [Fact]
    public void MenuNavigation_WrapsAtBothEnds_AndHeldAxisRepeats()
    {
        Play.Scene(0);
        Tap("Vertical", 1f);
        // Up from the first item wraps to the last (4), and down from there wraps back to 0.
        Assert.Equal(4, Main.currentItem);
        Tap("Vertical", -1f);
        Assert.Equal(0, Main.currentItem);
        // moves at once, after 0.25 s, then every 0.1 s: 4 moves in 33 frames
        Play.Frames(33, "Vertical", -1f);
        // Four held moves from 0 go 1, 2, 3, 4; the 30 frames after the hold must leave the
        // highlight there, so the repeating stops once the axis is released.
        Assert.Equal(4, Main.currentItem);
        Play.Frames(30);
        Assert.Equal(4, Main.currentItem);
    }

    [Fact]
    public void MenuNavigation_DeviceSwitch()
    {
        Play.Scene(0);
        // The controller axis sets usingController; two keyboard taps up then clear it and go 1 →
        // 0 → 4, the second tap wrapping.
        Tap("Vertical_Controller", -1f);
        Assert.True(Main.usingController);
        Assert.Equal(1, Main.currentItem);
        Tap("Vertical", 1f, 2);
        Assert.False(Main.usingController);
        Assert.Equal(4, Main.currentItem);
    }

    [Fact]
    public void Play_JumpOnPlayGameLoadsScene1AfterTransition()
    {
        Play.Scene(0);
        Select();
        // Selecting Play starts the transition animation at once, and the scene load falls between
        // frame 28 and frame 30 after it.
        Assert.True(Mc.sceneTransitionAnim.GetBool("Transitioning"));
        Play.Frames(28);
        Assert.Equal(0, SceneManager.loadedScene);
        Play.Frames(2);
        Assert.Equal(1, SceneManager.loadedScene);
    }

    [Fact]
    public void Play_UnknownItemDoesNothing()
    {
        Application.quitRequested = false;
        Play.Scene(0);
        // An item name the controller does not know, sent straight to TakeInSelection, must leave
        // the menus, credits, transition, scene and quit flag unchanged for 60 frames.
        Mc.SendMessage("TakeInSelection", "Nonsense");
        Play.Frames(60);
        Assert.True(Mc.mainMenu.activeSelf);
        Assert.False(Mc.optionsMenu.activeSelf);
        Assert.False(CreditsController.creditsController.creditsPanel.activeSelf);
        Assert.False(Mc.sceneTransitionAnim.GetBool("Transitioning"));
        Assert.Equal(0, SceneManager.loadedScene);
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void Options_OpenShowsLabels_BackShowsMain()
    {
        Play.Scene(0);
        Tap("Vertical", -1f);
        Select();
        Assert.False(Mc.mainMenu.activeSelf);
        Assert.True(Mc.optionsMenu.activeSelf);
        // Options opens with labels in their default On state; one tap up wraps to its last item,
        // and selecting that returns to the main menu.
        Assert.Equal("Music: On", Mc.musicVolume.text);
        Assert.Equal("Fullscreen: On", Mc.fullscreenText.text);
        Tap("Vertical", 1f);
        Select();
        Assert.True(Mc.mainMenu.activeSelf);
        Assert.False(Mc.optionsMenu.activeSelf);
    }

    [Fact]
    public void Options_BButtonLatchFiresOncePerPress()
    {
        Play.Scene(0);
        Tap("Vertical", -1f);
        Select();
        // Holding B goes back to the main menu within 2 frames.
        Input.SetAxis("Fire2_Controller", 1f);
        Play.Frames(2);
        Assert.True(Mc.mainMenu.activeSelf);
        // B still held: opening the options again must not close them
        Select();
        Play.Frames(5);
        Assert.True(Mc.optionsMenu.activeSelf);
        // B is released for one frame, so the next press counts as new and closes the options
        // again.
        Input.SetAxis("Fire2_Controller", 0f);
        Play.Frames(1);
        Play.Frames(2, "Fire2_Controller", 1f);
        Assert.True(Mc.mainMenu.activeSelf);
        Assert.False(Mc.optionsMenu.activeSelf);
    }

    [Fact]
    public void ChangeOption_EachFlipsAppliesSavesAndSurvivesRestart()
    {
        // PlayerPrefs is pointed at a temporary file so the saved options outlive Engine.Reset
        // below; the finally block clears the path and deletes the file even when an assert fails.
        string path = Path.GetTempFileName();
        try
        {
            Play.Scene(0);
            PlayerPrefs.path = path;
            Tap("Vertical", -1f);
            Select();
            OptionsController o = OptionsController.optionsController;
            // Options opens on item 0, so the loop flips items 0 to 6 in order: each label must
            // read On before its Select and Off after it, and a tap down then moves to the next.
            for (int i = 0; i < 7; i++)
            {
                Text label = Mc.optionsMenu.GetComponent<MenuSelection>().myMenuList[i];
                Assert.EndsWith(": On", label.text);
                Select();
                Assert.EndsWith(": Off", label.text);
                Tap("Vertical", -1f);
            }
            // Each flip takes effect at once: music stops, both volume RTPCs are at 0,
            // anti-aliasing is 0, three post-processing effects are disabled and the screen is
            // windowed.
            Assert.Contains("StopMusic", AkSoundEngine.posted);
            Assert.Equal(0f, AkSoundEngine.rtpcValues["MusicVolume"]);
            Assert.Equal(0f, AkSoundEngine.rtpcValues["SoundVolume"]);
            Assert.Equal(0, QualitySettings.antiAliasing);
            Assert.False(o.profile.GetSetting<AmbientOcclusion>().enabled.value);
            Assert.False(o.profile.GetSetting<MotionBlur>().enabled.value);
            Assert.False(o.profile.GetSetting<ColorGrading>().enabled.value);
            Assert.False(Screen.fullScreen);
            foreach (string k in new[] { "Music", "Sound", "AntiAliasing", "AmbientOcclusion", "MotionBlur", "ColorGrading", "Fullscreen" })
            {
                // GetInt with a default of 1 returns 0 only if 0 was actually saved.
                Assert.Equal(0, PlayerPrefs.GetInt(k, 1));
            }

            // These are set back to the on values by hand before the restart, so the checks below
            // only pass if starting scene 0 re-reads the saved zeros and applies them.
            QualitySettings.antiAliasing = 4;
            Screen.fullScreen = true;
            Engine.Reset();
            Scenes.Start(0);
            // With music saved as off, the menu does not post StartMusic when it starts.
            Assert.DoesNotContain("StartMusic", AkSoundEngine.posted);
            Assert.Equal(0, QualitySettings.antiAliasing);
            Assert.False(Screen.fullScreen);
            Assert.False(OptionsController.optionsController.profile.GetSetting<MotionBlur>().enabled.value);
            // The level's own music events play on, under the muted music volume.
            SceneManager.LoadScene(3);
            Play.Frames(2);
            Assert.Contains("IntroMusic_Play", AkSoundEngine.posted);
            Assert.Equal(0f, AkSoundEngine.rtpcValues["MusicVolume"]);
            // Back in the menu, the labels read Off from the saved values; selecting item 0 turns
            // music back on, posting StartMusic and raising the music volume to 100.
            SceneManager.LoadScene(0);
            Play.Frames(2);
            Tap("Vertical", -1f);
            Select();
            Assert.Equal("Sound: Off", Mc.soundVolume.text);
            Assert.Equal("Color Grading: Off", Mc.colorGradingText.text);
            Select();
            Assert.Equal("Music: On", Mc.musicVolume.text);
            Assert.Contains("StartMusic", AkSoundEngine.posted);
            Assert.Equal(100f, AkSoundEngine.rtpcValues["MusicVolume"]);
        }
        finally
        {
            PlayerPrefs.path = null;
            File.Delete(path);
        }
    }

    [Fact]
    public void Credits_ShownInPlaceOfMenuThenMenuAgain()
    {
        Play.Scene(0);
        // Two taps down reach item 2, credits; the panel replaces the main menu, is still up after
        // 170 frames, and is gone within 15 more with the menu back.
        Tap("Vertical", -1f, 2);
        Select();
        GameObject panel = CreditsController.creditsController.creditsPanel;
        Assert.True(panel.activeSelf);
        Assert.False(Mc.mainMenu.activeSelf);
        Play.Frames(170);
        Assert.True(panel.activeSelf);
        Play.Frames(15);
        Assert.False(panel.activeSelf);
        Assert.True(Mc.mainMenu.activeSelf);
    }

    [Fact]
    public void ResetData_PutsRecordsUnlocksAndFlagsBack()
    {
        Play.Scene(0);
        // Every saved record, unlock and flag is moved off its default and saved, plus two raw
        // keys: MuseumTutorial, which the reset must clear, and Music, an option it must leave
        // alone.
        SavedInfo.localMostPants = 9;
        SavedInfo.localBestTime = 60f;
        SavedInfo.localGameTutorial = false;
        SavedInfo.localPants_Alley = SavedInfo.localPants_Robo = SavedInfo.localPants_Gold = true;
        SavedInfo.Save();
        PlayerPrefs.SetInt("MuseumTutorial", 1);
        PlayerPrefs.SetInt("Music", 0);
        // Two taps up go 0 → 4 → 3, the reset item.
        Tap("Vertical", 1f, 2);
        Select();
        // After the reset, the defaults are no pants, a best time of 5999, the tutorial still to
        // play and no unlocks, both in memory and in PlayerPrefs.
        Assert.Equal(0, SavedInfo.localMostPants);
        Assert.Equal(5999f, SavedInfo.localBestTime);
        Assert.True(SavedInfo.localGameTutorial);
        Assert.False(SavedInfo.localPants_Alley || SavedInfo.localPants_Robo || SavedInfo.localPants_Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("MostPants"));
        Assert.Equal(5999f, PlayerPrefs.GetFloat("BestTime"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameTutorial"));
        Assert.Equal(0, PlayerPrefs.GetInt("Pants_Gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("MuseumTutorial"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
    }

    [Fact]
    public void Quit_QuitGameEndsProgram()
    {
        // One tap up wraps to item 4, quit; the flag is cleared before and after because it is
        // static and would otherwise carry into other tests.
        Application.quitRequested = false;
        Play.Scene(0);
        Tap("Vertical", 1f);
        Select();
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
    }
}
