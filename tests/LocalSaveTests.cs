using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalSaveTests
{
    [Fact]
    public void StatsSavedBySaveGameComeBackInANewSaveGame()
    {
        string dir = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        EngineHost.Reset();
        SaveGame save = new GameObject("SaveGame").AddComponent<SaveGame>();
        save.CoinCount = 123;
        save.BestScore = 7;
        save.SaveStats();

        EngineHost.Reset();
        SaveGame loaded = new GameObject("SaveGame").AddComponent<SaveGame>();
        Assert.Equal(123, loaded.CoinCount);
        Assert.Equal(7, loaded.BestScore);
        Assert.True(File.Exists(Path.Combine(dir, "PlayerPrefs.json")));
    }
}
