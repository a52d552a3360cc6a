/*
 * Keeps one options object alive across scenes. The first copy loads each setting from
 * PlayerPrefs, applies it and starts the music unless muted; any later copy destroys itself. A
 * toggle method flips one flag, and Save then applies every setting again, stores that key,
 * flushes PlayerPrefs and rewrites the title menu's labels. Apply pushes the flags into the sound
 * engine's volume values, the quality settings' anti-aliasing, the shared post-processing profile
 * and the screen mode.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// The settings and the music's sound object, kept across scenes. Each setting is saved in
/// PlayerPrefs as 1 (on) or 0 (off).
/// </summary>
public class OptionsController : MonoBehaviour
{
    public static OptionsController optionsController;

    public PostProcessProfile profile;
    public bool muteMusic, muteSound, antiAliasing, ambientOcclusion, motionBlur, colorGrading, fullscreen;

    private void Awake()
    {
        // A second copy quits before it reads PlayerPrefs, so the first copy's flags stand.
        if (optionsController != null)
        {
            Destroy(gameObject);
            return;
        }
        optionsController = this;
        DontDestroyOnLoad(gameObject);

        // The Music and Sound keys store the playing state rather than the muted one, so a stored
        // 0 means muted. Every key defaults to 1, so a new install has all effects on and nothing
        // muted.
        muteMusic = PlayerPrefs.GetInt("Music", 1) == 0;
        muteSound = PlayerPrefs.GetInt("Sound", 1) == 0;
        antiAliasing = PlayerPrefs.GetInt("AntiAliasing", 1) == 1;
        ambientOcclusion = PlayerPrefs.GetInt("AmbientOcclusion", 1) == 1;
        motionBlur = PlayerPrefs.GetInt("MotionBlur", 1) == 1;
        colorGrading = PlayerPrefs.GetInt("ColorGrading", 1) == 1;
        fullscreen = PlayerPrefs.GetInt("Fullscreen", 1) == 1;
        if (!muteMusic)
        {
            AkSoundEngine.PostEvent("StartMusic", gameObject);
        }
        Apply();
    }

    void Apply()
    {
        // Volumes go to 0 or 100, and anti-aliasing to 4 samples or none; the three effects are
        // switched inside the profile set at start.
        AkSoundEngine.SetRTPCValue("MusicVolume", muteMusic ? 0 : 100);
        AkSoundEngine.SetRTPCValue("SoundVolume", muteSound ? 0 : 100);
        QualitySettings.antiAliasing = antiAliasing ? 4 : 0;
        profile.GetSetting<AmbientOcclusion>().enabled.value = ambientOcclusion;
        profile.GetSetting<MotionBlur>().enabled.value = motionBlur;
        profile.GetSetting<ColorGrading>().enabled.value = colorGrading;
        Screen.fullScreen = fullscreen;
    }

    void Save(string key, bool on)
    {
        // Each toggle applies all settings, not only the one it changed, and then writes and
        // flushes its key at once.
        Apply();
        PlayerPrefs.SetInt(key, on ? 1 : 0);
        PlayerPrefs.Save();
        UpdateOptions();
    }

    public void MuteMusic()
    {
        muteMusic = !muteMusic;
        // The music itself is stopped or started here, since Apply only sets its volume value.
        AkSoundEngine.PostEvent(muteMusic ? "StopMusic" : "StartMusic", gameObject);
        Save("Music", !muteMusic);
    }

    public void MuteSound()
    {
        muteSound = !muteSound;
        Save("Sound", !muteSound);
    }

    public void AntiAliasing()
    {
        antiAliasing = !antiAliasing;
        Save("AntiAliasing", antiAliasing);
    }

    public void AmbientOcclusion()
    {
        ambientOcclusion = !ambientOcclusion;
        Save("AmbientOcclusion", ambientOcclusion);
    }

    public void MotionBlur()
    {
        motionBlur = !motionBlur;
        Save("MotionBlur", motionBlur);
    }

    public void ColorGrading()
    {
        colorGrading = !colorGrading;
        Save("ColorGrading", colorGrading);
    }

    public void Fullscreen()
    {
        fullscreen = !fullscreen;
        Save("Fullscreen", fullscreen);
    }

    /// <summary>
    /// Writes each setting into the title menu's labels; other scenes have no labels.
    /// </summary>
    public void UpdateOptions()
    {
        MenuController_StartScreen menu = MenuController_StartScreen.menuController;
        if (menu == null)
        {
            return;
        }
        // Each label shows the playing state, so "Music: On" means the music is not muted.
        menu.musicVolume.text = "Music: " + OnOff(!muteMusic);
        menu.soundVolume.text = "Sound: " + OnOff(!muteSound);
        menu.antiAliasingText.text = "Anti-Aliasing: " + OnOff(antiAliasing);
        menu.ambientOcclusionText.text = "Ambient Occlusion: " + OnOff(ambientOcclusion);
        menu.motionBlurText.text = "Motion Blur: " + OnOff(motionBlur);
        menu.colorGradingText.text = "Color Grading: " + OnOff(colorGrading);
        menu.fullscreenText.text = "Fullscreen: " + OnOff(fullscreen);
    }

    string OnOff(bool on)
    {
        return on ? "On" : "Off";
    }
}
