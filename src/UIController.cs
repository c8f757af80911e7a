/*
 * Runs the game's on-screen interface. It keeps the coin, diamond, life, score, player level and
 * hop counters in step with SaveGame, switches between the home and menu screens and the in-game
 * layout, and spawns popups from prefabs. Awake registers the single instance. Start puts the game
 * into a paused home-menu state, and StartGame, ButtonHome, ButtonMenu, UnPause and the Show
 * methods then move the shared Paused flag and the audio mixer snapshots between play and menu.
 * Update polls SaveGame every frame, rewrites text only when a cached value differs, and sends the
 * Escape key to the first open popup it finds. The Collect methods change saved counts and start
 * pickup animations, and Update runs down their timers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Ricimi;
using System.Collections.Generic;
using System;
using RateUs;
using UnityEngine.Audio;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently woken instance, so other scripts can reach the interface
    /// without a scene lookup.
    /// </summary>
    public static UIController Instance { get; private set; }

    public GameObject MissionMenuPrefab;
    public GameObject ShopMenuPrefab;
    public GameObject ShopMenuPrefabCoins;
    public GameObject ThemeMenuPrefab;
    public GameObject PopUpMenuPrefab;
    public GameObject PlayerLevelUpPrefab;
    public GameObject TreasurePopUpPrefab;
    public GameObject SharePopUpPrefab;
    public GameObject MissionTriesPrefab;
    public MeshRenderer NohopsWarnign;
    public GameObject NoHopsAnimationCenter;
    public GameObject MissionsCompletedPrefab;
    public GameObject WelcomePopUpPrefab;
    public GameObject MissionDiamondPrefab;
    public GameObject CreditsPopUpPrefab;
    public GameObject LanguagePopUpPrefab;
    public GameObject EndlessModeLockedPopUpPrefab;
    public GameObject EndlessModeUnlLockedPopUpPrefab;
    public UltimateMenu UltimateMenuObject;
    public ResumeButton ResumeBtn;
    public GameObject CommonLayout;
    public GameObject IngameLayout;   

    [Header("TUTORIAL")]
    public Text TutorialText;
    public Text TutorialCounterText;

    [Header("INGAME")]
    public Text CurrentScore;
    public Text BestCombo;

    [Header("DIAMOND")]
    public Text DiamondCounter;
    public Animator DiamondAnimator;

    [Header("COIN")]
    public Text CoinCounter;
    public Animator CoinAnimator;

    [Header("LIFE")]
    public Text LifeCounter;
    public Animator LifeAnimator;

    [Header("LEVELS")]
    public Text PlayerLevelText;

    [Header("NO HOPS")]
    public Text AdjustmentCounterText;
    public Animator AdjustmentAnimator;
    /// <summary>
    /// Original colour of the hop counter text, read in Start; _adjustmentColor2 is the same colour
    /// with its red channel forced to 1 and serves as the warning colour.
    /// </summary>
    Color _adjustmentsColor;
    Color _adjustmentColor2;
    public GameObject MoreHopsButton;
    public Text MoreHopsPrizeText;

    [Header("ANIMATIONS")]
    public AnimationClip CoinAnimationCollect;
    public AnimationClip CoinAnimationIdle;
    public AnimationClip LifeAnimationCollect;
    public Text HopRiserCountText;
    public Animator HopRiserAnimator;
    public Text LifeRiserCountText;
    public Animator LifeRiserAnimator;
    public AnimationClip LifeRiserAnimationClip;
    public AnimationClip HopRiserAnimationClip;
    public BonusController Bonuses;

    NotificationController _notificationController;

    [Header("Audio")]
    public AudioMixer Mixer;
    public AudioMixerSnapshot NormalSnapShot;
    public AudioMixerSnapshot MenuSnapShot;
    public AudioMixerSnapshot IngameMenuSnapShot;
    public AudioMixerSnapshot AdSnapShot;

    public Camera UiCamera;

    public Text AchievementText;
    public Animator AchievementAnimator;

    public IngameLayoutController IngameLayoutController { get; private set; }
    public bool Paused { get; private set; }

    /// <summary>
    /// Countdown in seconds, set to the collect clip's length; when Update runs it down to zero or
    /// below, the coin animator goes back to the idle clip.
    /// </summary>
    float _coinAnimTimer;
    Animator _comboAnimator;
    float _diamondAnimTimer;
    float _adjustmentAnimTimer;
    /// <summary>
    /// Lets the first-launch marker check in Update run only once per session.
    /// </summary>
    bool _firstRun;
    bool _fadeMusic;
    Trajectory _trajectory;
    public static string HIGHSCORESTORE = "HSS";
    enum AdjustmentType
    {
        Normal,
        Off,
        Unlimited
    }
    /// <summary>
    /// Chosen in StartGame from the current theme; it decides how UpdateAdjustments draws the hop
    /// counter.
    /// </summary>
    AdjustmentType _adjustmentType;
    /// <summary>
    /// Index into _moreHopPrizes, so it must stay between 0 and 2; MoreHopsButtonAction stops
    /// raising it at 2 and ShowFailed resets it to 0.
    /// </summary>
    int _moreHopsCounter;
    /// <summary>
    /// Coin price of buying more hops, rising with each purchase in a run: 50, then 200, then 500
    /// for every later purchase.
    /// </summary>
    readonly int[] _moreHopPrizes = new int[] { 50, 200, 500 };
    void Awake()
    {
        // Cached once because StartGame and ActivateTrajectory use it later without checking for
        // null.
        _trajectory = FindObjectOfType<Trajectory>();
        Instance = this;                
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Saves PlayerPrefs when the app comes back from pause (pauseStatus false), not when it
        // goes into the background.
        if (!pauseStatus)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The -1 values are sentinels that force Update to fill each counter's text on its first pass;
    /// no real count can equal them.
    /// </summary>
    int _currentLifes = -1;
    int _currentCoins = -1;
    int _currentScore = -1;
    int _bestCombo = -1;
    int _playerLevel = -1;
    int _adjustments = -1;
    int _currentDiamonds = -1;
    void Start()
    {
        // The score text carries its own Animator, which Update replays as a pop effect when the
        // Battle score changes.
        _comboAnimator = CurrentScore.transform.GetComponent<Animator>();
        _adjustmentsColor = AdjustmentCounterText.color;
        _adjustmentColor2 = _adjustmentsColor;
        // With red at full, the warning colour is visibly redder than the original unless the
        // original already has full red.
        _adjustmentColor2.r = 1;

        _notificationController = GetComponent<NotificationController>();
        IngameLayoutController = IngameLayout.GetComponent<IngameLayoutController>();

        // Each session starts with the current copter's life count, a score of zero and ten
        // mission tries, overwriting whatever SaveGame held.
        SaveGame.Instance.LifeCount = CopterContainer.Instance.Current().Lifes;
        SaveGame.Instance.CurrentScore = 0;
        SaveGame.Instance.MissionTriesLeft = 10;

        BestCombo.text = string.Empty;

        IngameLayout.SetActive(false);
        // The game opens paused on the home menu with no resume button, because no run is in
        // progress yet.
        UltimateMenuObject.OpenMenu(MenuType.Home);

        ResumeBtn.ShowResume(false);

        ShowDiamondsUI(true);

        if (DeviceSettings.IsIphoneX)
        {
            // On iPhone X the UI camera is raised by 75 units, keeping its x and z unchanged.
            UiCamera.transform.localPosition = new Vector3(UiCamera.transform.localPosition.x,
                                                            UiCamera.transform.localPosition.y + 75,
                                                            UiCamera.transform.localPosition.z);
        }
        else if (DeviceSettings.IsTablet)
        {
            // On a CanvasScaler, 0 matches width and 1 matches height, so 0.35 scales tablet
            // layouts mostly by screen width.
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0.35f;
        }

        Paused = true;
    }

    void Update()
    {
        // Escape is handled in a fixed priority order and closes only the first thing it finds:
        // credits, language, shop, theme (its inner panels before the popup itself), missions,
        // share, mission tries, mission diamond, treasure, revive, failed and completed screens,
        // then any non-home menu; on the home menu it asks to quit.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!Paused)
            {
                // During play Escape acts like the menu button; the return skips the rest of this
                // frame's update.
                ButtonMenu();
                return;
            }
            else if (FindObjectOfType<CreditsPopUp>())
            {
                FindObjectOfType<CreditsPopUp>().GetComponent<Popup>().Close();
            }
            else if (FindObjectOfType<LanguagePopUp>())
            {
                FindObjectOfType<LanguagePopUp>().GetComponent<Popup>().Close();
            }
            else if (FindObjectOfType<ShopUI>())
            {
                FindObjectOfType<ShopUI>().GetComponent<Popup>().Close();
            }

            else if (FindObjectOfType<ThemeUI>())
            {
                if (FindObjectOfType<ThemeUI>().MoreNeeded.gameObject.activeSelf)
                {
                    FindObjectOfType<ThemeUI>().MoreNeeded.Close();
                }
                else if (FindObjectOfType<ThemeUI>().ThemeDetailsGameObject.activeSelf)
                {
                    FindObjectOfType<ThemeUI>().CloseThemeDetails();
                }
                else
                {
                    FindObjectOfType<ThemeUI>().GetComponent<Popup>().Close();
                }
            }

            else if (FindObjectOfType<MissionsPopUp>())
            {
                FindObjectOfType<MissionsPopUp>().GetComponent<Popup>().Close();
            }

            else if (FindObjectOfType<ShareButton>())
            {
                FindObjectOfType<ShareButton>().GetComponent<Popup>().Close();
                // The share popup needs two closes: the shared Popup component's and the
                // ShareButton's own.
                FindObjectOfType<ShareButton>().Close();
            }

            else if (FindObjectOfType<MissionTriesPopUpController>())
            {
                FindObjectOfType<MissionTriesPopUpController>().GetComponent<Popup>().Close();
            }

            else if (FindObjectOfType<MissionDiamondPopUp>())
            {
                FindObjectOfType<MissionDiamondPopUp>().ClosePopUp();
            }
            else if (FindObjectOfType<MenuTreasurePopUpController>())
            {
                FindObjectOfType<MenuTreasurePopUpController>().GetComponent<Popup>().Close();
                // ShowTreasurePopUp hides the diamond and level panels, so closing the treasure
                // popup shows them again.
                ShowDiamondsUI(true);
            }
            else if (IngameLayoutController.ReviveObject.gameObject.activeSelf)
            {
                IngameLayoutController.ReviveObject.CloseResume();
            }

            else if (FindObjectOfType<LevelFailedUI>())
            {
                FindObjectOfType<LevelFailedUI>().ButtonHome();
            }

            else if (FindObjectOfType<LevelCompletedUI>())
            {
                FindObjectOfType<LevelCompletedUI>().ButtonHome();
            }
            else if (!UltimateMenuObject.IsInHome())
            {
                UltimateMenuObject.OpenMenu(MenuType.Home);
            }
            else if (UltimateMenuObject.IsInHome())
            {
                ShowQuitInfo();
                // Returning here skips this frame's counter refresh while the quit dialog opens.
                return;
            }            
        }
        if (!_firstRun)
        {
            // Stores a first-launch marker only if none exists yet, so the key is written once per
            // install.
            if (!GameDataController.Exists("FirstTimer"))
            {
                GameDataController.Save(true, "FirstTimer");
            }
            _firstRun = true;
        }

        if (SaveGame.Instance != null)
        {
            // The 1-second fade to the normal snapshot runs when _fadeMusic is set and the game is
            // not paused. The flag is set again while paused, so the fade runs once each time play
            // resumes.
            if (!Paused && _fadeMusic)
            {
                NormalSnapShot.TransitionTo(1f);
                _fadeMusic = false;
            }
            else if (Paused)
            {
                _fadeMusic = true;
            }

            UpdateAdjustments();

            // Player level is stored zero-based and shown one-based: a saved level of 4 displays
            // as 5.
            if (_playerLevel != SaveGame.Instance.PlayerLevel)
            {
                _playerLevel = SaveGame.Instance.PlayerLevel;
                PlayerLevelText.text = string.Format("{0}", _playerLevel + 1);
            }

            // Coins, diamonds and lives are read from SaveGame here only once, while the sentinel
            // is still -1; after that only the Collect methods update their cache and text, so
            // changes made to SaveGame elsewhere do not appear here.
            if (_currentCoins == -1)
            {
                _currentCoins = SaveGame.Instance.CoinCount;
                CoinCounter.text = _currentCoins.ToString("000");
            }

            if (_currentDiamonds == -1)
            {
                _currentDiamonds = SaveGame.Instance.DiamondCount;
                DiamondCounter.text = _currentDiamonds.ToString("000");
            }

            if (_currentLifes == -1)
            {
                _currentLifes = SaveGame.Instance.LifeCount;
                LifeCounter.text = _currentLifes.ToString("0");
            }

            // Score is compared every frame, so the text follows any change to
            // SaveGame.CurrentScore; the pop animation plays only in Battle mode.
            if (_currentScore != SaveGame.Instance.CurrentScore)
            {
                CurrentScore.text = SaveGame.Instance.CurrentScore.ToString("0");
                if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
                {
                    _comboAnimator.Play("Enter", -1, 0);
                }
                _currentScore = SaveGame.Instance.CurrentScore;
            }

            if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
            {
                // The best-score label is shown only in Battle mode and is rebuilt only when the
                // current theme's high score changes.
                int highScore = ThemeController.Instance.GetCurrentHighScore();
                if (_bestCombo != highScore)
                {
                    _bestCombo = highScore;
                    if (_bestCombo > 0)
                    {
                        LocalizationLoader.Instance.SetText(BestCombo, "Locale.Best");
                        // SetText first puts the localized label into the text, and the format
                        // then adds the score after it: a label of Best with a high score of 42
                        // gives "Best: 42".
                        BestCombo.text = string.Format("{1}: {0}", _bestCombo, BestCombo.text);
                    }
                    else
                    {
                        // A high score of zero or less hides the label entirely.
                        BestCombo.text = string.Empty;
                    }
                }
            }

            if (_coinAnimTimer > 0)
            {
                _coinAnimTimer -= Time.deltaTime;
                if (_coinAnimTimer <= 0)
                {
                    CoinAnimator.Play(CoinAnimationIdle.name, -1, 0);
                }
            }

            if (_diamondAnimTimer > 0)
            {
                _diamondAnimTimer -= Time.deltaTime;
                if (_diamondAnimTimer <= 0)
                {
                    // The diamond and hop animators use the coin animation clip names, so all
                    // three animator controllers need states with those names.
                    DiamondAnimator.Play(CoinAnimationIdle.name, -1, 0);
                }
            }

            if (_adjustmentAnimTimer > 0)
            {
                _adjustmentAnimTimer -= Time.deltaTime;
                if (_adjustmentAnimTimer <= 0)
                {
                    AdjustmentAnimator.Play(CoinAnimationIdle.name, -1, 0);
                }
            }
        }
    }

    void UpdateAdjustments()
    {
        // Runs every frame from Update; only the Normal case tracks the saved hop count, while Off
        // and Unlimited draw fixed states.
        switch (_adjustmentType)
        {
            case AdjustmentType.Normal:
                if (_adjustments != SaveGame.Instance.Adjustments)
                {
                    // When hops drop to exactly 2 the warning sound plays once and the buy button
                    // is offered at the current tier price, but only if coins are strictly greater
                    // than that price; checking that the button is not already shown keeps this
                    // from repeating.
                    if (SaveGame.Instance.Adjustments == 2 && !MoreHopsButton.activeSelf)
                    {
                        AudioController.Instance.Play(AudioTag.AudioTagEffect.Warning2);
                        MoreHopsPrizeText.text = string.Format("{0}", _moreHopPrizes[_moreHopsCounter]);
                        MoreHopsButton.SetActive(SaveGame.Instance.CoinCount > _moreHopPrizes[_moreHopsCounter]);
                    }
                    _adjustments = SaveGame.Instance.Adjustments;
                    // Two-digit format, so 7 shows as 07 and 12 as 12.
                    AdjustmentCounterText.text = string.Format("{0:00}", _adjustments);

                    // Going back above 2 hops, for example after a purchase, clears the warning
                    // tint, colour, centre animation and buy button.
                    if (_adjustments > 2)
                    {
                        MoreHopsButton.SetActive(false);
                        NohopsWarnign.material.SetColor("_TintColor", Color.clear);
                        AdjustmentCounterText.color = _adjustmentsColor;
                        NoHopsAnimationCenter.SetActive(false);
                    }
                }

                // With 1 or 2 hops left the counter flashes every frame: the sign of sin(time*10)
                // flips about every 0.31 seconds, swapping between the normal and warning colours,
                // and the warning mesh tint follows the text.
                if (_adjustments > 0 && _adjustments < 3)
                {
                    NoHopsAnimationCenter.SetActive(false);
                    AdjustmentCounterText.color = (Mathf.Sin(Time.time * 10) < 0f) ? _adjustmentColor2 : _adjustmentsColor;
                    NohopsWarnign.material.SetColor("_TintColor", AdjustmentCounterText.color);
                }
                else if (_adjustments == 0)
                {
                    // At zero hops the counter shows a dash in the warning colour and the centre
                    // animation turns on.
                    NoHopsAnimationCenter.SetActive(true);
                    AdjustmentCounterText.color = _adjustmentColor2;
                    NohopsWarnign.material.SetColor("_TintColor", AdjustmentCounterText.color);
                    AdjustmentCounterText.enabled = true;
                    AdjustmentCounterText.text = "-";
                }

                break;
            case AdjustmentType.Off:
                // Themes without swipes show the same dash and warning colour as zero hops, on
                // every frame.
                AdjustmentCounterText.color = _adjustmentColor2;
                NohopsWarnign.material.SetColor("_TintColor", AdjustmentCounterText.color);
                AdjustmentCounterText.enabled = true;
                AdjustmentCounterText.text = "-";
                break;
            case AdjustmentType.Unlimited:
                // Unlimited mode only makes sure the no-hops centre animation is off; the counter
                // panel itself is hidden in StartGame.
                if (NoHopsAnimationCenter.activeSelf)
                {
                    NoHopsAnimationCenter.SetActive(false);
                }
                break;
        }
    }

    public void MoreHopsButtonAction()
    {
        // Coins must be strictly greater than the price, so exactly 50 coins cannot buy the first
        // tier; with 60 coins, a purchase leaves 10 and raises the next price to 200.
        if (SaveGame.Instance.CoinCount > _moreHopPrizes[_moreHopsCounter])
        {
            // Spending is done by passing a negative amount to the coin collect method, which also
            // refreshes the coin text.
            CollectCoinAnimate(-_moreHopPrizes[_moreHopsCounter]);
            if (_moreHopsCounter < 2)
            {
                _moreHopsCounter++;
            }
            // Each purchase adds 10 hops, whatever its tier.
            CollectAdjustmentAnimate(10);
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
        }
    }

    public void CollectAdjustmentAnimate(int count = 1)
    {
        // The collect animation and the +N riser play only while the counter panel is visible, but
        // the saved count and idle timer change either way.
        if (AdjustmentCounterText.transform.parent.gameObject.activeSelf)
        {
            AdjustmentAnimator.Play(CoinAnimationCollect.name, -1, 0);
        }
        _adjustmentAnimTimer = CoinAnimationCollect.length;
        SaveGame.Instance.Adjustments += count;
        // Only gains show a riser; a negative count lowers hops with no riser.
        if (count > 0 && AdjustmentCounterText.transform.parent.gameObject.activeSelf)
        {
            HopRiserCountText.text = string.Format("+{0}", count);
            HopRiserAnimator.Play(HopRiserAnimationClip.name, -1, 0);
        }
    }

    public void CollectCoinAnimate(int count = 1)
    {
        // Also used with negative counts for spending; the total is not clamped, so callers must
        // make sure enough coins are held.
        CoinAnimator.Play(CoinAnimationCollect.name, -1, 0);
        _coinAnimTimer = CoinAnimationCollect.length;
        SaveGame.Instance.CoinCount += count;
        if (SaveGame.Instance.CoinCount != _currentCoins)
        {
            _currentCoins = SaveGame.Instance.CoinCount;
            // Three-digit minimum format: 7 shows as 007, and 1234 shows in full.
            CoinCounter.text = _currentCoins.ToString("000");
        }
    }

    public void CollectDiamondAnimate(int count = 1)
    {
        DiamondAnimator.Play(CoinAnimationCollect.name, -1, 0);
        _diamondAnimTimer = CoinAnimationCollect.length;
        SaveGame.Instance.DiamondCount += count;
        if (SaveGame.Instance.DiamondCount != _currentDiamonds)
        {
            _currentDiamonds = SaveGame.Instance.DiamondCount;
            DiamondCounter.text = _currentDiamonds.ToString("000");
        }
    }

    /// <summary>
    /// The default of -1 removes one life.
    /// </summary>
    public void CollectLife(int count = -1)
    {
        if (LifeAnimator.transform.parent.gameObject.activeSelf)
        {
            LifeAnimator.Play(LifeAnimationCollect.name, -1, 0);
            // Gains get an explicit plus sign; losses show the number's own minus sign, so 2 gives
            // +2 and -1 gives -1.
            LifeRiserCountText.text = string.Format("{0}{1}", count > 0 ? "+" : string.Empty, count);
            LifeRiserAnimator.Play(LifeRiserAnimationClip.name, -1, 0);
        }
        SaveGame.Instance.LifeCount += count;
        if (SaveGame.Instance.LifeCount != _currentLifes)
        {
            _currentLifes = SaveGame.Instance.LifeCount;
            LifeCounter.text = _currentLifes.ToString("0");
        }
    }

    public void ShowAchievementNotification(string text)
    {
        // The text is upper-cased before display, and the notification clip restarts from its
        // beginning on every call.
        AchievementText.text = text.ToUpper();
        AchievementAnimator.Play("AchievementNotification", -1, 0);
    }

    /// <summary>
    /// Builds every popup: the instance is created at zero scale, placed under this canvas without
    /// keeping its world position, and left inactive; callers then activate it and call Open.
    /// </summary>
    Popup CreatePopUp(GameObject popupPrefab)
    {
        var popupObject =
            (GameObject)Instantiate(popupPrefab);
        popupObject.SetActive(true);
        popupObject.transform.localScale = Vector3.zero;
        popupObject.transform.SetParent(transform, false);
        popupObject.SetActive(false);
        return popupObject.GetComponent<Popup>();
    }

    public void StartGame(GameModeController.GameMode mode)
    {
        // The game mode is set first, because ShowDiamondsUI at the end reads it to decide whether
        // lives are shown.
        GameModeController.Instance.SetGameMode(mode);

        IngameLayout.SetActive(true);

        Paused = false;

        // NoSwipes takes precedence over UnlimitedSwipes; a theme with neither uses the normal
        // limited counter.
        _adjustmentType = ThemeController.Instance.GetCurrent().NoSwipes ?
            AdjustmentType.Off :
            ThemeController.Instance.GetCurrent().UnlimitedSwipes ? AdjustmentType.Unlimited : AdjustmentType.Normal;

        // Button visibility uses the theme-based type, worked out before mission mode changes the
        // type to Unlimited below.
        MoreHopsButton.SetActive(_adjustmentType == AdjustmentType.Normal && SaveGame.Instance.CoinCount > _moreHopPrizes[_moreHopsCounter]);

        if (mode == GameModeController.GameMode.Missions)
        {
            ThemeController.Instance.ActivateMissionTheme();
            // Mission mode pauses again through ShowLevelDescription, so play waits until the
            // description screen is dismissed.
            ShowLevelDescription(true);
            _adjustmentType = AdjustmentType.Unlimited;
            AudioController.Instance.PlayMusic(AudioTag.AudioTagMusic.MissionMode);
            // Missions take the trajectory setting from the current mission; other modes show it
            // unless the theme disables swipes.
            _trajectory.Activate(MissionController.Instance.GetCurrent().IsTrajectoryEnabled);
        }
        else
        {
            AudioController.Instance.PlayMusic(AudioTag.AudioTagMusic.ComboMode);
            _trajectory.Activate(!ThemeController.Instance.GetCurrent().NoSwipes);
        }

        // The hop counter panel is hidden only in Unlimited mode, which also stops the hop collect
        // animation and riser.
        AdjustmentCounterText.transform.parent.gameObject.SetActive(_adjustmentType != AdjustmentType.Unlimited);

        ShowDiamondsUI(false);
    }

    /// <summary>
    /// Same as ButtonMenu except it opens the home menu instead of the copter menu.
    /// </summary>
    public void ButtonHome()
    {
        IngameLayout.SetActive(false);
        UltimateMenuObject.OpenMenu(MenuType.Home);

        ResumeBtn.ShowResume(true);

        Paused = true;

        FadeToIngameMenuMusic();

        ShowDiamondsUI(true);

        UpdateReviewRequest();
    }

    private void UpdateReviewRequest()
    {
        // The review request fires once per install, after mission progress passes 15; the flag is
        // saved first, so later calls skip the request.
        if (SaveGame.Instance.MissionProgress > 15 && !GameDataController.Exists("RevRequDone"))
        {
            GameDataController.Save(true, "RevRequDone");
            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.RequestReview);
            IOSReviewRequest.RequestReview();
        }
    }

    public void ButtonMenu()
    {
        IngameLayout.SetActive(false);
        UltimateMenuObject.OpenMenu(MenuType.Copters);

        ResumeBtn.ShowResume(true);

        Paused = true;

        FadeToIngameMenuMusic();

        ShowDiamondsUI(true);

        UpdateReviewRequest();
    }

    public void PauseForScore(bool pause)
    {
        // Unlike the menu methods, this only changes Paused and hides bonuses when pausing; layout
        // and music stay as they are.
        Paused = pause;
        if (pause)
        {
            Bonuses.HideBonuses();
        }
    }

    /// <summary>
    /// Closes the menu and restores music but leaves Paused and the in-game layout alone; UnPause
    /// is the method that actually resumes play.
    /// </summary>
    public void Resume()
    {
        NormalSnapShot.TransitionTo(0.75f);
        UltimateMenuObject.Close();
        ShowDiamondsUI(false);
    }

    public void UpdateGameMode()
    {
        IngameLayoutController.UpdateLayout();
    }

    public void UnPause()
    {
        Paused = false;
        NormalSnapShot.TransitionTo(0.75f);
        IngameLayout.SetActive(true);

        ShowDiamondsUI(false);

        ResumeBtn.ShowResume(false);
    }

    public void ShowFailed(bool enable, bool overrideRevive = false)
    {
        // Resets the more-hops price to its first tier on both showing and hiding the failed
        // screen.
        _moreHopsCounter = 0;

        Paused = enable;
        IngameLayoutController.ShowFailed(enable, overrideRevive);

        if (!enable)
        {
            FadeToIngameMusic();
        }
        else
        {
            FadeToIngameMenuMusic();
        }

        ShowDiamondsUI(false);
    }

    public void ShowLevelDescription(bool enable)
    {
        Paused = enable;
        IngameLayoutController.ShowDescription(enable);

        ShowDiamondsUI(false);

        if (enable)
        {
            // When no MissionController exists, the description is still shown and only the
            // analytics event is skipped.
            if (MissionController.Instance == null)
            {
                return;
            }

            var missionNumber = MissionController.Instance.GetNumber(MissionController.Instance.GetCurrent());
            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.MissioModeStart,
                new Dictionary<string, object>()
                {
                    { "mission", missionNumber }
                });                
        }
    }

    public void ActivateTrajectory(bool enableTrajectory)
    {
        _trajectory.Activate(enableTrajectory);
    }

    public void ShowLevelCompleted(bool enable)
    {
        Paused = enable;
        IngameLayoutController.ShowCompleted(enable);
        ShowDiamondsUI(false);
    }

    public void ShowScores(bool makeReset = false)
    {
        IngameLayoutController.ScoreController.ShowScores(makeReset);
    }

    public void UpdateScores()
    {
        // Missions update the mission panel; every other mode updates the score panel.
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            IngameLayoutController.MissionModeObject.GetComponent<MissionUI>().UpdateMission();
        }
        else
        {
            IngameLayoutController.NormalModeObject.GetComponent<ScoreUI>().UpdateScore();
        }
    }

    public void FadeToAdMusic()
    {
        AdSnapShot.TransitionTo(0.5f);
    }

    public void FadeToIngameMenuMusic()
    {
        IngameMenuSnapShot.TransitionTo(0.5f);
    }

    public void FadeToIngameMusic()
    {
        NormalSnapShot.TransitionTo(0.5f);
    }

    public void ButtonShop(bool coinShop = false)
    {
        // Only one shop can be open at a time; a second request while one exists is ignored.
        if (FindObjectOfType<ShopUI>() != null)
        {
            return;
        }

        Popup shopPopup = CreatePopUp(coinShop ? ShopMenuPrefabCoins : ShopMenuPrefab);
        shopPopup.gameObject.SetActive(true);
        shopPopup.Open();
    }

    public void ButtonTheme()
    {
        // The theme and mission popups pause the game, while most other popups leave Paused
        // unchanged.
        Paused = true;
        Popup themePopup = CreatePopUp(ThemeMenuPrefab);
        themePopup.gameObject.SetActive(true);
        themePopup.Open();
    }

    public void ButtonMissions()
    {
        Paused = true;
        Popup themePopup = CreatePopUp(MissionMenuPrefab);
        themePopup.gameObject.SetActive(true);
        themePopup.Open();
    }

    public void ButtonPopUp(string text)
    {
        Popup popUp = CreatePopUp(PopUpMenuPrefab);
        popUp.GetComponent<GenericPopUp>().SetText(text);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowDiamondsUI(bool show)
    {
        // The diamond and level panels share one switch, and the lives panel takes the opposite
        // state.
        DiamondCounter.transform.parent.gameObject.SetActive(show);
        PlayerLevelText.transform.parent.gameObject.SetActive(show);

        bool showLives = !show;

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Tutorial)
        {
            // Tutorial mode never shows lives, whatever is asked for.
            showLives = false;
        }

        LifeCounter.transform.parent.gameObject.SetActive(showLives);
    }

    public void ShowTreasurePopUp(MenuTreasurePopUpController.TreasureState state)
    {
        Popup popUp = CreatePopUp(TreasurePopUpPrefab);
        popUp.GetComponent<MenuTreasurePopUpController>().SetState(state);
        popUp.gameObject.SetActive(true);
        popUp.Open();
        ShowDiamondsUI(false);
    }

    public void ShowMissionsCompleted()
    {
        ShowDiamondsUI(true);

        Popup popUp = CreatePopUp(MissionsCompletedPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    IEnumerator ShowWelcomeScreen()
    {
        float timer = 0;
        // Waits at least 2.5 seconds of frame time before the welcome popup opens with its sound.
        while (timer <= 2.5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
        Popup popUp = CreatePopUp(WelcomePopUpPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowMissionDiamondPopUp()
    {
        Popup popUp = CreatePopUp(MissionDiamondPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowPlayerLevelUp()
    {
        Popup popUp = CreatePopUp(PlayerLevelUpPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowSharePopUp()
    {
        // Asks RenderShareImage for a capture before the popup opens.
        RenderShareImage.Instance.TakeShot = true;
        AudioController.Instance.Play(AudioTag.AudioTagEffect.ShareButton);
        Paused = true;
        Popup popUp = CreatePopUp(SharePopUpPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowMissionTriesPopUp()
    {
        Popup popUp = CreatePopUp(MissionTriesPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void SetNotificationController(bool show, NotificationController.NotificationType type)
    {
        if (show)
        {
            _notificationController.ShowNotification(type);
        }
        else
        {
            _notificationController.ClearNotification(type);
        }
    }

    public void ShowCreditsPopUp()
    {
        Popup popUp = CreatePopUp(CreditsPopUpPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowLanguagePopUp()
    {
        Popup popUp = CreatePopUp(LanguagePopUpPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowEndlessModeLockedPopUp()
    {
        Popup popUp = CreatePopUp(EndlessModeLockedPopUpPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ShowEndlessModeUnlockedPopUp()
    {
        // The unlocked popup is skipped when the localized Locale.Unlocked text has no characters.
        if ((LocalizationLoader.Instance.GetText("Locale.Unlocked").Length <= 0)) return;

        Popup popUp = CreatePopUp(EndlessModeUnlLockedPopUpPrefab);
        popUp.gameObject.SetActive(true);
        popUp.Open();
    }

    public void ForceOpenEndlessMode()
    {
        ButtonTheme();
        // ButtonTheme creates the theme popup at once; the coroutine then picks the first theme
        // about half a second later.
        StartCoroutine(ShowFirstTheme());
    }

    private IEnumerator ShowFirstTheme()
    {
        float timer = 0;
        while (timer <= 0.5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        ThemeUI themes = FindObjectOfType<ThemeUI>();
        // FindObjectOfType returns null if the theme popup has already closed, in which case this
        // line throws.
        themes.ChangeObject(ThemeController.Instance.GetFirst());
    }

    void ShowQuitInfo()
    {
        // Before asking to quit, Android notifications are scheduled through the menu treasure, if
        // one is in the scene.
        if (FindObjectOfType<MenuTreasure>() != null)
        {
            FindObjectOfType<MenuTreasure>().CreateAndroidNotifications();
        }
        AndroidDialog dialog = AndroidDialog.Create(
            LocalizationLoader.Instance.GetText("Locale.Exit"),
            LocalizationLoader.Instance.GetText("Locale.QuitGame"),
            LocalizationLoader.Instance.GetText("Locale.Yes"),
            LocalizationLoader.Instance.GetText("Locale.No")
            );
        // The answer comes back later through this event, so the method returns before the player
        // chooses.
        dialog.ActionComplete += OnDialogClose;
    }

    void OnDialogClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                // Only YES quits; NO and any other result leave the game running on the home menu.
                Application.Quit();
                break;

            case AndroidDialogResult.NO:
                break;
        }
    }
}
