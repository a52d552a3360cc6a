using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void ResetDataPutsRecordsAndFlagsBack()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        new GameObject("PlayerColors").AddComponent<SavedInfo>();
        Engine.Frame(1f / 60);
        SavedInfo.localMostPants = 9;
        SavedInfo.localGameTutorial = false;
        SavedInfo.localPants_Gold = true;
        SavedInfo.Save();
        SavedInfo.saveInfo.SaveInfo("MuseumTutorial", 1);

        SavedInfo.saveInfo.ResetSaveData();

        Assert.Equal(0, SavedInfo.localMostPants);
        Assert.True(SavedInfo.localGameTutorial);
        Assert.False(SavedInfo.localPants_Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("MostPants"));
        Assert.Equal(0, PlayerPrefs.GetInt("MuseumTutorial"));
    }
}
