/*
 * Tracks progress on the current mission in missions mode and reacts when the goal is reached.
 * Each frame, Update reads the SaveGame counter that matches the current mission's type and stores
 * it in the mission's Value. Once Value meets CompletionValue, Update records a first-time
 * completion, saves the collected flags as JSON and runs LevelDone, which shows the effect and the
 * completed screen on timers. StartMission sets the mission index, resets progress and swipe
 * blocking, and shows the tutorial object tied to that index. Only each mission's Collected flag
 * is persisted, keyed by UniqueName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MissionController : MonoBehaviour
{
    /// <summary>
    /// The type picks which SaveGame counter Update copies into the mission's progress.
    /// </summary>
    [Serializable]
    public enum MissionType
    {
        Landing = 0,
        Collect = 1,
        Teleport = 2,
        Perfect = 3,
        Powershot = 4,
        NoAdjustment = 5
    }

    /// <summary>
    /// A mission entry set in the inspector; its position in Missions is the index used by
    /// StartMission and matched against the tutorials.
    /// </summary>
    [Serializable]
    public class Mission
    {
        /// <summary>
        /// Key for the saved Collected flag, so each entry needs a distinct name; ToJson's
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        public string UniqueName;
        public MissionType Type;
        /// <summary>
        /// Target that Value must reach; Update clamps Value to it on completion.
        /// </summary>
        public float CompletionValue;
        public float Wind;
        public int CoinPrize;
        public int Experience;
        public bool InARow;

        /// <summary>
        /// Runtime progress, reset to 0 by StartMission and kept only in memory.
        /// </summary>
        [HideInInspector]
        public float Value;

        /// <summary>
        /// Set the first time the mission is completed; it is the only field written to the save.
        /// </summary>
        [HideInInspector]
        public bool Collected;

        [Range(0, 2)]
        public int BuildingPool;

        public ThemeController.ThemeType ThemeType;
        public bool IsTrajectoryEnabled = true;
    }

    [Serializable]
    public class MissionDetail
    {
        public MissionType Type;
        public string Description;
    }

    private const string MissionSavePrefix = "MissionSaveDetails";
    public static MissionController Instance { get; private set; }
    public GameObject LevelCompleteEffect;
    public List<Mission> Missions;
    public List<MissionDetail> MissionDetails;
    /// <summary>
    /// Index into Missions of the mission being played; GetCurrent clamps it to the last entry.
    /// </summary>
    private int _missionCounter;
    public bool IsCompleted { get; set; }
    public bool BlockSwipes { get; private set; }

    /// <summary>
    /// True from the third mission (index 2) on, while that mission is still running.
    /// </summary>
    public bool TrajectoryActive
    {
        get
        {
            return _missionCounter > 1 && !IsCompleted;
        }
    }

    public int LastUnlocked { get; set; }
    /// <summary>
    /// Counter value read this frame, compared with the mission's Value so that frames with no
    /// change do no work.
    /// </summary>
    private float _currentValue;

    /// <summary>
    /// Experience of the mission just completed for the first time; replays leave it unchanged.
    /// </summary>
    public int CompletedExp { get; private set; }
    private TutorialObject[] _tutorials;

    private void Awake()
    {
        Instance = this;

        var anim = FindObjectOfType<TutorialAnimations>();
        // Passing true includes inactive children, so tutorials hidden at start are still found;
        // the array is cached once and walked by ActivateTutorial and TutoActivate.
        _tutorials = anim.GetComponentsInChildren<TutorialObject>(true);

        // Without a saved entry, every mission keeps the Collected value it has at load.
        if (GameDataController.Exists(MissionSavePrefix))
        {
            FromJson(Json.Deserialize(GameDataController.Load<string>(MissionSavePrefix)) as Dictionary<string, object>);
        }
    }

    private void Update()
    {
        // Stops once IsCompleted is set, so LevelDone runs at most once per started mission.
        if (GameModeController.Instance.CurrentMode != GameModeController.GameMode.Missions || IsCompleted)
        {
            return;
        }
        var current = GetCurrent();

        switch (current.Type)
        {
            case MissionType.Landing:
                _currentValue = SaveGame.Instance.MissionCombo;
                break;
            case MissionType.Collect:
                _currentValue = SaveGame.Instance.MissionCollectables;
                break;
            case MissionType.Teleport:
                _currentValue = SaveGame.Instance.MissionTeleported;
                break;
            case MissionType.Perfect:
                _currentValue = SaveGame.Instance.MissionPerfectLanding;
                break;
            case MissionType.Powershot:
                _currentValue = SaveGame.Instance.MissionPowershots;
                break;
            case MissionType.NoAdjustment:
                _currentValue = SaveGame.Instance.MissionNoAdjusting;
                break;
        }

        // An unchanged counter also skips the UI refresh at the end.
        if (_currentValue == current.Value)
        {
            return;
        }

        current.Value = _currentValue;
        // Example: a Collect mission with CompletionValue 10 and 12 collectables clamps Value to
        // 10 and completes.
        if (current.Value >= current.CompletionValue)
        {
            current.Value = current.CompletionValue;
            // Counts every completion, replays included, while MissionProgress below counts only
            // first completions.
            SaveGame.Instance.MissionComplete++;
            if (!current.Collected)
            {
                // Stores the index of the mission just completed for the first time.
                LastUnlocked = _missionCounter;
                SaveGame.Instance.MissionProgress++;
                current.Collected = true;
                CompletedExp = current.Experience;

                // Writes the collected flags right away, so a first completion survives a restart.
                SaveMissions();
                GameCenter.Instance.PostScore(SaveGame.Instance.MissionProgress, "Mission");
            }

            // Runs on replays too, so an already collected mission still shows the completed
            // screen.
            LevelDone();
        }

        // update UI        
        UIController.Instance.UpdateScores();
    }

    private void SaveMissions()
    {
        // Serializes the ToJson map through GameDataController; PlayerPrefs.Save then writes
        // modified prefs to disk.
        GameDataController.Save(Json.Serialize(ToJson()), MissionSavePrefix);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// One entry per mission, holding Collected as 1 or 0.
    /// </summary>
    private static Dictionary<string, object> GetMissionDetails(Mission details)
    {
        var json = new Dictionary<string, object>();
        json.Add("Collected", details.Collected ? 1 : 0);
        return json;
    }

    private static void SetMissionSaveDetails(Mission details, Dictionary<string, object> json)
    {
        // A missing key, or any value other than 1, reads as not collected.
        details.Collected = json.ContainsKey("Collected") && Convert.ToInt32(json["Collected"]) == 1;
    }

    public Dictionary<string, object> ToJson()
    {
        var json = new Dictionary<string, object>();
        for (var i = 0; i < Missions.Count; i++)
        {
            json.Add(Missions[i].UniqueName, GetMissionDetails(Missions[i]));
        }

        return json;
    }

    /// <summary>
    /// Missions with no key in json keep their current Collected value, and keys that match no
    /// mission are ignored.
    /// </summary>
    public void FromJson(Dictionary<string, object> json)
    {
        for (var i = 0; i < Missions.Count; i++)
        {
            if (json.ContainsKey(Missions[i].UniqueName))
            {
                SetMissionSaveDetails(Missions[i], json[Missions[i].UniqueName] as Dictionary<string, object>);
            }
        }
    }

    /// <summary>
    /// Setting IsCompleted ends Update's checks; the completed screen appears after about 2.5
    /// seconds and the effect is hidden after about 4, both timed by the coroutines below.
    /// </summary>
    private void LevelDone()
    {
        SaveGame.Instance.ClearMissionValues();
        UIController.Instance.FadeToIngameMenuMusic();

        IsCompleted = true;
        LevelCompleteEffect.SetActive(true);
        StartCoroutine(ShowCompleteUi());
        StartCoroutine(HideCompleteEffect());
    }

    private IEnumerator HideCompleteEffect()
    {
        var timer = 0f;
        // Waits by summing Time.deltaTime, so the delay follows scaled game time.
        while (timer <= 4)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        LevelCompleteEffect.SetActive(false);
    }

    private static IEnumerator ShowCompleteUi()
    {
        var timer = 0f;
        while (timer <= 2.5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        UIController.Instance.ShowLevelCompleted(true);
    }

    /// <summary>
    /// The index must be set before GetCurrent, so the right mission is reset, and before
    /// ActivateTutorial, which matches tutorials against it.
    /// </summary>
    public void StartMission(int index)
    {
        _missionCounter = index;
        IsCompleted = false;
        var mission = GetCurrent();
        mission.Value = 0;
        SaveGame.Instance.TutorialStall = false;
        // Swipes are blocked only on the first two missions (indices 0 and 1).
        BlockSwipes = _missionCounter < 2;
        ActivateTutorial();
    }

    public bool AllCompleted { get; set; }

    public Mission GetCurrent()
    {
        // An index past the end is clamped to the last mission, which changes _missionCounter for
        // later calls; with 10 missions, index 12 becomes 9. AllCompleted turns true only when no
        // "MI1Completed" entry exists, and an empty list makes the index -1 so the lookup throws.
        var pool = GetPool();
        if (_missionCounter > pool.Count - 1)
        {
            AllCompleted = !GameDataController.Exists("MI1Completed");
            _missionCounter = pool.Count - 1;
        }
        var mission = pool[_missionCounter];
        return mission;
    }

    public MissionDetail GetDetails(MissionType type)
    {
        return MissionDetails == null ? null : MissionDetails.FirstOrDefault(detail => detail.Type == type);
    }

    /// <summary>
    /// The displayed level is one more than the number of first-time completions.
    /// </summary>
    public int GetLevel()
    {
        return SaveGame.Instance.MissionProgress + 1;
    }

    private List<Mission> GetPool()
    {
        return Missions;
    }

    public void ClearProgress()
    {
    }

    public int GetNextPlayerLevelPrize()
    {
        return 1;
    }

    public int GetNextPlayerLevel()
    {
        return GetNextPlayerLevel(SaveGame.Instance.PlayerLevel);
    }

    /// <summary>
    /// Example: level 3 gives 100 + 450 + 75 * floor(2.25) = 700, and level 0 gives 100.
    /// </summary>
    public int GetNextPlayerLevel(int level)
    {
        return 100 + level * 150 + 75 * Mathf.FloorToInt(level * level * 0.25f);
    }


    public int GetMissionBuildingPool()
    {
        return GetCurrent().BuildingPool;
    }

    /// <summary>
    /// Returns the previous mission, or the first one when the index is 0.
    /// </summary>
    public Mission GetCompleted()
    {
        return Missions[Mathf.Max(0, _missionCounter - 1)];
    }

    /// <summary>
    /// After the last mission, GetCurrent clamps the index back to the last one.
    /// </summary>
    public void NextMission()
    {
        StartMission(_missionCounter + 1);
    }

    public void RestartMission()
    {
        StartMission(_missionCounter);
    }

    /// <summary>
    /// Matches by reference and returns 0 when the mission is absent, the same result as for the
    /// first mission.
    /// </summary>
    public int GetNumber(Mission mission)
    {
        for (var i = 0; i < Missions.Count; i++)
        {
            if (Missions[i] == mission)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Every tutorial not tied to this index is hidden at once. A matching one is left as it is
    /// here, enabled by TutoActivate after 0.5 seconds, and swipes are flagged as blocked.
    /// </summary>
    private void ActivateTutorial()
    {
        TutorialObject tuto = null;
        foreach (var tutorial in _tutorials)
        {
            if (tutorial.VisibleInMission == _missionCounter)
            {
                tuto = tutorial;
                continue;
            }

            tutorial.EnableTutorialObject(false);
        }

        if (tuto != null)
        {
            ActivateTutorial(_missionCounter, 0.5f);
            SaveGame.Instance.TutorialSwipeBlocked = true;
        }
    }

    public void ActivateTutorial(int id, float waitTime)
    {
        StartCoroutine(TutoActivate(id, waitTime));
    }

    /// <summary>
    /// After waitTime seconds of frame time, enables only the first tutorial tied to id.
    /// </summary>
    private IEnumerator TutoActivate(int id, float waitTime)
    {
        var timer = 0f;
        while (timer <= waitTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        foreach (var tutorial in _tutorials)
        {
            if (tutorial.VisibleInMission != id)
            {
                continue;
            }
            tutorial.EnableTutorialObject(true);
            break;
        }
    }

    /// <summary>
    /// Wraps to the first mission after the last.
    /// </summary>
    public Mission GetNext()
    {
        return _missionCounter + 1 > Missions.Count - 1 ? Missions[0] : Missions[_missionCounter + 1];
    }
}
