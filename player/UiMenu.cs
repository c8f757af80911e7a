// The UI part of scene 1: the menu (UltimateMenu) with its tab bar, the resume button and the four
// pages: home, copters, player profile and settings. Saved inactive with every page inactive;
// UIController.Start opens the home page.
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameUi
{
    /// <summary>
    /// Spacing of the copter cards (CopterChanger lays them out 235 apart).
    /// </summary>
    const float CardWidth = 235f;

    static UltimateMenu BuildMenu(UIController ui, NotificationController notifications, Transform root)
    {
        // Builds the menu root inactive, so none of the components added below wakes while its
        // fields are still unset. The tab bar and resume button come first, then the four pages,
        // and WireMenu links tabs to pages last because it needs all four page objects.
        var go = Go("UltimateMenu", root, false);
        var menu = go.AddComponent<UltimateMenu>();

        var tabs = Go("Tabs", go.transform, 0f, -860f);
        var tapController = tabs.AddComponent<TapController>();
        // The order of these names is the tab index order the rest relies on: index 2 receives the
        // achievement notification below, and WireMenu binds indices 0 to 3 to Home, Copters,
        // Profile and Settings.
        string[] tabNames = { "Home", "Copters", "Player", "Settings" };
        tapController.Buttons = new Button[tabNames.Length];
        for (int i = 0; i < tabNames.Length; i++)
        {
            // Tabs are 270 apart starting at -405, so the four land at -405, -135, 135 and 405,
            // centred on the bar, which itself sits 860 below the menu's centre.
            var tab = Go(tabNames[i] + "Tab", tabs.transform, -405f + i * 270f, 0f);
            tab.AddComponent<Image>();
            // In a type position Button means UnityEngine.UI.Button, not the GameUi.Button helper;
            // these plain buttons give WireMenu an onClick to subscribe to, and they carry no
            // AnimatedButton.
            tapController.Buttons[i] = tab.AddComponent<Button>();
            // TabUnselected is listed first, so it is the state every tab starts in.
            Anim(tab, "TabUnselected", "TabSelected");
            // The label is named with the menu prefix, so by the LabelName rule MenuLocalization
            // replaces its text; the upper-case tab name is only what shows before that.
            Txt(MenuPrefix + tabNames[i], tab.transform, tabNames[i].ToUpper());
        }
        // The notification marker is an inactive child of the third tab (Player), so it moves with
        // that tab and stays hidden until switched on.
        notifications.AchievementTabNotification = Go("PlayerTabNotification", tapController.Buttons[2].transform, false);

        var resume = Button("ResumeButton", go.transform, MenuPrefix + "Resume");
        resume.transform.localPosition = new Vector3(0f, -600f, 0f);
        // ResumeButton goes on the same object as the helper's AnimatedButton; its two texts start
        // empty and are children of the button, so they show and hide with it.
        ui.ResumeBtn = resume.AddComponent<ResumeButton>();
        ui.ResumeBtn.LevelName = Txt("ResumeLevel", resume.transform, string.Empty);
        ui.ResumeBtn.Score = Txt("ResumeScore", resume.transform, string.Empty);

        var home = BuildHome(notifications, go.transform);
        var copters = BuildCopters(go.transform);
        var player = BuildPlayer(go.transform);
        var settings = BuildSettings(go.transform);
        WireMenu(menu, tapController, home, copters, player, settings);
        return menu;
    }

    static GameObject BuildHome(NotificationController notifications, Transform menu)
    {
        var go = Go("HomePage", menu, false);
        go.AddComponent<MainMenu>();
        // Open is listed first, so the home page's Animator starts in Open.
        Anim(go, "Open", "Close");

        var endless = Button("EndlessButton", go.transform, MenuPrefix + "Endless");
        endless.transform.localPosition = new Vector3(0f, 200f, 0f);
        // The lock marker is created active, so the endless button starts shown as locked.
        endless.AddComponent<EndlessButton>().LockedObject = Go("EndlessLock", endless.transform);

        var missionsObject = Button("MissionsButton", go.transform, MenuPrefix + "Missions");
        missionsObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        var missions = missionsObject.AddComponent<MissionsButton>();
        // The tries box, the timer box and the completed text all start inactive; each text sits
        // inside its box, so hiding a box hides its text.
        missions.TriesLeftBox = Go("TriesLeftBox", missionsObject.transform, false);
        missions.TriesLeftText = Txt("MissionTriesLeft", missions.TriesLeftBox.transform, string.Empty);
        missions.TimerBox = Go("TriesTimerBox", missionsObject.transform, false);
        missions.TimerText = Txt("MissionTriesTimer", missions.TimerBox.transform, string.Empty);
        missions.MissionsCompletedText = Txt("MissionsCompleted", missionsObject.transform, string.Empty, false);

        var shop = Button("ShopButton", go.transform, MenuPrefix + "Shop");
        shop.transform.localPosition = new Vector3(-300f, -200f, 0f);

        var treasureObject = Go("Treasure", go.transform, 300f, -200f);
        var treasure = treasureObject.AddComponent<MenuTreasure>();
        treasure.TimerText = Txt("TreasureTimer", treasureObject.transform, string.Empty);
        // Both clips are one second long; Anim names the box's states after them in the order
        // given, so BoxStatic, listed first, is the state the box starts in.
        treasure.BoxReadyClip = Clip("BoxReady", 1f);
        treasure.BoxStaticClip = Clip("BoxStatic", 1f);
        // The box comes from Button with a null label, so it gets an Image and an AnimatedButton
        // but no child text.
        treasure.BoxAnimator = Anim(Button("TreasureBox", treasureObject.transform, null), treasure.BoxStaticClip, treasure.BoxReadyClip);
        notifications.TreasureNotification = Go("TreasureNotification", treasureObject.transform, false);
        Txt(MenuPrefix + "TreasureReady", notifications.TreasureNotification.transform, "OPEN ME!");

        var scoresObject = Go("Scores", go.transform, 0f, 500f);
        var scores = scoresObject.AddComponent<MenuScores>();
        // A straight line from (0,0) to (1,1): an input of 0.5 maps to 0.5, so the curve passes
        // values through unchanged.
        scores.NumberCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        Txt(MenuPrefix + "BestScore", scoresObject.transform, "BEST SCORE");
        // BestCombo gets the text object named BestScore and BestLanded the one named
        // TotalLandings; the prefixed texts just before each are fixed captions, these are the
        // value texts, starting at "000".
        scores.BestCombo = Txt("BestScore", scoresObject.transform, "000");
        Txt(MenuPrefix + "TotalLandings", scoresObject.transform, "LANDINGS");
        scores.BestLanded = Txt("TotalLandings", scoresObject.transform, "000");

        var popUpObject = Go("MissionPopUp", go.transform, 0f, -400f);
        var popUp = popUpObject.AddComponent<MissionPopUp>();
        // The Animator starts in PopUpHidden; PopUpAppear is its second state.
        popUp.AppearAnimator = Anim(popUpObject, "PopUpHidden", "PopUpAppear");
        popUp.MissionOpenButton = Button("MissionOpenButton", popUpObject.transform, null, false);
        var box = Go("MissionPopUpBox", popUpObject.transform);
        popUp.Mission = new MissionPopUp.MissionUi();
        // The box's Animator starts in CompleteOff; the three mission texts are its children and
        // start empty.
        popUp.Mission.CompleteAnimator = Anim(box, "CompleteOff", "CompleteOn");
        popUp.Mission.MissionText = Txt("MissionPopUpText", box.transform, string.Empty);
        popUp.Mission.PrizeText = Txt("MissionPopUpPrize", box.transform, string.Empty);
        popUp.Mission.CompletionText = Txt("MissionPopUpProgress", box.transform, string.Empty);
        return go;
    }

    /// <summary>
    /// The copters page: a RootMenuController holding the showcase copter and a CopterChanger,
    /// which receives the card template, scroll arrows, bonus icons, three stat rows with upgrade
    /// buttons and max badges, and the buy row.
    /// </summary>
    static GameObject BuildCopters(Transform menu)
    {
        var go = Go("CoptersPage", menu, false);
        var root = go.AddComponent<RootMenuController>();

        root.DefaultCopter = Go("MenuCopter", go.transform, 0f, 300f);
        // Scaled by 100, one unit of the copter's own model spans 100 canvas units, which with
        // this UI camera is 100 screen pixels.
        root.DefaultCopter.transform.localScale = Vector3.one * 100f;
        Anim(root.DefaultCopter, "CopterIdle");

        var changerObject = Go("CopterChanger", go.transform);
        var changer = changerObject.AddComponent<CopterChanger>();
        root.Copters = changer;
        // ItemMask sets only the Item layer's bit; with the Item layer at 8, for example, the mask
        // is 1 << 8 = 256, so the changer's raycasts reach only colliders placed by ItemCollider.
        changer.ItemLayer = ItemMask();
        changer.ColorOn = Color.yellow;
        changer.ColorOff = Color.gray;

        changer.ScrollContent = Go("CopterScroll", changerObject.transform, 0f, -100f);
        changer.ChopperObject = CopterCard(changer, changer.ScrollContent.transform);
        changer.ScrollArrowLeft = Button("CopterArrowLeft", changerObject.transform, null);
        changer.ScrollArrowRight = Button("CopterArrowRight", changerObject.transform, null);
        changer.SelectedCounterText = Txt("SelectedCopter", changerObject.transform, "01");

        // The bonus container starts inactive and each icon in it is also inactive, so both levels
        // must be switched on before an icon shows.
        var bonus = Go("CopterBonus", changerObject.transform, false);
        changer.BonusCoins = BonusIcon("BonusCoins", bonus.transform);
        changer.BonusTreasure = BonusIcon("BonusTreasure", bonus.transform);
        changer.BonusItems = BonusIcon("BonusItems", bonus.transform);
        changer.BonusExperience = BonusIcon("BonusExperience", bonus.transform);
        changer.BonusLife = BonusIcon("BonusLife", bonus.transform);

        var stats = Go("CopterStats", changerObject.transform, 0f, -400f);
        // Each StatRow returns five bar images. WeightImages is the HopsStat row,
        // WindResistanceImages the WindStat row and StabilityImages the LivesStat row; the upgrade
        // buttons and max badges below pair with the rows in that same order.
        changer.WeightImages = StatRow("HopsStat", stats.transform);
        changer.WindResistanceImages = StatRow("WindStat", stats.transform);
        changer.StabilityImages = StatRow("LivesStat", stats.transform);
        changer.FirstUpgradeButton = UpgradeButton("HopsUpgrade", stats.transform);
        changer.WindUpgradeButton = UpgradeButton("WindUpgrade", stats.transform);
        changer.StabilityUpgradeButton = UpgradeButton("LivesUpgrade", stats.transform);
        changer.MaxFirstUpgrade = MaxBadge("HopsMax", stats.transform);
        changer.MaxSecondUpgrade = MaxBadge("WindMax", stats.transform);
        changer.MaxThirdUpgrade = MaxBadge("LivesMax", stats.transform);

        changer.UsageButton = BuildBuyButton(changer, changerObject.transform);

        // Neither button is stored anywhere, so each has only the Image, AnimatedButton and label
        // from the helper; the resume one starts inactive.
        Button("CoptersResumeButton", go.transform, MenuPrefix + "Resume", false);
        Button("CoptersShopButton", go.transform, MenuPrefix + "Shop");
        return go;
    }

    /// <summary>
    /// The card template CopterChanger clones for each copter; taps reach it through its collider.
    /// </summary>
    static GameObject CopterCard(CopterChanger changer, Transform scroll)
    {
        // The template sits at x = -2 × 235 = -470 inside the scroll; its 220 by 220 collider is
        // 15 narrower than the card spacing, so neighbouring cards' colliders do not overlap.
        var go = Go("CopterCard", scroll, -2f * CardWidth, 0f);
        var item = go.AddComponent<CopterItem>();
        ItemCollider(go, 220f, 220f);
        item.CopterChanger = changer;
        item.CopperImage = Img("CopterCardImage", go.transform);
        item.Selected = Img("CopterCardSelected", go.transform);
        // Only the Image component is disabled, not its object, so the selection frame is hidden
        // but stays in the hierarchy.
        item.Selected.enabled = false;
        item.LockObject = Go("CopterCardLock", go.transform);
        item.ItemNumber = Txt("CopterCardNumber", go.transform, "01");
        item.CopterLockedColor = Color.gray;
        item.AvailableColor = Color.white;
        item.DisableColor = Color.gray;
        return go;
    }

    static GameObject BonusIcon(string name, Transform parent)
    {
        var go = Go(name, parent, false);
        go.AddComponent<Image>();
        // Substring(5) drops the first five characters, the "Bonus" that every caller's name
        // starts with: "BonusCoins" gives "COINS". A name shorter than five characters would
        // throw.
        Txt(MenuPrefix + name, go.transform, name.Substring(5).ToUpper());
        return go;
    }

    /// <summary>
    /// A stat row: its Animator (state "StatChanged") is the bars' parent, found from the first bar.
    /// </summary>
    static Image[] StatRow(string name, Transform parent)
    {
        var row = Go(name, parent);
        Anim(row, "StatChanged");
        // Removing "Stat" gives the caption: "HopsStat" becomes "HOPS". The five bars are then
        // named HopsStatBar1 to HopsStatBar5.
        Txt(MenuPrefix + name, row.transform, name.Replace("Stat", string.Empty).ToUpper());
        return Images(name + "Bar", row.transform, 5);
    }

    static GameObject MaxBadge(string name, Transform parent)
    {
        var go = Go(name, parent, false);
        // All three badges share the label name MenuPrefix + "Max", so they get the same localized
        // text.
        Txt(MenuPrefix + "Max", go.transform, "MAX");
        return go;
    }

    static BuyButton BuildBuyButton(CopterChanger changer, Transform parent)
    {
        // Every purchase option below is created inactive, so the row starts with none of them
        // shown. Three unlock buttons share the label key MenuPrefix + "Unlock", and each price
        // text is a child of its button, so it hides with it.
        var go = Go("BuyButton", parent, 0f, -250f);
        var buy = go.AddComponent<BuyButton>();
        buy.Copters = changer;
        buy.playObject = Button("SelectButton", go.transform, MenuPrefix + "Select", false);
        buy.selectedObject = Go("SelectedBadge", go.transform, false);
        Txt(MenuPrefix + "Selected", buy.selectedObject.transform, "SELECTED");
        buy.coinsObject = Button("BuyCoinsButton", go.transform, MenuPrefix + "Unlock", false);
        buy.coinsBuyText = Txt("CoinPrice", buy.coinsObject.transform, string.Empty);
        buy.coinsMoreObject = Button("MoreCoinsButton", go.transform, MenuPrefix + "MoreCoins", false);
        buy.moneyObject = Button("BuyMoneyButton", go.transform, MenuPrefix + "Unlock", false);
        buy.moneyBuyText = Txt("MoneyPrice", buy.moneyObject.transform, string.Empty);
        buy.adsObject = Button("BuyAdButton", go.transform, MenuPrefix + "WatchAd", false);
        buy.adsBuyText = Txt("AdsLeft", buy.adsObject.transform, string.Empty);
        buy.adsDisabledObject = Button("BuyAdButtonDisabled", go.transform, MenuPrefix + "NoAds", false);
        buy.diamondsObject = Button("BuyDiamondsButton", go.transform, MenuPrefix + "Unlock", false);
        buy.diamondsBuyText = Txt("DiamondPrice", buy.diamondsObject.transform, string.Empty);
        buy.diamondsMoreObject = Button("MoreDiamondsButton", go.transform, MenuPrefix + "MoreDiamonds", false);
        buy.LockObject = Go("CopterLock", go.transform, false);
        return buy;
    }

    static GameObject BuildPlayer(Transform menu)
    {
        var go = Go("PlayerPage", menu, false);
        var player = go.AddComponent<PlayerMenu>();
        Txt(MenuPrefix + "Profile", go.transform, "PROFILE");
        player.PlayerLevelText = Txt("ProfileLevel", go.transform, string.Empty);
        // BestComboText is the object named ProfileLandings, and ComboRank is ProfileLandingsRank.
        player.BestComboText = Txt("ProfileLandings", go.transform, string.Empty);
        player.ComboRank = Txt("ProfileLandingsRank", go.transform, string.Empty);
        player.MissionsCompletedText = Txt("ProfileMissions", go.transform, string.Empty);
        player.MissionsRank = Txt("ProfileMissionsRank", go.transform, string.Empty);
        Button("AchievementsButton", go.transform, MenuPrefix + "GameCenter");

        var list = Go("Achievements", go.transform, 0f, -200f);
        var manager = list.AddComponent<AchievementUIManager>();
        player.AchUIManager = manager;
        manager.ScrollContent = Go("AchievementScroll", list.transform);
        manager.AchievementObject = AchievementRow(manager.ScrollContent.transform);
        manager.Splitter = Go("Splitter", manager.ScrollContent.transform);
        Txt("SplitterText", manager.Splitter.transform, string.Empty);
        // _splitterCount must already hold the group count here; with a count of 4 the keys are
        // Splitter.Group0 to Splitter.Group3, and with 0 the array is empty.
        manager.SplitterTexts = new string[_splitterCount];
        for (int i = 0; i < _splitterCount; i++)
        {
            manager.SplitterTexts[i] = SplitterKey(i);
        }
        return go;
    }

    /// <summary>
    /// Headings of the achievement groups: one per group the achievements use (LocalAchievement.Group
    /// indexes them, and UpdateAchievements refreshes every heading, so none may be left without a
    /// row). The language files hold Splitter.Group0 to Splitter.Group3.
    /// </summary>
    static int _splitterCount;

    static int SplitterCount(GameObject worldRoot)
    {
        // Starting at 1 means the result is 1 when no AchievementController is found or every
        // group is 0. Otherwise it is the highest group plus one: groups 0, 3 and 1 give 4.
        int count = 1;
        // The true argument makes the search include inactive children of the world root.
        var achievements = worldRoot.GetComponentInChildren<AchievementController>(true);
        if (achievements != null)
        {
            foreach (var achievement in achievements.Achievements)
            {
                count = Mathf.Max(count, achievement.Group + 1);
            }
        }
        return count;
    }

    public static string SplitterKey(int group)
    {
        return "Splitter.Group" + group;
    }

    static GameObject AchievementRow(Transform scroll)
    {
        var go = Go("AchievementRow", scroll);
        var item = go.AddComponent<AchievementItem>();
        item.BgImage = Img("AchievementBackground", go.transform);
        item.BadgeImage = Img("AchievementBadge", go.transform);
        item.title = Txt("AchievementTitle", go.transform, string.Empty);
        item.description1 = Txt("AchievementDescription", go.transform, string.Empty);
        item.coinPrizeText2 = Txt("AchievementPrize", go.transform, string.Empty);
        item.BgFill = Img("AchievementFill", go.transform);
        // A Filled image is drawn according to its fillAmount, which lets the row show progress as
        // a partial bar.
        item.BgFill.type = Image.Type.Filled;
        item.FillText = Txt("AchievementProgress", go.transform, string.Empty);
        item.PrizeBox = Go("AchievementPrizeBox", go.transform);
        item.Collected = Go("AchievementCollected", go.transform, false);
        Txt(MenuPrefix + "Collected", item.Collected.transform, "COLLECTED");
        var collect = Button("CollectButton", go.transform, MenuPrefix + "Collect", false);
        // The Button helper added an AnimatedButton to the collect object, so GetComponent finds
        // that one.
        item.CollectButton = collect.GetComponent<AnimatedButton>();
        item.coinPrizeText = Txt("AchievementCollectPrize", collect.transform, string.Empty);
        item.First = Color.white;
        item.Second = Color.gray;
        item.CollectedColor = Color.yellow;
        item.NotReadyColor = Color.gray;
        return go;
    }

    static GameObject BuildSettings(Transform menu)
    {
        var go = Go("SettingsPage", menu, false);
        var settings = go.AddComponent<SettingsUI>();

        Txt(MenuPrefix + "Music", go.transform, "MUSIC");
        settings.MusicVolText = Txt("MusicVolume", go.transform, string.Empty);
        // The scrollbar goes on a bare object with no Image or handle.
        settings.MusicScroller = Go("MusicSlider", go.transform).AddComponent<Scrollbar>();
        // The new value is dropped: each change calls SetMusicValue with no argument. The lambda
        // captures settings, the component made just above.
        settings.MusicScroller.onValueChanged.AddListener(v => settings.SetMusicValue());

        Txt(MenuPrefix + "Effects", go.transform, "EFFECTS");
        settings.EffectsVolText = Txt("EffectsVolume", go.transform, string.Empty);
        settings.EffectsScroller = Go("EffectsSlider", go.transform).AddComponent<Scrollbar>();
        settings.EffectsScroller.onValueChanged.AddListener(v => settings.SetEffectsValue());

        var language = Button("LanguageButton", go.transform, MenuPrefix + "Language");
        settings.LanguageText = Txt("LanguageName", language.transform, string.Empty);

        var haptics = Button("HapticsRow", go.transform, MenuPrefix + "Haptics");
        // The tick starts active, so haptics shows as on before SettingsUI changes anything; the
        // cloud tick below starts the same way.
        settings.HapticsTick = Go("HapticsTick", haptics.transform);
        Txt("HapticsOn", settings.HapticsTick.transform, "ON");

        var cloud = Button("CloudRow", go.transform, null);
        settings.CloudHeaderText = Txt("CloudHeader", cloud.transform, string.Empty);
        settings.CloudTick = Go("CloudTick", cloud.transform);
        Txt("CloudOn", settings.CloudTick.transform, "ON");

        // Only the saved-games button is handed to SettingsUI; the other four keep just their
        // AnimatedButton and label.
        settings.GoogleSavedGamesButton = Button("SavedGamesButton", go.transform, MenuPrefix + "SavedGames");
        Button("RestoreButton", go.transform, MenuPrefix + "Restore");
        Button("CreditsButton", go.transform, MenuPrefix + "Credits");
        Button("TwitterButton", go.transform, null);
        Button("FacebookButton", go.transform, null);
        return go;
    }
}

