using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, one test per rule, through the player's scenes.
public class RuleTests
{
    static readonly string[] Endless = { "press MainMenu.ButtonArcade", "press ThemeUI.ButtonPlay", "wait 3" };
    static readonly string[] FirstMission =
        { "press UIController.ButtonMissions", "press MissionItem#2.ButtonStart", "press LevelDescriptionUI.Close", "wait 1" };
    // From the right pad to the left one, landing 1.1 off its centre (not Perfect).
    const string OffCentreHopLeft = "drag 540 960 700 690";

    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // RootMenuController: the price tier follows the stat's level (clamped to the last tier); a
    // price above 10 is paid in coins, 10 or less in diamonds; too little opens that shop.
    [Fact]
    public void UpgradePriceFollowsTheLevelAndSplitsCoinsAndDiamonds()
    {
        Game.Start();
        var copter = CopterContainer.Instance.Copters[0];
        Assert.Equal(2, copter.Lifes);
        SaveGame.Instance.CoinCount = 499;
        Game.Run("press UIController.ButtonMenu", "press RootMenuController.UpgradeStability");
        Assert.Equal(2, copter.Lifes);
        Assert.True(Find<ShopUI>().IsCoinShop);
        Game.Run("key Escape");

        SaveGame.Instance.CoinCount = 500;
        Game.Run("press RootMenuController.UpgradeStability");
        Assert.Equal(3, copter.Lifes);
        Assert.Equal(0, SaveGame.Instance.CoinCount);

        copter.Lifes = 4;
        SaveGame.Instance.CoinCount = 1000;
        SaveGame.Instance.DiamondCount = 1;
        Game.Run("press RootMenuController.UpgradeStability");
        Assert.Equal(5, copter.Lifes);
        Assert.Equal(0, SaveGame.Instance.DiamondCount);
        Assert.Equal(1000, SaveGame.Instance.CoinCount);

        copter.Lifes = 9;
        Game.Run("press RootMenuController.UpgradeStability");
        Assert.Equal(9, copter.Lifes);
        Assert.Equal(1000, SaveGame.Instance.CoinCount);
        Assert.False(Find<ShopUI>().IsCoinShop);
    }

    // CopterContainer.SetCopterSaveDetails: a loaded save only unlocks, keeps the larger stats and
    // the smaller price (ads still to watch); a missing key keeps the copter's own value.
    [Fact]
    public void CopterSaveOnlyUnlocksAndKeepsTheBetterValues()
    {
        Game.PutCloudSave(1000, "{\"Character\": {" +
            "\"Copter1\": {\"IsLocked\": 1, \"AdjustmentForce\": 1, \"Toughness\": 5, \"Lifes\": 2, \"Price\": 0}," +
            "\"Copter2\": {\"IsLocked\": 0, \"AdjustmentForce\": 9, \"Toughness\": 0, \"Lifes\": 1, \"Price\": 10}," +
            "\"Copter4\": {\"Lifes\": 7, \"Price\": 1}}}");
        Game.Start(keepCloud: true);
        var copters = CopterContainer.Instance.Copters;
        Assert.False(copters[0].IsLocked);
        Assert.Equal(3, copters[0].AdjustmentForce);
        Assert.Equal(5, copters[0].Toughness);
        Assert.False(copters[1].IsLocked);
        Assert.Equal(9, copters[1].AdjustmentForce);
        Assert.Equal(3, copters[1].Lifes);
        Assert.Equal(10f, copters[1].Price);
        Assert.True(copters[3].IsLocked);
        Assert.Equal(7, copters[3].Lifes);
        Assert.Equal(1f, copters[3].Price);
        Assert.Equal(2, SaveGame.Instance.CoptersUnlocked);
    }

