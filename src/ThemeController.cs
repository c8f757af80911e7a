/*
 * Holds every playable theme, tracks which one is active, and persists each theme's unlock and
 * score data as JSON through GameDataController. Awake registers the singleton, merges any saved
 * data into the inspector-set Themes list and activates the first theme of ThemeOrder. Switching
 * themes with ActivateTheme or OpenTutorial resets the buildings and helipads under the scene
 * roots and shows the chosen root. It then applies that theme's fog and light and, after a short
 * delay, moves the copter onto that root. Score and unlock calls update the current or named theme
 * and write the whole set back to storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using TapticPlugin;
using UnityEngine;

public class ThemeController : MonoBehaviour
{
    /// <summary>
    /// Inspector-configured theme plus runtime score data; IsLocked and the four properties below
    /// are what gets saved.
    /// </summary>
    [Serializable]
    public class Theme : IEquatable<Theme>
    {
        public ThemeType Type;
        public GameObject ThemeRoot;
        public string ThemeName;
        public string ThemeNameDetails;
        public string LeaderBoardId;
        public ThemeBuyType UnlockWith;
        public Color FogColor;
        public Color LightColor;
        [Range(0.0F, 3.4F)]
        public float LightIntencity;
        public Vector3 LightRotationEuler;
        [Range(1, 4)]
        public int Difficulty;
        public int Prize;
        public int PlayerLevel;
        public int LandingLevel;
        public int ExperienceBonus;
        public bool IsLocked;
        public int WindMax;
        public int WindComboChange;
        public bool NoSwipes;
        public bool UnlimitedSwipes;
        public bool SideScrolling;
        public int[] ComboStarLimits;
        public Sprite ThemeImage;
        public Sprite ThemeSmallImage;

        public int Ranking { get; set; }

        public int HighScore { get; set; }

        public int TryCount { get; set; }

        public int TryTotal { get; set; }

        /// <summary>
        /// Two themes match when both name and leaderboard id match, regardless of instance; this
        /// side's strings must not be null.
        /// </summary>
        public bool Equals(Theme other)
        {
            if (other == null)
                return false;
            return ThemeName.Equals(other.ThemeName) && LeaderBoardId.Equals(other.LeaderBoardId);
        }

        /// <summary>
        /// Integer mean score per try; TryTotal 250 over TryCount 3 gives 83. Returns 0 until a try
        /// is recorded.
        /// </summary>
        public int GetAverage()
        {
            if (TryCount > 0 && TryTotal > 0)
                return TryTotal / TryCount;
            return 0;
        }
    }

    [Serializable]
    public enum ThemeBuyType
    {
        Coins, Ad, RealMoney, Diamonds
    }

    [Serializable]
    public enum ThemeType
    {
        City,
        Desert,
        Winter,
        Air,
        Tutorial
    }

    /// <summary>
    /// Storage key for the JSON object holding all themes' saved data.
    /// </summary>
    private const string ThemeSavePrefix = "ThemeSaveDetails";

    public static ThemeController Instance { get; private set; }
    /// <summary>
    /// Becomes true once any unlocked theme's leaderboard id contains the character 2; nothing here
    /// sets it back to false.
    /// </summary>
    public bool IsMediumUnlocked { get; private set; }
    public Theme Tutorial;
    public string[] ThemeOrder;
    public List<Theme> Themes;
    public Light LightModified;

    private Theme _currentTheme;
    private CopterController _copter;

    private void Awake()
    {
        Instance = this;

        _copter = FindObjectOfType<CopterController>();

        // Saved data is merged before the first theme is activated, so locks and scores are
        // current from the start.
        if (GameDataController.Exists(ThemeSavePrefix))
            FromJson(Json.Deserialize(GameDataController.Load<string>(ThemeSavePrefix)) as Dictionary<string, object>);

        // initialLoad skips the teardown branch, which reads _currentTheme, still null at this
        // point.
        ActivateTheme(GetFirst(), true);

        DontDestroyOnLoad(gameObject);
    }

    private void SaveThemes()
    {
        GameDataController.Save(Json.Serialize(ToJson()), ThemeSavePrefix);
        PlayerPrefs.Save();
    }

    private static Dictionary<string, object> GetThemeDetails(Theme details)
    {
        var result = new Dictionary<string, object>();
        // The lock flag is stored as 1 or 0 and read back with Convert.ToInt32.
        result.Add("IsLocked", details.IsLocked ? 1 : 0);
        result.Add("Ranking", details.Ranking);
        result.Add("HighScore", details.HighScore);
        result.Add("TryCount", details.TryCount);
        result.Add("TryTotal", details.TryTotal);
        return result;
    }

    private static void SetThemeSaveDetails(Theme details, Dictionary<string, object> json)
    {
        // A theme stays locked only if it is locked in the inspector and the save also says 1; a
        // saved 0 or a missing key unlocks it.
        details.IsLocked = details.IsLocked && json.ContainsKey("IsLocked") && Convert.ToInt32(json["IsLocked"]) == 1;
        details.Ranking = json.ContainsKey("Ranking") ? Convert.ToInt32(json["Ranking"]) : details.Ranking;
        // Counters take the larger of the saved and in-memory values, so loading never lowers a
        // high score or try count; Ranking instead takes the saved value whenever one is present.
        details.HighScore = Mathf.Max(json.ContainsKey("HighScore") ? Convert.ToInt32(json["HighScore"]) : details.HighScore, details.HighScore);
        details.TryCount = Mathf.Max(json.ContainsKey("TryCount") ? Convert.ToInt32(json["TryCount"]) : details.TryCount, details.TryCount);
        details.TryTotal = Mathf.Max(json.ContainsKey("TryTotal") ? Convert.ToInt32(json["TryTotal"]) : details.TryTotal, details.TryTotal);
    }

    /// <summary>
    /// Keyed by LeaderBoardId, which must be unique across Themes because Dictionary.Add throws on
    /// a repeated key.
    /// </summary>
    public Dictionary<string, object> ToJson()
    {
        var result = new Dictionary<string, object>();
        for (var i = 0; i < Themes.Count; i++)
        {
            result.Add(Themes[i].LeaderBoardId, GetThemeDetails(Themes[i]));
        }
        return result;
    }

    public void FromJson(Dictionary<string, object> json)
    {
        for (var i = 0; i < Themes.Count; i++)
        {
            // Themes with no saved entry keep their inspector values but still count toward
            // IsMediumUnlocked.
            if (json.ContainsKey(Themes[i].LeaderBoardId))
                SetThemeSaveDetails(Themes[i], json[Themes[i].LeaderBoardId] as Dictionary<string, object>);

            if (!Themes[i].IsLocked && Themes[i].LeaderBoardId.Contains("2"))
                IsMediumUnlocked = true;
        }
    }

    /// <summary>
    /// Makes the tutorial root the only visible scene: its lighting is applied, and every regular
    /// theme root is reset and deactivated.
    /// </summary>
    public void OpenTutorial()
    {
        _copter.copterHull_object.SetActive(false);
        _currentTheme = Tutorial;
        LightModified.enabled = false;
        Tutorial.ThemeRoot.SetActive(true);
        Tutorial.ThemeRoot.GetComponent<Tutorial>().StartTutorial();
        RenderSettings.fogColor = Tutorial.FogColor;
        LightModified.color = Tutorial.LightColor;
        LightModified.intensity = Tutorial.LightIntencity;
        LightModified.transform.localRotation = Quaternion.Euler(Tutorial.LightRotationEuler);
        LightModified.enabled = true;

        for (int i = 0; i < Themes.Count; i++)
        {
            var controller = Themes[i].ThemeRoot;
            var randomizers = controller.GetComponentsInChildren<BuildingRandomizer>(true);
            for (int j = 0; j < randomizers.Length; j++)
                randomizers[j].ResetPosition();
            var helipads = controller.GetComponentsInChildren<Helipad>(true);
            for (int j = 0; j < helipads.Length; j++)
                helipads[j].SetHelipad(false, false);
            Themes[i].ThemeRoot.SetActive(false);
        }
        if (SideScroller.Instance != null)
            SideScroller.Instance.Reset();
        StartCoroutine(CopterThemeReset());
    }

    /// <summary>
    /// Hides the copter hull and waits a little over 0.25 s of frame time. It then moves the copter
    /// onto the root of whichever theme is current at that moment, so a switch made during the wait
    /// wins.
    /// </summary>
    private IEnumerator CopterThemeReset()
    {
        _copter.copterHull_object.SetActive(false);
        var timer = 0.0F;
        while (timer <= 0.25F)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        _copter.ChangeTheme(_currentTheme.ThemeRoot);
        _copter.copterHull_object.SetActive(true);
    }

    private void CloseTutorial()
    {
        var randomizers = Tutorial.ThemeRoot.GetComponentsInChildren<BuildingRandomizer>(true);
        for (int j = 0; j < randomizers.Length; j++)
            randomizers[j].ResetPosition();
        var helipads = Tutorial.ThemeRoot.GetComponentsInChildren<Helipad>(true);
        for (int j = 0; j < helipads.Length; j++)
            helipads[j].SetHelipad(false, false);
        if (SideScroller.Instance != null)
            SideScroller.Instance.Reset();
        Tutorial.ThemeRoot.SetActive(false);
    }

    /// <summary>
    /// On a repeat of the current theme, only that scene and the copter are reset and the lighting
    /// is left as is.
    /// </summary>
    public void ActivateTheme(Theme theme, bool initialLoad = false)
    {
        if (!initialLoad)
        {
            _copter.ClearCopter();
            // Leaving the tutorial resets and hides its root, then goes on to the full reset
            // below.
            if (_currentTheme.Equals(Tutorial))
                CloseTutorial();
            else if (_currentTheme.Equals(theme))
            {
                var randomizers = _currentTheme.ThemeRoot.GetComponentsInChildren<BuildingRandomizer>(true);
                for (int j = 0; j < randomizers.Length; j++)
                    randomizers[j].ResetPosition();
                var helipads = _currentTheme.ThemeRoot.GetComponentsInChildren<Helipad>(true);
                for (int j = 0; j < helipads.Length; j++)
                    helipads[j].SetHelipad(false, false);
                if (SideScroller.Instance != null)
                    SideScroller.Instance.Reset();
                StartCoroutine(CopterThemeReset());
                return;
            }
            for (int i = 0; i < Themes.Count; i++)
            {
                var randomizers = Themes[i].ThemeRoot.GetComponentsInChildren<BuildingRandomizer>(true);
                for (int j = 0; j < randomizers.Length; j++)
                    randomizers[j].ResetPosition();
                var helipads = Themes[i].ThemeRoot.GetComponentsInChildren<Helipad>(true);
                for (int j = 0; j < helipads.Length; j++)
                    helipads[j].SetHelipad(false, false);
                // Roots are compared by reference, so only the target root stays active.
                if (Themes[i].ThemeRoot != theme.ThemeRoot)
                    Themes[i].ThemeRoot.SetActive(false);
            }
        }
        _currentTheme = theme;
        LightModified.enabled = false;
        _currentTheme.ThemeRoot.SetActive(true);
        RenderSettings.fogColor = _currentTheme.FogColor;
        LightModified.color = _currentTheme.LightColor;
        LightModified.intensity = _currentTheme.LightIntencity;
        LightModified.transform.localRotation = Quaternion.Euler(_currentTheme.LightRotationEuler);
        LightModified.enabled = true;

        if (SideScroller.Instance != null)
            SideScroller.Instance.Reset();
        StartCoroutine(CopterThemeReset());
    }

    /// <summary>
    /// Saves locally, then asks GPSSaveGame to save and sends the unlock analytics event.
    /// </summary>
    public void UnlockTheme(Theme theme)
    {
        theme.IsLocked = false;
        if (theme.LeaderBoardId.Contains("2"))
            IsMediumUnlocked = true;
        SaveThemes();
        GPSSaveGame.Instance.SaveNow();
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UnlockLevel, new Dictionary<string, object>{ {"level ", theme.LeaderBoardId} });
    }

    /// <summary>
    /// Returns true if current score is new high score
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    public bool SaveCurrentScore(int score)
    {
        if (_currentTheme.Equals(Tutorial))
            return false;
        // Ties do not count: a score equal to the best returns false and saves nothing.
        if (score <= _currentTheme.HighScore)
            return false;
        _currentTheme.HighScore = score;
        SaveThemes();
        return true;
    }

    /// <summary>
    /// Updates the first theme with this id: the score only if higher, the rank only when rank is 0
    /// or more. It saves even when no id matches.
    /// </summary>
    public void SaveScoresWithId(string id, int score, int rank = -1)
    {
        for (int i = 0; i < Themes.Count; i++)
        {
            if (!Themes[i].LeaderBoardId.Equals(id))
                continue;

            if (score > Themes[i].HighScore)
                Themes[i].HighScore = score;
            if (rank > -1)
                Themes[i].Ranking = rank;
            break;
        }
        SaveThemes();
    }

    public Theme GetCurrent()
    {
        return _currentTheme;
    }

    public bool HasWind()
    {
        // The tutorial never has wind, whatever its WindMax.
        if (_currentTheme.Equals(Tutorial))
            return false;
        return _currentTheme.WindMax > 0;
    }

    public bool HasSwipes()
    {
        return !_currentTheme.NoSwipes;
    }

    public int GetCurrentHighScore()
    {
        if (_currentTheme.Equals(Tutorial))
            return 0;
        return _currentTheme.HighScore;
    }

    public float GetCurrentExperienceMultiplier()
    {
        if (_currentTheme.Equals(Tutorial))
            return 1;
        // ExperienceBonus is a percentage; 25 gives a multiplier of 1.25.
        return 1 + _currentTheme.ExperienceBonus / 100.0F;
    }

    /// <summary>
    /// Picks the first theme whose Type equals the current mission's; if none matches, the active
    /// theme stays.
    /// </summary>
    public void ActivateMissionTheme()
    {
        if (MissionController.Instance.GetCurrent().ThemeType == ThemeType.Tutorial)
        {
            OpenTutorial();
            return;
        }
        for (int i = 0; i < Themes.Count; i++)
        {
            if (Themes[i].Type == MissionController.Instance.GetCurrent().ThemeType)
            {
                ActivateTheme(Themes[i]);
                return;
            }
        }
    }

    public Sprite GetThemeImageSmall(ThemeType type)
    {
        for (int i = 0; i < Themes.Count; i++)
            if (Themes[i].Type == type)
                return Themes[i].ThemeSmallImage;
        // Falls back to the first list entry when no theme has that type, so Themes must not be
        // empty.
        return Themes[0].ThemeSmallImage;
    }

    public Theme GetFirst()
    {
        for (int i = 0; i < Themes.Count; i++)
            if (Themes[i].LeaderBoardId.Equals(ThemeOrder[0]))
                return Themes[i];
        // Null when no theme carries the id at ThemeOrder[0].
        return null;
    }

    /// <summary>
    /// sortIndex is a position in ThemeOrder and must be within its range; an id with no matching
    /// theme yields the first theme.
    /// </summary>
    public Theme GetTheme(int sortIndex)
    {
        for (int i = 0; i < Themes.Count; i++)
            if (Themes[i].LeaderBoardId.Equals(ThemeOrder[sortIndex]))
                return Themes[i];
        return GetFirst();
    }

    /// <summary>
    /// Position of the current theme in ThemeOrder, or 0 when its id is not listed.
    /// </summary>
    public int GetSortedIndex()
    {
        for (int i = 0; i < ThemeOrder.Length; i++)
            if (ThemeOrder[i].Equals(_currentTheme.LeaderBoardId))
                return i;
        return 0;
    }

    public Theme GetThemeForLeaderboard(string themeLeaderboard)
    {
        for (int i = 0; i < Themes.Count; i++)
            if (Themes[i].LeaderBoardId.Equals(themeLeaderboard))
                return Themes[i];
        return GetFirst();
    }

    /// <summary>
    /// Adds one try and the current run's score to the totals behind GetAverage; skipped before any
    /// theme is active and in the tutorial.
    /// </summary>
    public void AddToAverage()
    {
        if (_currentTheme == null || _currentTheme.Equals(Tutorial))
            return;
        _currentTheme.TryCount += 1;
        _currentTheme.TryTotal += SaveGame.Instance.CurrentScore;
        SaveThemes();
    }
}
