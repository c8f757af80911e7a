/*
 * Drives the screen shown after a failed run, with one of two layouts picked on enable by the
 * current game mode. In Missions mode it resets the mission scene and shows level progress. In
 * Battle mode it awards experience from the score, shows score, best and three star thresholds,
 * and rewinds a side-scrolling theme. Update then plays a two-phase experience bar animation and,
 * when it ends, reveals the continue button or the mission box. Home, retry and close handlers
 * share the _closing flag so only one exit runs, and each exit waits 0.25 seconds before hiding
 * the screen and showing an interstitial ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelFailedUI : MonoBehaviour
{
    public Text HsRankText;
    public GameObject MissionModeDetailsBox;
    public Text LevelFailedDetails;
    public Text ComboText;
    public Text ComboBestText;
    public Text LevelNameText;
    public PlayerLevelFiller LevelFiller;
    public GameObject ContinueButton;
    public GameObject NewRecordObject;
    public GameObject ComboModeBox;
    public GameObject MissionModeBox;
    public Text TriesLeftText;
    public GameObject[] ThreeStars;
    public Text[] StarLimitTexts;
    public Text TimerText;
    private float _startFill;
    /// <summary>
    /// Set by ButtonHome and Close, and cleared when their coroutine finishes or on the next
    /// OnEnable; while it is true, further exit taps are ignored.
    /// </summary>
    private bool _closing;
    /// <summary>
    /// Countdown shared by both Update phases: first a short delay, then a value running from 1 to
    /// 0 that is fed to the level bar.
    /// </summary>
    private float _fillTimer;
    /// <summary>
    /// Multiplier on Time.deltaTime for _fillTimer, recomputed in OnEnable from the level filler's
    /// start value.
    /// </summary>
    private float _speed = 0.75f;
    /// <summary>
    /// 0 while the initial delay runs, 1 while the bar fills.
    /// </summary>
    private int _waiting;
    private bool _givePlayerLevel;
    private CopterController copter;
    private int _triesLeft;
    private CoinGrid _coinGrid;
    private float _timer;

    private void Awake()
    {
        NewRecordObject.SetActive(false);
        copter = FindObjectOfType<CopterController>();
        _coinGrid = FindObjectOfType<CoinGrid>();
    }

    private void OnEnable()
    {
        // Without a MissionController nothing is reset or shown, so the values from the previous
        // enable stay in place.
        if (MissionController.Instance == null)
        {
            return;
        }
        GameModeController.Instance.ReviveUsed = false;
        _closing = false;
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            var current = MissionController.Instance.GetCurrent();
            var details = MissionController.Instance.GetDetails(current.Type);
            // Missing mission details leave the screen as it was before, since none of the panels
            // below get switched.
            if (details == null)
            {
                return;
            }
            LocalizationLoader.Instance.SetText(LevelNameText, "Locale.Mission");
            LevelNameText.text = string.Format("{0} {1}", LevelNameText.text, MissionController.Instance.GetLevel());
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Resetting);
            ComboModeBox.SetActive(false);
            // A 0.01 delay, instead of Battle's 0.1, makes the bar start almost at once.
            _fillTimer = 0.01f;
            _waiting = 0;
            // Mission failures grant no experience, so the filler gets 0 gained. A larger returned
            // start value gives a slower bar: for example, 0.5 yields 1.5 × 0.6 = 0.9.
            _speed = 1.5f * (1.1f - LevelFiller.SetStartValues(SaveGame.Instance.PlayerExperiense, 0));
            _triesLeft = SaveGame.Instance.MissionTriesLeft;
            // Two-digit level out of the mission total; level 3 of 12 shows 03/12.
            LevelFailedDetails.text = string.Format("{0:00}/{1:00}", MissionController.Instance.GetLevel(),
                MissionController.Instance.Missions.Count);
            MissionModeDetailsBox.SetActive(true);
            // Both result panels start hidden; ShowContinueButton reveals the right one once the
            // bar finishes.
            ContinueButton.SetActive(false);
            MissionModeBox.SetActive(false);
            if (current.Type == MissionController.MissionType.Collect)
            {
                _coinGrid.ResetCollectMode();
            }
            copter.ChangeTheme(ThemeController.Instance.GetCurrent().ThemeRoot);
        }
        else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            // Only side-scrolling themes are rewound. The scroller and each BuildingRandomizer
            // under the theme root are reset before the copter is rethemed.
            if (ThemeController.Instance.GetCurrent().SideScrolling)
            {
                SideScroller.Instance.Reset();
                var current = ThemeController.Instance.GetCurrent().ThemeRoot;
                var randomizers = current.GetComponentsInChildren<BuildingRandomizer>();
                for (int i = 0; i < randomizers.Length; i++)
                {
                    randomizers[i].ResetPosition(true);
                }
                copter.ChangeTheme(current);
            }
            ContinueButton.SetActive(false);
            MissionModeBox.SetActive(false);
            MissionModeDetailsBox.SetActive(false);
            ComboModeBox.SetActive(true);

            // Captured before the award below, so the level filler animates from the old total by
            // the gained amount.
            var playerExperience = SaveGame.Instance.PlayerExperiense;
            ThemeController.Instance.AddToAverage();
            // Experience is twice the score squared, scaled by the theme multiplier and by 1.5 for
            // an Experience-bonus copter, then floored. Score 10 gives 200; with a 1.5 multiplier
            // that becomes 300, and 450 with the bonus.
            var newExperience = SaveGame.Instance.CurrentScore * SaveGame.Instance.CurrentScore * 2;
            var scaledExperience = newExperience * ThemeController.Instance.GetCurrentExperienceMultiplier();
            scaledExperience *= CopterContainer.Instance.Current().BonusType == CopterContainer.CopterBonusType.Experience ? 1.5f : 1f;
            newExperience = Mathf.FloorToInt(scaledExperience);
            SaveGame.Instance.PlayerExperiense += newExperience;

            // The best is whichever is higher: the run's score or the theme's stored high score.
            var newComboHighScore = Mathf.Max(SaveGame.Instance.CurrentScore, ThemeController.Instance.GetCurrentHighScore());

            LocalizationLoader.Instance.SetText(LevelNameText, ThemeController.Instance.GetCurrent().ThemeName);
            LevelNameText.text = string.Format("{0}  {1}", LevelNameText.text, ThemeController.Instance.GetCurrent().ThemeNameDetails);

            _speed = 1.5f * (1.1f - LevelFiller.SetStartValues(playerExperience, newExperience));
            // Clamped so the bar is never slower than 0.5. A return of 0.9 gives 0.3, which is
            // raised to 0.5, so the 1-to-0 fill takes two seconds.
            _speed = Mathf.Max(0.5f, _speed);
            LocalizationLoader.Instance.SetText(ComboText, "Locale.Score");
            ComboText.text = string.Format("{0} {1}", ComboText.text, SaveGame.Instance.CurrentScore);
            LocalizationLoader.Instance.SetText(ComboBestText, "Locale.Best");
            ComboBestText.text = string.Format("{0} {1}", ComboBestText.text, newComboHighScore);

            var currentTheme = ThemeController.Instance.GetCurrent();
            // Each of the three stars is lit when the best reaches its limit; an unlit star shows
            // the limit still needed. A best of 40 with limits 30, 50 and 80 lights one star and
            // shows 50 and 80.
            for (int i = 0; i < 3; i++)
            {
                if (newComboHighScore >= currentTheme.ComboStarLimits[i])
                {
                    ThreeStars[i].SetActive(true);
                    StarLimitTexts[i].text = "";
                }
                else
                {
                    ThreeStars[i].SetActive(false);
                    StarLimitTexts[i].text = string.Format("{0}", currentTheme.ComboStarLimits[i]);
                }
            }
            _fillTimer = 0.1f;
            _waiting = 0;

            // True whenever the run's score is at least the stored high score, ties included.
            if (newComboHighScore == SaveGame.Instance.CurrentScore)
            {
                NewRecordObject.SetActive(true);
            }
            else
            {
                NewRecordObject.SetActive(false);
            }

            // Placeholder until SetScore supplies the leaderboard rank.
            HsRankText.text = "...";
        }
    }

    internal void Update()
    {
        // With _waiting at 0, the timer only counts the delay down and then resets to 1. With
        // _waiting at 1, each frame passes the shrinking value to the level bar.
        if (_fillTimer > 0)
        {
            _fillTimer -= Time.deltaTime * _speed;
            if (_waiting == 0)
            {
                if (_fillTimer <= 0)
                {
                    _waiting = 1;
                    _fillTimer = 1f;
                }
                return;
            }
            LevelFiller.UpdateFill(_fillTimer);
            // The timer is now at or below zero, so the outer check fails next frame and the
            // coroutine starts only once per enable.
            if (_fillTimer <= 0)
            {
                // An extra second is waited when the bar crossed into a new level.
                StartCoroutine(ShowContinueButton(LevelFiller.LevelingUp ? 1f : 0f));
            }
        }
    }

    /// <summary>
    /// Waits waitTime seconds of frame time, then shows the continue button in Battle mode or the
    /// mission box in any other mode.
    /// </summary>
    internal IEnumerator ShowContinueButton(float waitTime)
    {
        if (waitTime > 0f)
        {
            var timer = 0f;
            while (timer <= waitTime)
            {
                timer += Time.deltaTime;
                yield return null;
            }
        }
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            ContinueButton.SetActive(true);
        }
        else
        {
            MissionModeBox.SetActive(true);
        }
        _timer = 0;
    }

    public void ButtonHome()
    {
        // Ignores taps while an exit is already in progress or while the screen is inactive.
        if (_closing || !gameObject.activeSelf)
        {
            return;
        }
        _closing = true;
        SaveGame.Instance.ClearMissionValues();
        StartCoroutine(WaitAndHome());
        MissionGenerator.Instance.HideHome = true;
    }

    public void ButtonMissionRetry()
    {
        // Retrying needs a remaining try; otherwise the tries pop-up opens and this screen stays
        // up.
        if (SaveGame.Instance.MissionTriesLeft > 0)
        {
            MissionGenerator.Instance.StartMissions();
            Close();
        }
        else
        {
            UIController.Instance.ShowMissionTriesPopUp();
        }
    }

    public void ButtonGameCenter()
    {
        // Battle opens the current theme's leaderboard; every other mode uses the fixed Mission
        // board.
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            GameCenter.Instance.ShowLeaderboardsUI(ThemeController.Instance.GetCurrent().LeaderBoardId);
        }
        else
        {
            GameCenter.Instance.ShowLeaderboardsUI("Mission");
        }
    }

    public void Close()
    {
        // Shares the _closing guard with ButtonHome, so the two exits cannot both run.
        if (_closing || !gameObject.activeSelf)
        {
            return;
        }
        _closing = true;
        SaveGame.Instance.ClearMissionValues();
        // Before closing, the copter moves to another helipad, lives are collected by the copter's
        // life count and mission progress is cleared.
        copter.RandomOtherHelipad();
        UIController.Instance.CollectLife(CopterContainer.Instance.Current().Lifes);
        MissionController.Instance.ClearProgress();
        StartCoroutine(WaitAndClose());
    }

    public void SetScore(long scoreLongScore, int scoreRank)
    {
        // A rank of 0 or below shows #-, and rank 5 shows #5.
        HsRankText.text = scoreRank > 0 ? string.Format("#{0}", scoreRank) : "#-";
    }

    /// <summary>
    /// Waits about 0.25 seconds, hides the failed screen, shows the level description in Missions
    /// mode, plays an interstitial and resets the score. Clearing _closing last re-arms the exit
    /// buttons.
    /// </summary>
    internal IEnumerator WaitAndClose()
    {
        var timer = 0f;
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        UIController.Instance.ShowFailed(false, false);
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            UIController.Instance.ShowLevelDescription(true);
        }

        UnityAdsIntegration.Instance.ShowInterstitial();
        SaveGame.Instance.CurrentScore = 0;
        _closing = false;
    }

    /// <summary>
    /// Same 0.25 second delay as WaitAndClose, but it hands over to the home screen instead of
    /// showing the level description.
    /// </summary>
    internal IEnumerator WaitAndHome()
    {
        var timer = 0f;
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        UIController.Instance.ShowFailed(false);
        SaveGame.Instance.CurrentScore = 0;
        UIController.Instance.ButtonHome();

        UnityAdsIntegration.Instance.ShowInterstitial();
        _closing = false;
    }
}
