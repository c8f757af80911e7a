/*
 * Drives the theme details panel, which renders one theme's name, requirements, rank, best score,
 * bonus, difficulty and stars. The panel offers unlock, play, tutorial and leaderboard actions for
 * that theme. _currentTheme is the theme on display: ChangeObject replaces it and reopens the
 * panel, and the button handlers act on it. Unlocking checks the level, landing and diamond
 * requirements in turn before spending diamonds through ThemeController. Play and tutorial first
 * switch the scene, then after a short delay reset the run state, start the game in the matching
 * mode and close the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeUI : MonoBehaviour
{
    public GameObject ThemeDetailsGameObject;
    public Text HeaderText;
    public Text HeaderTextSmall;
    public Image ThemeImage;
    public Text PlayerLevelText;
    public Text UnlockPrizeText;
    public Text UnlockLandingText;
    public Text RankingText;
    public Text HihgScoreText;
    public Text ExperienseBonusText;
    public Image[] DifficultyImages;
    public GameObject UnlockDetails;
    public GameObject HighScoreDetails;
    public GameObject UnlockButton;
    public GameObject PlayButton;
    public GameObject GameCenterButton;
    public GameObject DiamondLock;
    public GameObject PlayerLevelLock;
    public GameObject LandingLock;
    public ThemeUIMoreNeeded MoreNeeded;
    public GameObject StarBox;
    public GameObject[] ThreeStars;
    public Text[] StarLimitTexts;

    public Color ColorOn, ColorOff;

    /// <summary>
    /// Theme shown in the panel and acted on by the buttons; it is set to Tutorial once the
    /// tutorial is opened.
    /// </summary>
    private ThemeController.Theme _currentTheme;
    /// <summary>
    /// Blocks a second close request while the close animation runs.
    /// </summary>
    private bool _themeDetailsClosing;

    // Use this for initialization
    internal void Start()
    {
        _currentTheme = ThemeController.Instance.GetCurrent();
        if (_currentTheme.Equals(ThemeController.Instance.Tutorial))
            _currentTheme = ThemeController.Instance.GetFirst();
        SetTheme(_currentTheme);
    }

    private void SetTheme(ThemeController.Theme theme)
    {
        LocalizationLoader.Instance.SetText(HeaderText, theme.ThemeName);
        HeaderTextSmall.text = theme.ThemeNameDetails.ToUpper();
        PlayerLevelText.text = string.Format("{0}", theme.PlayerLevel);
        UnlockPrizeText.text = string.Format("X {0}", theme.Prize);
        UnlockLandingText.text = string.Format("X {0}", theme.LandingLevel);
        LocalizationLoader.Instance.SetText(RankingText, "Locale.Rank");
        // A rank of 0 or less shows the localized label followed by a dash; rank 12 shows the
        // label followed by 12.
        RankingText.text = theme.Ranking <= 0 ? string.Format("{0}-", RankingText.text) : string.Format("{0}{1}", RankingText.text, theme.Ranking);
        LocalizationLoader.Instance.SetText(HihgScoreText, "Locale.Best");
        // With no best score yet, the text is emptied.
        HihgScoreText.text = theme.HighScore <= 0
            ? string.Empty
            : string.Format("{0}: {1}", HihgScoreText.text, theme.HighScore);
        if (theme.ExperienceBonus > 0)
        {
            LocalizationLoader.Instance.SetText(ExperienseBonusText, "Locale.Bonus");
            // A bonus of 15 shows as +15% followed by the localized label; the whole row is hidden
            // when there is no bonus.
            ExperienseBonusText.text = string.Format("+{0}% {1}", theme.ExperienceBonus, ExperienseBonusText.text);
            ExperienseBonusText.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            ExperienseBonusText.transform.parent.gameObject.SetActive(false);
        }
        GameCenterButton.SetActive(!theme.IsLocked);
        UnlockDetails.SetActive(theme.IsLocked);
        HighScoreDetails.SetActive(!theme.IsLocked);
        DiamondLock.SetActive(theme.Prize > 0);
        PlayerLevelLock.SetActive(theme.PlayerLevel > 0);
        LandingLock.SetActive(theme.LandingLevel > 0);
        for (int i = 0; i < DifficultyImages.Length; i++)
            DifficultyImages[i].color = theme.Difficulty > i ? ColorOn : ColorOff;
        StarBox.SetActive(!theme.IsLocked);
        // The count of three is fixed, so ComboStarLimits, ThreeStars and StarLimitTexts each need
        // at least three entries. A met limit lights its star, and an unmet one shows its
        // threshold instead.
        if (!theme.IsLocked && theme.ComboStarLimits != null)
            for (int i = 0; i < 3; i++)
            {
                if (theme.HighScore >= theme.ComboStarLimits[i])
                {
                    ThreeStars[i].SetActive(true);
                    StarLimitTexts[i].text = string.Empty;
                }
                else
                {
                    ThreeStars[i].SetActive(false);
                    StarLimitTexts[i].text = string.Format("{0}", theme.ComboStarLimits[i]);
                }
            }
        PlayButton.SetActive(!theme.IsLocked);
        UnlockButton.SetActive(theme.IsLocked);
        ThemeImage.sprite = theme.ThemeImage;
    }

    public void ButtonUnlock()
    {
        // Requirements are checked in order: level and landing both short, then level, then
        // landing, then diamonds. The level requirement is met one level early: with PlayerLevel
        // 5, level 4 passes, and level 2 is told it needs 5 - 1 - 2 = 2 more.
        if (SaveGame.Instance.PlayerLevel < _currentTheme.PlayerLevel - 1 &&
            SaveGame.Instance.TotalScore < _currentTheme.LandingLevel)
        {
            MoreNeeded.Open(_currentTheme.LandingLevel - SaveGame.Instance.TotalScore,
                _currentTheme.PlayerLevel - 1 - SaveGame.Instance.PlayerLevel);
            return;
        }
        if (SaveGame.Instance.PlayerLevel < _currentTheme.PlayerLevel - 1)
        {
            MoreNeeded.Open(false, _currentTheme.PlayerLevel - 1 - SaveGame.Instance.PlayerLevel);
            return;
        }
        if (SaveGame.Instance.TotalScore < _currentTheme.LandingLevel)
        {
            MoreNeeded.Open(true, _currentTheme.LandingLevel - SaveGame.Instance.TotalScore);
            return;
        }
        if (SaveGame.Instance.DiamondCount < _currentTheme.Prize)
        {
            // Too few diamonds opens the shop instead of unlocking.
            UIController.Instance.ButtonShop(false);
            return;
        }
        UIController.Instance.CollectDiamondAnimate(-_currentTheme.Prize);
        AudioController.Instance.Play(AudioTag.AudioTagEffect.DiamondFly);
        ThemeController.Instance.UnlockTheme(_currentTheme);
        // Redraws this panel and every ThemeRowSelectors row below it so the new unlock shows.
        SetTheme(_currentTheme);
        var items = transform.GetComponentsInChildren<ThemeRowSelectors>();
        foreach (var item in items)
            item.UnlockUpdateItem();
    }

    public void ButtonPlay()
    {
        AudioController.Instance.Play(AudioTag.AudioTagEffect.CopterUnlock);
        ThemeController.Instance.ActivateTheme(_currentTheme);
        StartCoroutine(CloseMenu(GameModeController.GameMode.Battle));
        // Clears the tutorial control, stall and swipe flags and hides each tutorial object in the
        // in-game layout before a normal run.
        SaveGame.Instance.TutorialControlBlocked = false;
        SaveGame.Instance.TutorialStall = false;
        SaveGame.Instance.TutorialSwipeBlocked = false;
        MissionGenerator.Instance.HideHome = false;
        var tutObjs = UIController.Instance.IngameLayout.GetComponentsInChildren<TutorialObject>();
        foreach (var tutObj in tutObjs)
            tutObj.EnableTutorialObject(false);
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.LevelStart, new Dictionary<string, object>{ {"level ", _currentTheme.LeaderBoardId} });
    }

    public void ChangeObject(ThemeController.Theme theme)
    {
        _currentTheme = theme;
        SetTheme(_currentTheme);
        ThemeDetailsGameObject.SetActive(true);
    }

    public void CloseThemeDetails()
    {
        if (_themeDetailsClosing) return;
        _themeDetailsClosing = true;
        AudioController.Instance.Play(AudioTag.AudioTagEffect.Click);
        // Plays the Close state from its beginning; CloseThemeBox hides the panel about 0.2 s
        // later.
        ThemeDetailsGameObject.GetComponent<Animator>().Play("Close", -1, 0);
        StartCoroutine(CloseThemeBox());
    }

    private IEnumerator CloseThemeBox()
    {
        var timer = 0.0F;
        while (timer <= 0.2F)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        ThemeDetailsGameObject.SetActive(false);
        _themeDetailsClosing = false;
    }

    public void ButtonOpenTutorial()
    {
        // Marking the shown theme as Tutorial makes ButtonGameCenter do nothing until another
        // theme is shown.
        _currentTheme = ThemeController.Instance.Tutorial;
        ThemeController.Instance.OpenTutorial();
        StartCoroutine(CloseMenu(GameModeController.GameMode.Tutorial));
    }

    private IEnumerator CloseMenu(GameModeController.GameMode mode)
    {
        // Waits a little over 0.2 s of frame time before resetting the run.
        var timer = 0.0F;
        while (timer <= 0.2F)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        // Score and mission progress are cleared before StartGame so the run begins from zero.
        SaveGame.Instance.CurrentScore = 0;
        SaveGame.Instance.ClearMissionValues();
        // Tops lives up to the copter's maximum: with Lifes 3 and LifeCount 1 it collects 2.
        UIController.Instance.CollectLife(CopterContainer.Instance.Current().Lifes - SaveGame.Instance.LifeCount);
        SaveGame.Instance.TrajectoryCount = CopterContainer.Instance.Current().Toughness;
        MissionController.Instance.ClearProgress();
        UIController.Instance.StartGame(mode);
        GetComponent<Ricimi.Popup>().Close();
        UIController.Instance.Resume();
        // The main menu, if present, is hidden once the game has started.
        var mm = FindObjectOfType<MainMenu>();
        if (mm != null)
            mm.gameObject.SetActive(false);
    }

    public void ButtonGameCenter()
    {
        if (_currentTheme.Equals(ThemeController.Instance.Tutorial))
            return;
        GameCenter.Instance.ShowLeaderboardsUI(_currentTheme.LeaderBoardId);
    }
}
