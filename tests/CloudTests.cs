using System;
using System.Reflection;
using Xunit;

// J21 and GPSSaveGame's conflict rule: the cloud saves of the Google Play stand-in are kept in a
// cloud folder of their own, so a second Game.Start(keepCloud: true), on a new save folder with the
// same cloud folder, is the same player on a new device.
public class CloudTests
{
    [Fact]
    public void J21_SavedGameComesBackOnANewDevice()
    {
        Game.Start();
        Game.Run("press MainMenu.ButtonArcade", "press ThemeUI.ButtonPlay", "wait 3", Game.HopRight, "wait 4", "press UIController.ButtonMenu");
        SaveGame.Instance.CoinCount += 100;
        Game.Run("press CopterItem#2.ChangeCopter true", "press BuyButton.ButtonCoins", "wait 1");
        int coins = SaveGame.Instance.CoinCount;
        Game.Run("press MenuTabs.Settings", "press SettingsUI.OpenSavedGames", "wait 1", "quit");

        Game.Start(keepCloud: true);
        Assert.Equal(1, SaveGame.Instance.BestScore);
        Assert.Equal(coins, SaveGame.Instance.CoinCount);
        Assert.False(CopterContainer.Instance.Copters[1].IsLocked);
    }

    // GPSSaveGame.ActionConflict: of two conflicting cloud saves the one played longer is kept;
    // on a tie the original stays.
    [Fact]
    public void CloudConflictKeepsTheLongerPlayedSave()
    {
        Game.Start();
        Conflict(Snapshot(5000, 10), Snapshot(9000, 70));
        Game.Start(keepCloud: true);
        Assert.Equal(70, SaveGame.Instance.CoinCount);

        Conflict(Snapshot(9000, 30), Snapshot(5000, 80));
        Game.Start(keepCloud: true);
        Assert.Equal(30, SaveGame.Instance.CoinCount);

        Conflict(Snapshot(9000, 40), Snapshot(9000, 90));
        Game.Start(keepCloud: true);
        Assert.Equal(40, SaveGame.Instance.CoinCount);
    }

    static GP_Snapshot Snapshot(long playedMillis, int coins)
    {
        return new GP_Snapshot
        {
            meta = new GP_SnapshotMeta { Title = "Saved-Game", TotalPlayedTime = playedMillis },
            stringData = "{\"GameStats\": {\"CoinCount\": " + coins + "}}"
        };
    }

    /// <summary>
    /// The cloud reports a conflict to its listener (the running game's GPSSaveGame).
    /// </summary>
    static void Conflict(GP_Snapshot original, GP_Snapshot conflicting)
    {
        var conflict = (GP_SnapshotConflict)Activator.CreateInstance(typeof(GP_SnapshotConflict),
            BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { original, conflicting }, null);
        var listeners = (Action<GP_SnapshotConflict>)typeof(GooglePlaySavedGamesManager)
            .GetField("ActionConflict", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        listeners(conflict);
    }
}