    // ThemeUI.ButtonUnlock: player level of at least the level's minus one, enough landings and
    // enough diamonds; otherwise the "more needed" panel or the diamond shop, and no unlock.
    [Fact]
    public void LevelUnlocksOnlyWithLevelLandingsAndDiamonds()
    {
        Game.Start();
        var desert = ThemeController.Instance.Themes[1];
        Game.Run("press MainMenu.ButtonArcade", "press ThemeItem#2.ChangeTheme true");
        SaveGame.Instance.TotalScore = 5;
        SaveGame.Instance.DiamondCount = 1;
        Game.Run("press ThemeUI.ButtonUnlock");
        Assert.True(desert.IsLocked);
        Assert.True(Find<ThemeUI>().MoreNeeded.gameObject.activeSelf);
        Game.Run("key Escape");

        SaveGame.Instance.PlayerLevel = desert.PlayerLevel - 1;
        SaveGame.Instance.TotalScore = 4;
        Game.Run("press ThemeUI.ButtonUnlock");
        Assert.True(desert.IsLocked);
        Assert.True(Find<ThemeUI>().MoreNeeded.gameObject.activeSelf);
        Game.Run("key Escape");

        SaveGame.Instance.TotalScore = 5;
        SaveGame.Instance.DiamondCount = 0;
        Game.Run("press ThemeUI.ButtonUnlock");
        Assert.True(desert.IsLocked);
        Assert.NotNull(Find<ShopUI>());
        Game.Run("key Escape");

        SaveGame.Instance.DiamondCount = 1;
        Game.Run("press ThemeUI.ButtonUnlock");
        Assert.False(desert.IsLocked);
        Assert.Equal(0, SaveGame.Instance.DiamondCount);
    }

    // MissionController and Helipad: a mission counts only the landings of its type; an
    // in-a-row mission kills the copter on a landing without it and loses the progress.
    [Fact]
    public void MissionCountsItsOwnBonusAndInARowFailsWithoutIt()
    {
        Game.Start();
        var mission = MissionController.Instance.Missions[0];
        mission.Type = MissionController.MissionType.Perfect;
        mission.CompletionValue = 3;
        Game.Run(FirstMission);
        Game.Run(Game.GuidedHop, "wait 4");
        Assert.Equal(1f, mission.Value);
        Game.Run(OffCentreHopLeft, "wait 4");
        Assert.Equal(1f, mission.Value);
        Assert.Equal(2, SaveGame.Instance.LifeCount);
        Assert.Equal(2, SaveGame.Instance.MissionCombo);

        mission.InARow = true;
        Game.Run(Game.HopRight, "wait 4");
        Assert.Equal(1, SaveGame.Instance.LifeCount);
        Assert.Equal(0f, mission.Value);
    }

    // MissionGenerator.CalculateTime: one try per whole 1200 s away, up to 5; the rest of the
    // period carries over, and past the cap the countdown restarts.
    [Fact]
    public void MissionTriesRefillByTimeAway()
    {
        Game.Start();
        SaveGame.Instance.MissionTriesLeft = 2;
        PlayerPrefs.SetString("MisTimer", DateTime.Now.AddSeconds(-2500).ToBinary().ToString());
        Game.Run("pause", "resume");
        Assert.Equal(4, SaveGame.Instance.MissionTriesLeft);
        Assert.InRange(MissionGenerator.Instance.GetTimer(), 1090f, 1100f);

        SaveGame.Instance.MissionTriesLeft = 3;
        PlayerPrefs.SetString("MisTimer", DateTime.Now.AddSeconds(-600).ToBinary().ToString());
        Game.Run("pause", "resume");
        Assert.Equal(3, SaveGame.Instance.MissionTriesLeft);
        Assert.InRange(MissionGenerator.Instance.GetTimer(), 590f, 600f);

        SaveGame.Instance.MissionTriesLeft = 1;
        PlayerPrefs.SetString("MisTimer", DateTime.Now.AddSeconds(-(86400 + 600)).ToBinary().ToString());
        Game.Run("pause", "resume");
        Assert.Equal(MissionGenerator.TriesReset, SaveGame.Instance.MissionTriesLeft);
        Assert.InRange(MissionGenerator.Instance.GetTimer(), 1190f, 1200f);
    }

    // UIController.MoreHopsButtonAction: 50, 200, then 500 coins for every further 10 hops; coins
    // must be more than the price; a fail brings the price back to 50.
    [Fact]
    public void MoreHopsPriceRisesToFiveHundredAndResetsAfterAFail()
    {
        Game.Start();
        SaveGame.Instance.CoinCount = 2000;
        Game.Run(Endless);
        int hops = SaveGame.Instance.Adjustments;
        Game.Run("press UIController.MoreHopsButtonAction", "press UIController.MoreHopsButtonAction",
            "press UIController.MoreHopsButtonAction", "press UIController.MoreHopsButtonAction");
        Assert.Equal(2000 - 50 - 200 - 500 - 500, SaveGame.Instance.CoinCount);
        Assert.Equal(hops + 40, SaveGame.Instance.Adjustments);

        Game.Run(Game.HopRight, "wait 4", Game.Crash, "wait 3", Game.Crash, "wait 3", "press ReviveUI.AdResume", "wait 1");
        int coins = SaveGame.Instance.CoinCount;
        Game.Run("press UIController.MoreHopsButtonAction");
        Assert.Equal(coins - 50, SaveGame.Instance.CoinCount);

        SaveGame.Instance.CoinCount = 200;
        hops = SaveGame.Instance.Adjustments;
        Game.Run("press UIController.MoreHopsButtonAction");
        Assert.Equal(200, SaveGame.Instance.CoinCount);
        Assert.Equal(hops, SaveGame.Instance.Adjustments);
    }

