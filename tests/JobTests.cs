/*
 * Each test starts a fresh install with Game.Start, drives it with command strings through
 * Game.Run, and checks SaveGame, the controllers' singletons, the printed scene from Game.Show or
 * the captured log in Game.Log. Tests reach a wanted state by setting SaveGame fields directly
 * before pressing buttons, rather than by playing up to it. Game.Restart quits and starts again on
 * the same save folder, so the checks after it see only what was saved.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// One test per job of jobs.md, J1 to J19 and J22 (J20 and J21: LocalSaveTests, CloudTests). Each
// starts the player's scenes on a save folder of its own and drives them as the player does.
public class JobTests
{
    /// <summary>
    /// Opens the arcade menu, plays the selected level and waits 3 s before any drag is sent.
    /// </summary>
    static readonly string[] Endless = { "press MainMenu.ButtonArcade", "press ThemeUI.ButtonPlay", "wait 3" };
    /// <summary>
    /// J02 sends the first two and the last two commands separately, so it can check the pause
    /// while the level description panel is still open.
    /// </summary>
    static readonly string[] FirstMission =
        { "press UIController.ButtonMissions", "press MissionItem#2.ButtonStart", "press LevelDescriptionUI.Close", "wait 1" };

    [Fact]
    public void J01_EndlessRunScoresALanding()
    {
        Game.Start();
        Game.Run(Endless);
        Game.Run(Game.HopRight, "wait 4");
        Assert.Equal(GameModeController.GameMode.Battle, GameModeController.Instance.CurrentMode);
        Assert.Equal(1, SaveGame.Instance.CurrentScore);
        Assert.Equal(1, SaveGame.Instance.TotalScore);
        Assert.True(SaveGame.Instance.CoinCount > 0);
        Assert.Contains("ScoreBox/CurrentScore: 1", Game.Show());
        // The score panel's Landed text is compared exactly as the game formats it after one
        // landing.
        Assert.Equal("x 01 = 010", UIController.Instance.IngameLayoutController.NormalModeObject.GetComponent<ScoreUI>().Landed.text);
    }

    [Fact]
    public void J02_FirstMissionIsCompletedAndSaved()
    {
        Game.Start();
        Assert.Contains("MissionTriesLeft: ATTEMPTS LEFT :  10", Game.Show());
        Game.Run(FirstMission[0], FirstMission[1], "wait 1");
        Assert.True(UIController.Instance.Paused);
        Assert.Contains("panel: LevelDescriptionUI", Game.Show());
        Game.Run(FirstMission[2], FirstMission[3]);
        Assert.False(UIController.Instance.Paused);
        // The guided hop lands on the other pad and HopLeft lands back, since mission pads take
        // turns; these two landings are enough to complete the mission.
        Game.Run(Game.GuidedHop, "wait 4", Game.HopLeft, "wait 5");
        Assert.Equal(1, SaveGame.Instance.MissionProgress);
        Assert.Equal(1, SaveGame.Instance.MissionComplete);
        Assert.Contains("panel: LevelCompletedUI", Game.Show());

        // The first mission is collected and the second is not, so one completed mission is saved,
        // not the whole list.
        Game.Restart();
        Assert.True(MissionController.Instance.Missions[0].Collected);
        Assert.False(MissionController.Instance.Missions[1].Collected);
    }

    [Fact]
    public void J03_FlightThroughTheCoinGridCollectsCoins()
    {
        Game.Start();
        var mission = MissionController.Instance.Missions[0];
        mission.Type = MissionController.MissionType.Collect;
        // More than the grid's 18 coins: all of them are put out.
        mission.CompletionValue = 20;
        Game.Run(FirstMission);
        // The copter's drop onto the first pad and the low guided hop take no coin; a high hop back
        // over the gap does.
        Game.Run(Game.GuidedHop, "wait 4");
        // Zero here and more than zero after the next drag shows that only the high hop crossed
        // the coin grid.
        Assert.Equal(0, SaveGame.Instance.MissionCollectables);
        Game.Run("drag 540 960 620 570", "wait 4");
        Assert.True(SaveGame.Instance.MissionCollectables > 0);
        Assert.True(SaveGame.Instance.CoinCount > 3);
        Assert.Contains("MissionBox/MissionProgress: " + SaveGame.Instance.MissionCollectables + "/20", Game.Show());

        // A roof does not collect a pickup: a coin that falls onto the next roof lies there unpaid,
        // then is lost.
        Game.Start();
        Game.Run(Endless);
        // Coin 5 is switched on and moved to (10, 8, 0) by hand, so it falls without the copter
        // touching it.
        var coin = UnityEngine.Object.FindObjectOfType<CoinSpawner>().coins[5];
        coin.SetActive(true);
        coin.transform.position = new Vector3(10f, 8f, 0f);
        Game.Run("wait 2");
        Assert.Equal("CoinHitsPlatform", coin.GetComponent<Animator>().CurrentState);
        Game.Run("wait 5");
        // Used but CoinCount still 0: the coin was spent without being paid.
        Assert.True(coin.GetComponent<Collectable>().Used);
        Assert.Equal(0, SaveGame.Instance.CoinCount);
    }

    [Fact]
    public void J04_ExtraHopsAreBoughtWithCoins()
    {
        Game.Start();
        // 300 covers the first price of 50, leaving 250 afterwards.
        SaveGame.Instance.CoinCount = 300;
        Game.Run(Endless);
        int hops = SaveGame.Instance.Adjustments;
        Game.Run("press UIController.MoreHopsButtonAction");
        Assert.Equal(250, SaveGame.Instance.CoinCount);
        Assert.Equal(hops + 10, SaveGame.Instance.Adjustments);
        Assert.Contains("HopsBox/HopsCounter: " + (hops + 10), Game.Show());
    }

    [Fact]
    public void J05_AnAdRevivesTheLastLife()
    {
        Game.Start();
        Game.Run(Endless);
        // The landing first gives the run a score; the two crashes then use up the lives, and only
        // then is the revive panel offered.
        Game.Run(Game.HopRight, "wait 4", Game.Crash, "wait 3", Game.Crash, "wait 3");
        Assert.Contains("panel: ReviveUI", Game.Show());
        Game.Run("press ReviveUI.AdResume", "wait 1");
        // The revive gives back one life and marks it used for the rest of the run.
        Assert.Equal(1, SaveGame.Instance.LifeCount);
        Assert.True(GameModeController.Instance.ReviveUsed);
        Assert.False(UIController.Instance.Paused);
        Assert.DoesNotContain("panel: ReviveUI", Game.Show());
    }

    [Fact]
    public void J06_TutorialIsCompleted()
    {
        Game.Start();
        // The tutorial is opened from the level menu instead of ThemeUI.ButtonPlay.
        Game.Run("press MainMenu.ButtonArcade", "press ThemeUI.ButtonOpenTutorial", "wait 3");
        Game.Run(Game.HopRight, "wait 4");
        // A side hop in the air (a swipe to the left) on the way back.
        Game.Run(Game.HopLeft, "wait 0.2", "drag 500 900 450 900", "wait 4");
        // Against the wind, then three landings.
        Game.Run(Game.HopRight, "wait 4", Game.HopLeft, "wait 4", Game.HopRight, "wait 4", Game.HopLeft, "wait 4");
        Assert.Equal(1, SaveGame.Instance.TutorialCompleted);
        Assert.True(AchievementController.Instance.Achievements[AchievementController.AchievementTutorial].Achieved);
        Game.Run("wait 3");
        Assert.Contains("popup: ThemeUI", Game.Show());
    }

    [Fact]
    public void J07_CopterIsBoughtWithCoinsAndSelected()
    {
        Game.Start();
        SaveGame.Instance.CoinCount = 120;
        // From 120 coins the copter costs 50, leaving the 70 checked below.
        Game.Run("press UIController.ButtonMenu", "press CopterItem#2.ChangeCopter true", "press BuyButton.ButtonCoins", "wait 1");
        Assert.Equal(70, SaveGame.Instance.CoinCount);
        Assert.False(CopterContainer.Instance.Copters[1].IsLocked);
        Game.Run("press BuyButton.ButtonPlay", "wait 1");
        // CurrentId is the index into Copters, so 1 is the bought copter.
        Assert.Equal(1, CopterContainer.Instance.CurrentId());

        Game.Restart();
        Assert.False(CopterContainer.Instance.Copters[1].IsLocked);
        Assert.Same(CopterContainer.Instance.Copters[1], CopterContainer.Instance.Current());
        // After the restart the life count comes from the selected copter's Lifes, not the first
        // copter's.
        Assert.Equal(CopterContainer.Instance.Copters[1].Lifes, SaveGame.Instance.LifeCount);
    }

    [Fact]
    public void J08_HopsUpgradeIsPaidAndSaved()
    {
        Game.Start();
        SaveGame.Instance.CoinCount = 500;
        int hops = CopterContainer.Instance.Copters[0].AdjustmentForce;
        Game.Run("press UIController.ButtonMenu", "press RootMenuController.UpgradeFirstStat");
        // The upgrade price is looked up by the stat's level before the upgrade.
        Assert.Equal(500 - CopterChanger.UpgradePrizeAdjustment[hops], SaveGame.Instance.CoinCount);
        Assert.Equal(hops + 1, CopterContainer.Instance.Copters[0].AdjustmentForce);

        Game.Restart();
        Assert.Equal(hops + 1, CopterContainer.Instance.Copters[0].AdjustmentForce);
    }

    [Fact]
    public void J09_LevelIsUnlockedWithDiamondsAndPlayed()
    {
        Game.Start();
        // Player level, landings and diamonds are all set high enough for the desert level before
        // its unlock is pressed.
        SaveGame.Instance.PlayerLevel = 4;
        SaveGame.Instance.TotalScore = 30;
        SaveGame.Instance.DiamondCount = 3;
        Game.Run("press MainMenu.ButtonArcade", "press ThemeItem#2.ChangeTheme true", "press ThemeUI.ButtonUnlock");
        var desert = ThemeController.Instance.Themes[1];
        Assert.False(desert.IsLocked);
        Assert.Equal(3 - desert.Prize, SaveGame.Instance.DiamondCount);
        Game.Run("press ThemeUI.ButtonPlay", "wait 3");
        Assert.Same(desert, ThemeController.Instance.GetCurrent());
        Assert.Equal(GameModeController.GameMode.Battle, GameModeController.Instance.CurrentMode);
        // The level menu opened again shows the level being played.
        Game.Run("key Escape", "press MenuTabs.Home", "press MainMenu.ButtonArcade", "press ThemeUI.ButtonPlay", "wait 3");
        Assert.Same(desert, ThemeController.Instance.GetCurrent());

        Game.Restart();
        Assert.False(ThemeController.Instance.Themes[1].IsLocked);
    }

    [Fact]
    public void J10_ShopPaysAdsAndApprovedPurchasesOnly()
    {
        Game.Start();
        // The rewarded ad pays 100 coins.
        Game.Run("press UIController.ButtonShop true", "press ShopUI.ButtonAd", "wait 1");
        Assert.Equal(100, SaveGame.Instance.CoinCount);
        // Billing answers unpaid: nothing is given.
        Game.Run("press ShopUI.ButtonCoinIAP 0", "wait 1");
        Assert.Equal(100, SaveGame.Instance.CoinCount);
        Assert.Equal(0, SaveGame.Instance.IAPDone);
        try
        {
            // The flag is static, so it is set back in finally and later tests still get unpaid
            // billing even if this one fails.
            UnityPurchasing.TestApprovesPurchases = true;
            Game.Run("press ShopUI.ButtonCoinIAP 0", "wait 1");
        }
        finally
        {
            UnityPurchasing.TestApprovesPurchases = false;
        }
        // 100 from the ad plus 400 from product 0 gives 500, with one purchase counted.
        Assert.Equal(500, SaveGame.Instance.CoinCount);
        Assert.Equal(1, SaveGame.Instance.IAPDone);
    }

    [Fact]
    public void J11_TreasureBoxOpensAfterAnHour()
    {
        Game.Start();
        Game.Run("press MenuTreasure.ButtonOpenPrizeBox", "press MenuTreasurePopUpController.ButtonOpening");
        // Right after install the box is not ready, so opening it pays nothing.
        Assert.Equal(0, SaveGame.Instance.CoinCount + SaveGame.Instance.DiamondCount);
        Game.Run("key Escape");

        // The box was last opened two hours ago; the game comes back from the background.
        PlayerPrefs.SetString("PresentTimer", DateTime.Now.AddHours(-2).ToBinary().ToString());
        // Pause and resume make the game read the timer again, now two hours old, so the box
        // opens.
        Game.Run("pause", "resume", "press MenuTreasure.ButtonOpenPrizeBox", "press MenuTreasurePopUpController.ButtonOpening", "wait 3");
        // The prize is either one diamond or between 50 and 90 coins.
        Assert.True(SaveGame.Instance.DiamondCount == 1 || SaveGame.Instance.CoinCount >= 50 && SaveGame.Instance.CoinCount <= 90);
        Assert.False(GameDataController.Load<bool>("PresentAvailable"));
    }

    [Fact]
    public void J12_PresentBoxComesAfterAMinuteOfPlayAndIsCollected()
    {
        Game.Start();
        Game.Run(Endless);
        // Taken before the 60 s wait, so a ConTimer at or after it proves the countdown restarted
        // at the grant, not at the start of the run.
        DateTime beforeGrant = DateTime.Now;
        Game.Run("wait 60");
        Assert.True(PresentGenerator.Instance.IsPresentAvailable());
        // The next minute is counted from the grant.
        Assert.True(DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("ConTimer"))) >= beforeGrant);
        Game.Run(Game.HopRight, "wait 4");
        // The box appears after the next landing and is picked up on the one after, which deletes
        // the LAvailable key.
        Assert.True(UnityEngine.Object.FindObjectOfType<PresentBox>() != null);
        Game.Run(Game.HopRight, "wait 4");
        Assert.False(GameDataController.Exists("LAvailable"));

        // A present that waits at the start keeps its countdown through a pause: once it is
        // collected, the next one is still a minute away.
        GameDataController.Save(true, "LAvailable");
        Game.Restart();
        Game.Run("pause", "resume");
        Game.Run(Endless);
        Game.Run(Game.HopRight, "wait 4", Game.HopRight, "wait 4");
        Assert.False(GameDataController.Exists("LAvailable"));
        Game.Run("pause", "resume");
        // Had the pause reset the countdown while the present waited, a new one would already be
        // due here.
        Assert.False(PresentGenerator.Instance.IsPresentAvailable());
    }

    [Fact]
    public void J13_ExperienceOfARunRaisesThePlayerLevel()
    {
        Game.Start();
        // 99 experience plus the run's 2 gives the 101 checked below.
        SaveGame.Instance.PlayerExperiense = 99;
        Game.Run(Endless);
        Game.Run(Game.HopRight, "wait 4", Game.Crash, "wait 3", Game.Crash, "wait 3", "press ReviveUI.CloseResume", "wait 5");
        Assert.Equal(101, SaveGame.Instance.PlayerExperiense);
        Assert.Contains("popup: PlayerLevelUpController", Game.Show());
        Game.Run("press PlayerLevelUpController.ButtonClose", "wait 3");
        Assert.Equal(1, SaveGame.Instance.PlayerLevel);
        // 101 experience becomes level 1 with 1 left over, so these numbers show a level costing
        // 100.
        Assert.Equal(1, SaveGame.Instance.PlayerExperiense);
        // The level-up pays one diamond.
        Assert.Equal(1, SaveGame.Instance.DiamondCount);
    }

    [Fact]
    public void J14_AchievementPrizeIsCollectedOnTheProfile()
    {
        Game.Start();
        // Following the Twitter link and coming back to the game earns the Twitter achievement.
        Game.Run("press MenuTabs.Settings", "press SettingsUI.TwitterButton", "pause", "resume");
        Assert.True(AchievementController.Instance.Achievements[AchievementController.AchievementTwitter].Achieved);
        Game.Run("press MenuTabs.Profile");
        AchievementItem[] items = UnityEngine.Object.FindObjectsOfType<AchievementItem>();
        // The item whose collect button is visible is the one with a prize; the press command
        // counts items from 1, hence ready + 1.
        int ready = Array.FindIndex(items, item => item.CollectButton.gameObject.activeInHierarchy);
        Game.Run("press AchievementItem#" + (ready + 1) + ".CollectPrizes");
        // The Twitter achievement's prize is 20 coins.
        Assert.Equal(20, SaveGame.Instance.CoinCount);
        Assert.True(AchievementController.Instance.Achievements[AchievementController.AchievementTwitter].Collected);
    }

    [Fact]
    public void J15_EndOfARunPostsTheScoreAndShowsTheRank()
    {
        Game.Start();
        Game.Run(Endless);
        // Closing the revive offer ends the run, which posts the score of 1 and reads back rank 1.
        Game.Run(Game.HopRight, "wait 4", Game.Crash, "wait 3", Game.Crash, "wait 3", "press ReviveUI.CloseResume", "wait 2");
        Assert.Equal(1, ThemeController.Instance.Themes[0].HighScore);
        Assert.Equal(1, ThemeController.Instance.Themes[0].Ranking);
        Assert.Equal(1, SaveGame.Instance.TotalRank);
    }

    [Fact]
    public void J16_SettingsAreSaved()
    {
        Game.Start();
        // Whatever the starting haptics value, one press flips it, and the restart must keep the
        // flipped value.
        bool haptics = SettingsController.Instance.Haptics;
        Game.Run("press MenuTabs.Settings", "press SettingsUI.SetHaptics", "press SettingsUI.LanguageButton", "press LanguagePopUp.ButtonChange 0",
            "press MenuTabs.Home");
        Assert.Equal(0, SettingsController.Instance.Locale);

        Game.Restart();
        Assert.Equal(!haptics, SettingsController.Instance.Haptics);
        Assert.Equal(0, SettingsController.Instance.Locale);
    }

    [Fact]
    public void J17_FirstShareGivesFiftyCoins()
    {
        Game.Start();
        // The first share pays 50; the second press below must pay nothing.
        Game.Run("press UIController.ShowSharePopUp", "wait 1", "press ShareButton.ShareMedia", "wait 1");
        Assert.True(SaveGame.Instance.ShareDone);
        Assert.Equal(50, SaveGame.Instance.CoinCount);
        Game.Run("press ShareButton.ShareMedia", "wait 1");
        Assert.Equal(50, SaveGame.Instance.CoinCount);
    }

    [Fact]
    public void J18_InterstitialComesAfterTheFifthRun()
    {
        Game.Start();
        Game.Run(Endless);
        for (int run = 1; run <= 5; run++)
        {
            // Checked at the start of each pass, so no interstitial shows before the fifth run has
            // ended.
            Assert.DoesNotContain("Ad: interstitial", Game.Log.ToString());
            // Each run is two crashes with no landing, so no revive is offered and
            // LevelFailedUI.Close starts the next run.
            Game.Run(Game.Crash, "wait 3", Game.Crash, "wait 3", "press LevelFailedUI.Close", "wait 3");
        }
        Assert.Contains("Ad: interstitial", Game.Log.ToString());
        // The shown-runs counter goes back to 0 once the interstitial is shown.
        Assert.Equal(0, GameDataController.Load<int>("ISShownCount"));
    }

    [Fact]
    public void J19_BackKeyLeavesTheRunThenAsksToQuit()
    {
        Game.Start();
        Game.Run(Endless);
        // In a run the first Escape pauses and opens the Copters menu instead of quitting.
        Game.Run("key Escape");
        Assert.True(UIController.Instance.Paused);
        Assert.Contains("menu: Copters", Game.Show());
        Game.Run("press RootMenuController.Resume");
        Assert.False(UIController.Instance.Paused);
        // One Escape leaves the run and the next returns to the Home menu.
        Game.Run("key Escape", "key Escape");
        Assert.Contains("menu: Home", Game.Show());
        // Answering no closes the quit dialog without asking the host to quit.
        Game.Run("key Escape", "answer no", "wait 1");
        Assert.False(EngineHost.QuitRequested);
        Game.Run("key Escape");
        Assert.Contains("dialog: open", Game.Show());
        // Execute returns false for the answer that quits the game.
        Assert.False(Commands.Execute("answer yes"));
    }

    [Fact]
    public void J22_RemindersAreScheduledBeforeTheQuitDialog()
    {
        // Nothing in the game lowers the tries (jobs.md), so they are set below full here.
        Game.Start();
        // One below TriesReset means a try is still to come, so a reminder could be scheduled.
        SaveGame.Instance.MissionTriesLeft = MissionGenerator.TriesReset - 1;
        Game.Run("key Escape");
        // Escape alone schedules nothing: the reminders come only after the player asks for them.
        Assert.DoesNotContain("Notification:", Game.Log.ToString());

        Game.Start();
        SaveGame.Instance.MissionTriesLeft = MissionGenerator.TriesReset - 1;
        // The tries reminder is requested first, then the treasure reminder, then Escape brings up
        // the quit dialog.
        Game.Run("press UIController.ShowMissionTriesPopUp", "press MissionTriesPopUpController.NotifyTriesButton", "key Escape",
            "press MenuTreasure.ButtonOpenPrizeBox", "press MenuTreasurePopUpController.ButtonRemindMeOk", "key Escape");
        // The log must show the treasure reminder (35xx s away), then the tries reminder at the
        // mission timer's whole seconds, both before the exit dialog.
        Assert.Matches(@"Notification: Your treasure box is ready! in 35\d\d s\s+Notification: A new mission attempt is ready! in "
            + (int)MissionGenerator.Instance.GetTimer() + @" s\s+Dialog: Exit:", Game.Log.ToString());
    }
}
