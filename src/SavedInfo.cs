/*
 * Loads the save data from PlayerPrefs into static fields when the PlayerColors object wakes, so
 * any script can read the fields without a reference, and writes them back on request. Save stores
 * every field and flushes once. ResetSaveData puts the defaults into the fields, saves them, and
 * clears one flag that has no field. Changing a static field stores nothing until Save runs.
 */
using UnityEngine;

/// <summary>
/// The save data on the "PlayerColors" object: records, pants unlocks and the tutorial flag, kept
/// in PlayerPrefs. The best time is in seconds; with no record yet it is 5999 (99:59).
/// </summary>
public class SavedInfo : MonoBehaviour
{
    public static SavedInfo saveInfo;

    public static int localMostPants;
    public static float localBestTime;
    public static bool localGameTutorial;
    public static bool localPants_Alley, localPants_Art, localPants_BCoff, localPants_Vintage, localPants_Museum,
        localPants_Gas, localPants_Motel, localPants_Clothing, localPants_SCoff, localPants_Park, localPants_Sewer,
        localPants_Ghost, localPants_Robo, localPants_Silver, localPants_Gold;

    private void Awake()
    {
        // Each Awake points saveInfo at the newest instance and keeps its object across scene
        // loads.
        saveInfo = this;
        DontDestroyOnLoad(gameObject);

        // A missing key reads as 0, so a new save has no pants record and every pants flag false.
        // GameTutorial instead defaults to 1, and so to true.
        localMostPants = PlayerPrefs.GetInt("MostPants");
        localBestTime = PlayerPrefs.GetFloat("BestTime", 5999f);
        localGameTutorial = PlayerPrefs.GetInt("GameTutorial", 1) == 1;
        localPants_Alley = Get("Pants_Alley");
        localPants_Art = Get("Pants_Art");
        localPants_BCoff = Get("Pants_BCoff");
        localPants_Vintage = Get("Pants_Vintage");
        localPants_Museum = Get("Pants_Museum");
        localPants_Gas = Get("Pants_Gas");
        localPants_Motel = Get("Pants_Motel");
        localPants_Clothing = Get("Pants_Clothing");
        localPants_SCoff = Get("Pants_SCoff");
        localPants_Park = Get("Pants_Park");
        localPants_Sewer = Get("Pants_Sewer");
        localPants_Ghost = Get("Pants_Ghost");
        localPants_Robo = Get("Pants_Robo");
        localPants_Silver = Get("Pants_Silver");
        localPants_Gold = Get("Pants_Gold");
    }

    static bool Get(string key)
    {
        // Only a stored 1 reads as unlocked; a 0, a missing key or any other number reads as
        // false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    static void Set(string key, bool on)
    {
        // Writes without flushing; Save flushes once, after all keys are set.
        PlayerPrefs.SetInt(key, on ? 1 : 0);
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("MostPants", localMostPants);
        PlayerPrefs.SetFloat("BestTime", localBestTime);
        Set("GameTutorial", localGameTutorial);
        Set("Pants_Alley", localPants_Alley);
        Set("Pants_Art", localPants_Art);
        Set("Pants_BCoff", localPants_BCoff);
        Set("Pants_Vintage", localPants_Vintage);
        Set("Pants_Museum", localPants_Museum);
        Set("Pants_Gas", localPants_Gas);
        Set("Pants_Motel", localPants_Motel);
        Set("Pants_Clothing", localPants_Clothing);
        Set("Pants_SCoff", localPants_SCoff);
        Set("Pants_Park", localPants_Park);
        Set("Pants_Sewer", localPants_Sewer);
        Set("Pants_Ghost", localPants_Ghost);
        Set("Pants_Robo", localPants_Robo);
        Set("Pants_Silver", localPants_Silver);
        Set("Pants_Gold", localPants_Gold);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Puts records, unlocks, the tutorial and the museum flag back to their defaults; the
    /// options in PlayerPrefs are kept.
    /// </summary>
    public void ResetSaveData()
    {
        localMostPants = 0;
        localBestTime = 5999f;
        localGameTutorial = true;
        // All fifteen pants flags are cleared in one chained assignment, before Save writes them
        // out.
        localPants_Alley = localPants_Art = localPants_BCoff = localPants_Vintage = localPants_Museum = localPants_Gas
            = localPants_Motel = localPants_Clothing = localPants_SCoff = localPants_Park = localPants_Sewer
            = localPants_Ghost = localPants_Robo = localPants_Silver = localPants_Gold = false;
        Save();
        // MuseumTutorial has no static field, so it is reset by its key alone; SaveInfo flushes
        // the write at once.
        SaveInfo("MuseumTutorial", 0);
    }

    public void SaveInfo(string key, int value)
    {
        // Unlike Set, this flushes PlayerPrefs straight away, so a single flag is stored even if
        // Save never runs.
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
