// The UI part of scene 1: every pop-up prefab UIController creates (CreatePopUp clones it, the
// caller activates the clone and opens it). Each is an inactive root with a Ricimi Popup and the
// components its callers look up; they wait in an inactive container under the canvas.
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameUi
{
    static void BuildPopUps(UIController ui, Transform prefabs)
    {
        // Each builder returns an inactive root under the prefabs container. The last two pop-ups
        // are built inline, each only a prefixed title and an Ok button, and their close buttons
        // are added once the root exists.
        ui.MissionMenuPrefab = MissionsPopUpPrefab(prefabs);
        ui.ShopMenuPrefab = ShopPrefab("ShopDiamondsPopUp", prefabs, false);
        ui.ShopMenuPrefabCoins = ShopPrefab("ShopCoinsPopUp", prefabs, true);
        ui.ThemeMenuPrefab = ThemePrefab(prefabs);
        ui.PopUpMenuPrefab = GenericPrefab(prefabs);
        ui.PlayerLevelUpPrefab = PlayerLevelUpPrefab(prefabs);
        ui.TreasurePopUpPrefab = TreasurePrefab(prefabs);
        ui.SharePopUpPrefab = SharePrefab(prefabs);
        ui.MissionTriesPrefab = MissionTriesPrefab(prefabs);
        ui.MissionsCompletedPrefab = MissionsCompletedPrefab(prefabs);
        ui.MissionDiamondPrefab = MissionDiamondPrefab(prefabs);
        ui.CreditsPopUpPrefab = CreditsPrefab(prefabs);
        ui.LanguagePopUpPrefab = LanguagePrefab(prefabs);
        ui.EndlessModeUnlLockedPopUpPrefab = EndlessUnlockedPrefab(prefabs);
        ui.EndlessModeLockedPopUpPrefab = PopUp("EndlessLockedPopUp", prefabs, MenuPrefix + "EndlessLocked");
        Button("EndlessLockedClose", ui.EndlessModeLockedPopUpPrefab.transform, MenuPrefix + "Ok");
        ui.WelcomePopUpPrefab = PopUp("WelcomePopUp", prefabs, MenuPrefix + "Welcome");
        Button("WelcomeClose", ui.WelcomePopUpPrefab.transform, MenuPrefix + "Ok");
    }

    /// <summary>
    /// The mission list: four rows cloned from Item under ItemRoot (Item stays its first child,
    /// which UpdateDetails never destroys), then the boss row.
    /// </summary>
    static GameObject MissionsPopUpPrefab(Transform prefabs)
    {
        // The title is a prefixed key, so PopUp names the title text after it and the pop-up's own
        // MenuLocalization can localize it.
        var go = PopUp("MissionsPopUp", prefabs, MenuPrefix + "MissionsTitle");
        var popUp = go.AddComponent<MissionsPopUp>();
        // Enum.GetValues lists the ThemeType values sorted by value, giving one background entry
        // per value.
        var types = (ThemeController.ThemeType[])System.Enum.GetValues(typeof(ThemeController.ThemeType));
        popUp.Backgrounds = new MissionsPopUp.TypeBg[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            popUp.Backgrounds[i] = new MissionsPopUp.TypeBg();
            popUp.Backgrounds[i].Type = types[i];
            // Each background is named from the value's name plus "Background" and starts
            // inactive.
            popUp.Backgrounds[i].Obj = Go(types[i] + "Background", go.transform, false);
        }
        popUp.TriesLeftText = Txt("MissionsTriesLeft", go.transform, string.Empty);
        popUp.ItemRoot = Go("MissionRows", go.transform, 0f, 400f).transform;
        // The template row is active and not a boss; the boss row is a child of the pop-up, not of
        // ItemRoot, and is placed 500 below the centre, while the rows root sits 400 above it.
        popUp.Item = MissionRow("MissionRow", popUp.ItemRoot, false);
        popUp.BossItem = MissionRow("BossMission", go.transform, true);
        popUp.BossItem.transform.localPosition = new Vector3(0f, -500f, 0f);
        // The arrows have no labels; the close and home buttons are stored as objects.
        popUp.LeftButton = Button("MissionsLeft", go.transform, null);
        popUp.RightButton = Button("MissionsRight", go.transform, null);
        popUp.CloseButtonObject = Button("MissionsClose", go.transform, MenuPrefix + "Close");
        popUp.HomeButtonObject = Button("MissionsHome", go.transform, MenuPrefix + "Home");
        return go;
    }

    static MissionItem MissionRow(string name, Transform parent, bool boss)
    {
        // A row carries an Image and an AnimatedButton like the Button helper's objects, but no
        // label; its done and locked markers start inactive.
        var go = Go(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<AnimatedButton>();
        var item = go.AddComponent<MissionItem>();
        item.IsBoss = boss;
        item.MissionNumber = Txt(name + "Number", go.transform, string.Empty);
        item.MissionText = Txt(name + "Text", go.transform, string.Empty);
        item.MissionCompleted = Go(name + "Done", go.transform, false);
        item.MissionLocked = Go(name + "Locked", go.transform, false);
        // The Animator, with the single state MissionCurrent, sits on a child root, and the row
        // image is made under that root rather than under the row.
        var rowRoot = Go(name + "Root", go.transform);
        Anim(rowRoot, "MissionCurrent");
        item.Root = rowRoot.transform;
        item.CopperImage = Img(name + "Image", rowRoot.transform);
        return item;
    }

    /// <summary>
    /// Both shop pages carry every text; ShopUI fills the ones of its page.
    /// </summary>
    static GameObject ShopPrefab(string name, Transform prefabs, bool coins)
    {
        // The flag picks both the title key and IsCoinShop: with coins true the title is
        // MenuPrefix + "ShopCoins", otherwise MenuPrefix + "ShopDiamonds".
        var go = PopUp(name, prefabs, MenuPrefix + (coins ? "ShopCoins" : "ShopDiamonds"));
        var shop = go.AddComponent<ShopUI>();
        shop.IsCoinShop = coins;
        var t = go.transform;
        // Only the ad count starts with text, "100"; every other count and price text starts
        // empty.
        shop.CoinAdCountText = Txt("CoinAdCount", t, "100");
        shop.Coin1CountText = Txt("Coin1Count", t, string.Empty);
        shop.Coin2CountText = Txt("Coin2Count", t, string.Empty);
        shop.Coin3CountText = Txt("Coin3Count", t, string.Empty);
        shop.Coin4CountText = Txt("Coin4Count", t, string.Empty);
        shop.Coin1PrizeText = Txt("Coin1Price", t, string.Empty);
        shop.Coin2PrizeText = Txt("Coin2Price", t, string.Empty);
        shop.Coin3PrizeText = Txt("Coin3Price", t, string.Empty);
        shop.DoublePackPrizeText = Txt("DoublePackPrice", t, string.Empty);
        shop.DiamondTradeText = Txt("DiamondTradeCoins", t, string.Empty);
        shop.Diamond1CountText = Txt("Diamond1Count", t, string.Empty);
        shop.Diamond2CountText = Txt("Diamond2Count", t, string.Empty);
        shop.Diamond3CountText = Txt("Diamond3Count", t, string.Empty);
        shop.Diamond1PrizeText = Txt("Diamond1Price", t, string.Empty);
        shop.Diamond2PrizeText = Txt("Diamond2Price", t, string.Empty);
        // All five shop buttons start inactive. The ad and trade buttons share a label key with
        // their disabled variants, so each pair reads the same.
        shop.AdForCoinsButton = Button("AdForCoinsButton", t, MenuPrefix + "WatchAd", false);
        shop.AdForCoinsDisabled = Button("AdForCoinsDisabled", t, MenuPrefix + "NoAds", false);
        shop.TradeButton = Button("TradeButton", t, MenuPrefix + "Trade", false);
        shop.TradeButtonDisabled = Button("TradeButtonDisabled", t, MenuPrefix + "Trade", false);
        shop.NoAdsButton = Button("NoAdsButton", t, MenuPrefix + "RemoveAds", false);
        // The no-ads price is a child of its button, so it hides with it; the close button below
        // is not stored.
        shop.NoAdsPrizeText = Txt("NoAdsPrice", shop.NoAdsButton.transform, string.Empty);
        Button("ShopClose", t, MenuPrefix + "Close");
        return go;
    }

    /// <summary>
    /// The level menu: ThemeUI with its details panel, the level strip (ThemeChanger, whose card
    /// template points at this ThemeUI) and the "more needed" panel.
    /// </summary>
    static GameObject ThemePrefab(Transform prefabs)
    {
        var go = PopUp("ThemePopUp", prefabs, MenuPrefix + "Levels");
        var theme = go.AddComponent<ThemeUI>();
        // The same yellow and gray pair as the copter changer.
        theme.ColorOn = Color.yellow;
        theme.ColorOff = Color.gray;

        var strip = Go("ThemeStrip", go.transform, 0f, 500f);
        var changer = strip.AddComponent<ThemeChanger>();
        // The strip's raycasts use the Item-only mask, matching the collider on the card template.
        changer.ItemLayer = ItemMask();
        changer.ScrollContent = Go("ThemeScroll", strip.transform);
        changer.ChopperObject = ThemeCard(theme, changer.ScrollContent.transform);
        changer.ScrollArrowLeft = Button("ThemeArrowLeft", strip.transform, null);
        changer.ScrollArrowRight = Button("ThemeArrowRight", strip.transform, null);

        // The details panel starts inactive with an Animator whose default state is Open;
        // everything from the theme name to the details close button is its child, so they hide
        // together.
        var details = Go("ThemeDetails", go.transform, false);
        theme.ThemeDetailsGameObject = details;
        Anim(details, "Open", "Close");
        var d = details.transform;
        theme.HeaderText = Txt("ThemeName", d, string.Empty);
        theme.HeaderTextSmall = Txt("ThemeNameDetails", d, string.Empty);
        theme.ThemeImage = Img("ThemeImage", d);
        // Five difficulty images, Difficulty1 to Difficulty5, under a DifficultyRow child of the
        // details.
        theme.DifficultyImages = Images("Difficulty", Go("DifficultyRow", d).transform, 5);

        theme.UnlockDetails = Go("UnlockDetails", d);
        var u = theme.UnlockDetails.transform;
        // The three lock groups are created active, each holding its own empty text.
        theme.PlayerLevelLock = Go("PlayerLevelLock", u);
        theme.PlayerLevelText = Txt("UnlockPlayerLevel", theme.PlayerLevelLock.transform, string.Empty);
        theme.LandingLock = Go("LandingLock", u);
        theme.UnlockLandingText = Txt("UnlockLandings", theme.LandingLock.transform, string.Empty);
        theme.DiamondLock = Go("DiamondLock", u);
        theme.UnlockPrizeText = Txt("UnlockDiamonds", theme.DiamondLock.transform, string.Empty);

        theme.HighScoreDetails = Go("HighScoreDetails", d);
        theme.RankingText = Txt("ThemeRank", theme.HighScoreDetails.transform, string.Empty);
        theme.HihgScoreText = Txt("ThemeBest", theme.HighScoreDetails.transform, string.Empty);
        var bonus = Go("ExperienceBonus", d);
        theme.ExperienseBonusText = Txt("ThemeExperienceBonus", bonus.transform, string.Empty);

        theme.StarBox = Go("ThemeStars", d);
        // Three star objects and three limit texts, numbered 1 to 3, so star i and limit text i
        // share a number in their names.
        theme.ThreeStars = Objects("ThemeStar", theme.StarBox.transform, 3);
        theme.StarLimitTexts = Texts("ThemeStarLimit", theme.StarBox.transform, 3);

        theme.UnlockButton = Button("UnlockButton", d, MenuPrefix + "Unlock");
        theme.PlayButton = Button("PlayButton", d, MenuPrefix + "Play");
        theme.GameCenterButton = Button("ThemeLeaderboardButton", d, null);
        // This close button and the tutorial and close buttons of the pop-up are not stored.
        Button("ThemeDetailsClose", d, null);

        Button("TutorialButton", go.transform, MenuPrefix + "Tutorial");
        Button("ThemeClose", go.transform, MenuPrefix + "Close");

        var moreNeeded = Go("MoreNeeded", go.transform, false);
        theme.MoreNeeded = BuildMoreNeeded(moreNeeded);
        return go;
    }

    static GameObject ThemeCard(ThemeUI theme, Transform scroll)
    {
        // The same layout as the copter card: x = -470 inside the scroll and a 220 by 220 collider
        // on the Item layer; its star box holds ThemeCardStar1 to ThemeCardStar3.
        var go = Go("ThemeCard", scroll, -2f * CardWidth, 0f);
        var item = go.AddComponent<ThemeItem>();
        ItemCollider(go, 220f, 220f);
        item.ThemeUi = theme;
        item.CopperImage = Img("ThemeCardImage", go.transform);
        item.Selected = Img("ThemeCardSelected", go.transform);
        item.Selected.enabled = false;
        item.LockGameObject = Go("ThemeCardLock", go.transform);
        item.ItemNumber = Txt("ThemeCardNumber", go.transform, "01");
        item.StarBox = Go("ThemeCardStars", go.transform);
        item.ThreeStars = Objects("ThemeCardStar", item.StarBox.transform, 3);
        // The color fields use the copter card's field names and values.
        item.CopterLockedColor = Color.gray;
        item.AvailableColor = Color.white;
        item.DisableColor = Color.gray;
        return go;
    }

    static GameObject GenericPrefab(Transform prefabs)
    {
        var go = PopUp("GenericPopUp", prefabs, MenuPrefix + "Notice");
        // GenericPopUp's text starts empty; the close button is not stored.
        go.AddComponent<GenericPopUp>().PopUpText = Txt("GenericText", go.transform, string.Empty);
        Button("GenericClose", go.transform, MenuPrefix + "Ok");
        return go;
    }

    static GameObject PlayerLevelUpPrefab(Transform prefabs)
    {
        var go = PopUp("PlayerLevelUpPopUp", prefabs, MenuPrefix + "LevelUp");
        var levelUp = go.AddComponent<PlayerLevelUpController>();
        levelUp.LevelUpAnimation = Clip("PlayerLevelUp", 1f);
        // The clip's name, PlayerLevelUp, becomes the Animator's second state; Idle, listed first,
        // is where it starts.
        levelUp.LevelUpAnimator = Anim(Go("LevelUpEffect", go.transform), "Idle", levelUp.LevelUpAnimation.name);
        levelUp.PlayerLevelText = Txt("NewPlayerLevel", go.transform, string.Empty);
        levelUp.DiamondPrizeText = Txt("LevelUpPrize", go.transform, string.Empty);
        Button("LevelUpClose", go.transform, MenuPrefix + "Collect");
        return go;
    }

    /// <summary>
    /// The treasure pop-up's three states (opening, ad offer, reminder question), each with an
    /// Animator holding "Exit".
    /// </summary>
    static GameObject TreasurePrefab(Transform prefabs)
    {
        var go = PopUp("TreasurePopUp", prefabs, MenuPrefix + "Treasure");
        var treasure = go.AddComponent<MenuTreasurePopUpController>();
        treasure.BoxOpenAnimation = Clip("BoxOpen", 1f);
        // The chest starts in BoxClosed; BoxOpen, the clip's name, is its second state.
        treasure.BoxOpenAnimator = Anim(Go("TreasureChest", go.transform), "BoxClosed", treasure.BoxOpenAnimation.name);
        // The audio source goes on the pop-up root itself.
        treasure.FlyAudio = go.AddComponent<AudioSource>();

        // The opening button starts inactive, and its Animator begins in Enter.
        treasure.OpeningGameObject = Button("OpenTreasure", go.transform, MenuPrefix + "OpenTreasure", false);
        Anim(treasure.OpeningGameObject, "Enter", "Exit");
        // Both prize texts start inactive with their Animators in Hidden; the diamond text starts
        // as "1", the coin text empty.
        treasure.PrizeText = Txt("TreasureCoins", go.transform, string.Empty, false);
        Anim(treasure.PrizeText.gameObject, "Hidden", "Enter");
        treasure.PrizeTextDiamond = Txt("TreasureDiamond", go.transform, "1", false);
        Anim(treasure.PrizeTextDiamond.gameObject, "Hidden", "Enter");

        // The ad offer and the reminder below are built alike: an inactive group with an
        // Enter/Exit Animator, a prefixed question, an empty timer text and Yes/No buttons that
        // are not stored.
        treasure.WatchNewGameObject = Go("TreasureWatchAd", go.transform, false);
        Anim(treasure.WatchNewGameObject, "Enter", "Exit");
        Txt(MenuPrefix + "TreasureAd", treasure.WatchNewGameObject.transform, "WATCH AN AD FOR ANOTHER BOX?");
        treasure.TimerText = Txt("TreasureAdTimer", treasure.WatchNewGameObject.transform, string.Empty);
        Button("TreasureAdYes", treasure.WatchNewGameObject.transform, MenuPrefix + "Yes");
        Button("TreasureAdNo", treasure.WatchNewGameObject.transform, MenuPrefix + "No");

        treasure.NotificationGameObject = Go("TreasureReminder", go.transform, false);
        Anim(treasure.NotificationGameObject, "Enter", "Exit");
        Txt(MenuPrefix + "TreasureReminder", treasure.NotificationGameObject.transform, "REMIND ME WHEN THE NEXT BOX IS READY?");
        treasure.TimerNotificationText = Txt("TreasureReminderTimer", treasure.NotificationGameObject.transform, string.Empty);
        Button("TreasureRemindYes", treasure.NotificationGameObject.transform, MenuPrefix + "Yes");
        Button("TreasureRemindNo", treasure.NotificationGameObject.transform, MenuPrefix + "No");
        return go;
    }

    static GameObject SharePrefab(Transform prefabs)
    {
        var go = PopUp("SharePopUp", prefabs, MenuPrefix + "Share");
        var share = go.AddComponent<ShareButton>();
        // The share image is a RawImage on a bare object.
        share.ShareImg = Go("ShareImage", go.transform).AddComponent<RawImage>();
        share.SharePrize = Go("SharePrize", go.transform);
        Txt(MenuPrefix + "SharePrize", share.SharePrize.transform, "SHARE FOR 50 COINS");
        // Both platform buttons are created active, as is the prize group with its prefixed text.
        share.IosShareObject = Button("ShareIos", go.transform, MenuPrefix + "Share");
        share.AndroidShareObject = Button("ShareAndroid", go.transform, MenuPrefix + "Share");
        Button("ShareTwitter", go.transform, null);
        Button("ShareFacebook", go.transform, null);
        Button("ShareClose", go.transform, MenuPrefix + "Close");
        return go;
    }

    static GameObject MissionTriesPrefab(Transform prefabs)
    {
        var go = PopUp("MissionTriesPopUp", prefabs, MenuPrefix + "NoAttempts");
        var tries = go.AddComponent<MissionTriesPopUpController>();
        tries.TimerText = Txt("TriesTimer", go.transform, string.Empty);
        // The ad button starts active and the no-ads variant inactive; the buy and close buttons
        // are not stored.
        tries.AdsButton = Button("TriesAdButton", go.transform, MenuPrefix + "WatchAd");
        tries.NoAdsButton = Button("TriesNoAdButton", go.transform, MenuPrefix + "NoAds", false);
        Button("BuyTriesButton", go.transform, MenuPrefix + "BuyTries");
        var notify = Button("NotifyTriesButton", go.transform, MenuPrefix + "NotifyMe");
        // The notify tick is an inactive child of the notify button.
        tries.NotifyTick = Go("NotifyTick", notify.transform, false);
        Button("TriesClose", go.transform, MenuPrefix + "Close");
        return go;
    }

    static GameObject MissionsCompletedPrefab(Transform prefabs)
    {
        var go = PopUp("MissionsCompletedPopUp", prefabs, MenuPrefix + "AllMissionsDone");
        go.AddComponent<MissionsCompleted>();
        // The "+5" text is not stored on MissionsCompleted.
        Txt("MissionsCompletedPrize", go.transform, "+5");
        Button("MissionsCompletedClose", go.transform, MenuPrefix + "Ok");
        return go;
    }

    /// <summary>
    /// The diamond pop-up of every fifth mission. Its Effect is a prefab of its own (active, in
    /// the container), cloned onto the canvas with a child text.
    /// </summary>
    static GameObject MissionDiamondPrefab(Transform prefabs)
    {
        var go = PopUp("MissionDiamondPopUp", prefabs, MenuPrefix + "MissionDiamond");
        var popUp = go.AddComponent<MissionDiamondPopUp>();
        // The effect is a child of the container, not of the pop-up, so cloning the pop-up does
        // not bring it along; its text starts empty.
        var effect = Go("NewMissionsEffect", prefabs);
        Txt("NewMissionsText", effect.transform, string.Empty);
        popUp.Effect = effect;
        Button("MissionDiamondCollect", go.transform, MenuPrefix + "Collect");
        return go;
    }

    static GameObject CreditsPrefab(Transform prefabs)
    {
        var go = PopUp("CreditsPopUp", prefabs, MenuPrefix + "Credits");
        go.AddComponent<CreditsPopUp>();
        // The credits text has a prefixed name, so the pop-up's localization can replace it.
        Txt(MenuPrefix + "CreditsText", go.transform, "GAME BY THE STUDIO, MUSIC BY THE COMPOSER");
        Button("CreditsStudio", go.transform, null);
        Button("CreditsSoundCloud", go.transform, null);
        Button("CreditsClose", go.transform, MenuPrefix + "Close");
        return go;
    }

    /// <summary>
    /// The language list: LanguagePopUp clones LocaleButton once per supported language inside its
    /// parent.
    /// </summary>
    static GameObject LanguagePrefab(Transform prefabs)
    {
        var go = PopUp("LanguagePopUp", prefabs, MenuPrefix + "Language");
        var popUp = go.AddComponent<LanguagePopUp>();
        var list = Go("LanguageList", go.transform);
        // The template is a Button with a null label plus a LanguageButton; its name text is added
        // separately and its selected marker starts inactive.
        var buttonObject = Button("LocaleButton", list.transform, null);
        var button = buttonObject.AddComponent<LanguageButton>();
        button.LocaleText = Txt("LocaleName", buttonObject.transform, string.Empty);
        button.SelectedObject = Go("LocaleSelected", buttonObject.transform, false);
        button.LangImage = Img("LocaleFlag", buttonObject.transform);
        popUp.LocaleButton = button;
        Button("LanguageClose", go.transform, MenuPrefix + "Close");
        return go;
    }

    static GameObject EndlessUnlockedPrefab(Transform prefabs)
    {
        // Only an EndlessModeUnlockedController and a play button with a prefixed label.
        var go = PopUp("EndlessUnlockedPopUp", prefabs, MenuPrefix + "EndlessUnlocked");
        go.AddComponent<EndlessModeUnlockedController>();
        Button("OpenEndlessButton", go.transform, MenuPrefix + "Play");
        return go;
    }
}