public static partial class GameUi
{
    /// <summary>
    /// An upgrade button of the copter page: its price tag with coin and diamond icons. The press
    /// goes to RootMenuController (UpgradeFirstStat, UpgradeWindResistance, UpgradeStability).
    /// </summary>
    static UpgdadeButton UpgradeButton(string name, Transform parent)
    {
        // Created inactive; its price text starts empty and both currency icons start inactive.
        var go = Button(name, parent, MenuPrefix + "Upgrade", false);
        var button = go.AddComponent<UpgdadeButton>();
        button.PriceText = Txt(name + "Price", go.transform, string.Empty);
        button.CoinIcon = Go(name + "CoinIcon", go.transform, false);
        button.DiamondIcon = Go(name + "DiamondIcon", go.transform, false);
        return button;
    }

    static ThemeUIMoreNeeded BuildMoreNeeded(GameObject go)
    {
        // Adds to an object the caller made; ThemePrefab passes an inactive child, so the panel
        // starts hidden.
        var moreNeeded = go.AddComponent<ThemeUIMoreNeeded>();
        Txt(MenuPrefix + "MoreNeeded", go.transform, "YOU NEED MORE");
        moreNeeded.LandingsText = Txt("MoreLandings", go.transform, string.Empty);
        moreNeeded.LevelsText = Txt("MoreLevels", go.transform, string.Empty);
        Button("MoreNeededClose", go.transform, MenuPrefix + "Ok");
        return moreNeeded;
    }

    static void WireMenu(UltimateMenu menu, TapController tapController, GameObject home, GameObject copters, GameObject player, GameObject settings)
    {
        menu.HomePage = home;
        menu.CoptersPage = copters;
        // Home and copter pages go on UltimateMenu, while the profile and settings pages go on a
        // MenuTabs added to the tab bar object.
        var tabs = tapController.gameObject.AddComponent<MenuTabs>();
        tabs.Menu = menu;
        tabs.Tabs = tapController;
        tabs.PlayerPage = player;
        tabs.SettingsPage = settings;
        // These indices follow the tabNames order in BuildMenu; reordering one without the other
        // would send a tab to the wrong page.
        tapController.Buttons[0].onClick.AddListener(tabs.Home);
        tapController.Buttons[1].onClick.AddListener(tabs.Copters);
        tapController.Buttons[2].onClick.AddListener(tabs.Profile);
        tapController.Buttons[3].onClick.AddListener(tabs.Settings);
    }
}