    // ReviveUI.ReviveAvailable: once per run; in an endless run only with a score, in a mission
    // only with some progress.
    [Fact]
    public void ReviveIsOfferedOncePerRunAndOnlyAfterProgress()
    {
        Game.Start();
        Game.Run(Endless);
        Game.Run(Game.Crash, "wait 3", Game.Crash, "wait 3");
        Assert.Contains("panel: LevelFailedUI", Game.Show());
        Assert.DoesNotContain("panel: ReviveUI", Game.Show());

        Game.Run("press LevelFailedUI.Close", "wait 3", Game.HopRight, "wait 4", Game.Crash, "wait 3", Game.Crash, "wait 3");
        Assert.Contains("panel: ReviveUI", Game.Show());
        SaveGame.Instance.CoinCount = 100;
        Game.Run("press ReviveUI.CoinResume", "wait 1");
        Assert.Equal(0, SaveGame.Instance.CoinCount);
        Game.Run(Game.Crash, "wait 3");
        Assert.Contains("panel: LevelFailedUI", Game.Show());
        Assert.DoesNotContain("panel: ReviveUI", Game.Show());

        var mission = MissionController.Instance.Missions[0];
        mission.Type = MissionController.MissionType.Powershot;
        Game.Run("press LevelFailedUI.ButtonHome", "wait 2");
        Game.Run(FirstMission);
        Game.Run(Game.GuidedHop, "wait 4", Game.Crash, "wait 3", Game.Crash, "wait 3");
        Assert.Equal(0f, mission.Value);
        Assert.Contains("panel: LevelFailedUI", Game.Show());
        Assert.DoesNotContain("panel: ReviveUI", Game.Show());

        mission.Type = MissionController.MissionType.Landing;
        Game.Run("press LevelFailedUI.ButtonMissionRetry", "wait 3", "press LevelDescriptionUI.Close", "wait 1", Game.HopRight, "wait 4", Game.Crash, "wait 3", Game.Crash, "wait 3");
        Assert.Equal(1f, mission.Value);
        Assert.Contains("panel: ReviveUI", Game.Show());
    }

    // UIController.Update: the back key closes one pop-up a press, credits before the shop, the
    // shop before the levels, the levels before the missions, and only then asks to quit.
    [Fact]
    public void BackKeyClosesPopUpsInItsOrder()
    {
        Game.Start();
        Game.Run("press UIController.ButtonMissions", "press UIController.ButtonTheme", "press UIController.ButtonShop",
            "press UIController.ShowCreditsPopUp");
        Assert.Equal(new[] { "CreditsPopUp", "MissionsPopUp", "ShopUI", "ThemeUI" }, PopUps());
        Game.Run("key Escape");
        Assert.Equal(new[] { "MissionsPopUp", "ShopUI", "ThemeUI" }, PopUps());
        Game.Run("key Escape");
        Assert.Equal(new[] { "MissionsPopUp", "ThemeUI" }, PopUps());
        Game.Run("key Escape", "wait 1");
        Assert.Equal(new[] { "MissionsPopUp", "ThemeUI" }, PopUps());
        Assert.False(Find<ThemeUI>().ThemeDetailsGameObject.activeSelf);
        Game.Run("key Escape");
        Assert.Equal(new[] { "MissionsPopUp" }, PopUps());
        Game.Run("key Escape");
        Assert.Empty(PopUps());
        Assert.DoesNotContain("dialog:", Game.Show());
        Game.Run("key Escape");
        Assert.Contains("dialog: open", Game.Show());
    }

    static string[] PopUps()
    {
        return Game.Show().Split('\n').Where(line => line.StartsWith("popup: "))
            .Select(line => line.Substring(7).Split(' ')[0]).OrderBy(name => name).ToArray();
    }
}
