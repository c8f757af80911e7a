using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalSaveTests
{
    // J20: a run's stats are saved on quit and come back on the next start.
    [Fact]
    public void J20_StatsOfARunComeBackAfterQuit()
    {
        Game.Start();
        Game.Run("press MainMenu.ButtonArcade", "press ThemeUI.ButtonPlay", "wait 3", Game.HopRight, "wait 4");
        int coins = SaveGame.Instance.CoinCount;
        Assert.True(coins > 0);

        Game.Restart();
        Assert.Equal(1, SaveGame.Instance.TotalScore);
        Assert.Equal(1, SaveGame.Instance.BestScore);
        Assert.Equal(coins, SaveGame.Instance.CoinCount);
        Assert.Equal(-1, SaveGame.Instance.TotalRank);
        Assert.Contains("Scores/TotalLandings: 001", Game.Show());
    }

    // SaveGame.FromJson: a loaded save (here the cloud's, over the local one) keeps the larger of
    // each value; a new player has no rank (-1), and a rank the loaded save lacks stays as it is.
    [Fact]
    public void LoadedSaveKeepsTheLargerValues()
    {
        Game.Start();
        Assert.Equal(-1, SaveGame.Instance.TotalRank);
        Assert.Equal(-1, SaveGame.Instance.MissionRank);
        SaveGame.Instance.CoinCount = 100;
        SaveGame.Instance.TotalScore = 2;
        SaveGame.Instance.TotalRank = 3;
        Game.PutCloudSave(1000, "{\"GameStats\": {\"CoinCount\": 40, \"TotalScore\": 7, \"MissionRank\": 4, \"DiamondCount\": 3}}");
        Game.Restart();
        Assert.Equal(100, SaveGame.Instance.CoinCount);
        Assert.Equal(7, SaveGame.Instance.TotalScore);
        Assert.Equal(3, SaveGame.Instance.DiamondCount);
        Assert.Equal(4, SaveGame.Instance.MissionRank);
        Assert.Equal(3, SaveGame.Instance.TotalRank);
    }

    // GameDataController's binder: a stored value of a type from outside the game (and outside
    // System.Collections.Generic), or a generic of such a type, does not load; the game's own and
    // plain types do.
    [Fact]
    public void SaveBinderRefusesForeignTypes()
    {
        Game.Start();
        Store("Foreign", new Version(1, 2));
        Store("ForeignArgument", new Dictionary<string, Version>());
        Store("Plain", new Dictionary<string, int[]> { { "a", new[] { 1, 2 } } });
        Store("Own", CopterContainer.CopterBuyType.Diamonds);
        Assert.Throws<SerializationException>(() => GameDataController.Load<object>("Foreign"));
        Assert.Throws<SerializationException>(() => GameDataController.Load<object>("ForeignArgument"));
        Assert.Equal(2, GameDataController.Load<Dictionary<string, int[]>>("Plain")["a"][1]);
        Assert.Equal(CopterContainer.CopterBuyType.Diamonds, GameDataController.Load<CopterContainer.CopterBuyType>("Own"));
    }

    static void Store(string key, object value)
    {
        var stream = new MemoryStream();
#pragma warning disable SYSLIB0011
        new BinaryFormatter().Serialize(stream, value);
#pragma warning restore SYSLIB0011
        PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
    }
}
