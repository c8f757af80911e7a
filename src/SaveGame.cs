/*
 * Keeps the player's stats as properties on one instance and stores them as a JSON string under a
 * key built from a slot id, which is itself stored under SaveSlot. Awake loads the current slot,
 * and FromJson merges loaded values by keeping the larger of stored and in-memory values.
 * SaveStats writes ToJson back under the same slot's key, on pause, on quit, or when asked. Played
 * time grows by the time since the last mark each time it is saved or queried.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SaveGame : MonoBehaviour
{
    private const string SaveSlot = "SSS";

    public static SaveGame Instance { get; private set; }

    public int TotalScore { get; set; }
    public int CurrentScore { get; set; }
    public int BestScore { get; set; }
    public int CoinCount { get; set; }

    public int PerfectLanding { get; set; }
    public int Teleported { get; set; }
    public int Powershots { get; set; }
    public int NoAdjusting { get; set; }
    public int MissionComplete { get; set; }
    public int MissionProgress { get; set; }
    public int IAPDone { get; set; }

    public bool MissionsAvailable { get; set; }
    public float MissionCombo { get; set; }
    public float MissionPerfectLanding { get; set; }
    public float MissionTeleported { get; set; }
    public float MissionCollectables { get; set; }
    public float MissionPowershots { get; set; }
    public int MissionNoAdjusting { get; set; }
    
    public float TimePlayed { get; set; }

    public int BestTotalScore { get; set; }
    public int LifeCount { get; set; }

    public int PlayerLevel { get; set; }
    public int PlayerExperiense { get; set; }

    public int DiamondCount { get; set; }

    public int TutorialScore { get; set; }
    public int TutorialSwipe { get; set; }
    public int TutorialKillCount { get; set; }
    public bool TutorialControlBlocked { get; set; }
    public int TutorialCombo { get; set; }
    public bool TutorialSwipeBlocked { get; set; }
    public int MiniModeCombo { get; set; }
    public int BigModeCombo { get; set; }
    public int MiniModeComboBest { get; set; }
    public int BigModeComboBest { get; set; }

    public bool BigModeEnabled { get; set; }
    public bool MiniModeEnabled { get; set; }
    public bool ShareDone { get; set; }

    public int CoptersUnlocked { get; set; }
    public int Adjustments { get; set; }

    public int MissionTriesLeft { get; set; }
    public int MissionTriesNotification { get; set; }
    public int TutorialCompleted { get; set; }
    /// <summary>
    /// Starting at -1 lets a stored rank of 0 or more win the Max merge in FromJson, while a
    /// missing key keeps -1.
    /// </summary>
    public int TotalRank { get; set; } = -1;
    public int MissionRank { get; set; } = -1;
    public bool TutorialStall { get; set; }
    public int TrajectoryCount { get; set; }
    public bool TutorialSideHopDirectionRight { get; set; }

    /// <summary>
    /// Time.time at the last point where elapsed time was added to TimePlayed.
    /// </summary>
    float _sessionTimer;

    void Awake()
    {
        Instance = this;
        _sessionTimer = Time.time;
        // With no slot id stored, slot 0 is loaded.
        LoadSave(GameDataController.Exists(SaveSlot) ? GameDataController.Load<int> (SaveSlot) : 0);
    }

    public void LoadSave(int id)
    {
        string name = string.Format("Ssavedata_{0}", id);
        if (GameDataController.Exists(name))
        {
            // The id is written to SaveSlot only when its data exists, and SaveStats later reads
            // it back to choose the key.
            GameDataController.Save(id, SaveSlot);
            FromJson(MiniJSON.Json.Deserialize(GameDataController.Load<string> (name)) as Dictionary<string, object>);
        }
        else
        {
            // With no data for this id, the stored slot id is left unchanged and only these three
            // values are set.
            MissionTriesLeft = 10;
            TotalRank = -1;
            MissionRank = -1;
        }
    }

    /// <summary>
    /// Only the values listed here are persisted. The per-mission values, tutorial fields, mode
    /// flags and combos, ShareDone, CoptersUnlocked, Adjustments and TrajectoryCount are not, so
    /// they start from their defaults on each launch.
    /// </summary>
    public Dictionary<string, object> ToJson()
    {
        Dictionary<string, object> json = new Dictionary<string, object>();
        json.Add("TimePlayed", TimePlayed);

        json.Add("BestScore", BestScore);
        json.Add("CurrentScore", CurrentScore);
        json.Add("TotalScore", TotalScore);

        json.Add("CoinCount", CoinCount);

        json.Add("PerfectLanding", PerfectLanding);
        json.Add("Teleported", Teleported);
        json.Add("Powershots", Powershots);
        json.Add("NoAdjusting", NoAdjusting);
        json.Add("MissionComplete", MissionComplete);
        json.Add("MissionProgress", MissionProgress);

        json.Add("BestTotalScore", BestTotalScore);
        json.Add("LifeCount", LifeCount);

        json.Add("PlayerLevel", PlayerLevel);
        json.Add("PlayerExperiense", PlayerExperiense);

        json.Add("DiamondCount", DiamondCount);

        json.Add("IAPDone", IAPDone);

        // The best combos go under keys without "Best", and FromJson reads those same keys back
        // into the Best properties.
        json.Add("MiniModeCombo", MiniModeComboBest);
        json.Add("BigModeCombo", BigModeComboBest);
        json.Add("TutorialCompleted", TutorialCompleted);
        json.Add("MissionTriesLeft", MissionTriesLeft);
        json.Add("MissionRank", MissionRank);
        json.Add("TotalRank", TotalRank);
        json.Add("MissionTriesNotification", MissionTriesNotification);

        return json;
    }

    /// <summary>
    /// Every field merges with Mathf.Max, so loading never lowers a value already held: with
    /// CoinCount 50 in memory and 30 in json, CoinCount stays 50. Missing keys fall back to 0,
    /// except the ranks, which use -1, and MissionTriesLeft, which uses 5.
    /// </summary>
    public void FromJson(Dictionary<string, object> json, bool save = false)
    {
        TimePlayed = Mathf.Max(TimePlayed, json.ContainsKey("TimePlayed") ? Convert.ToSingle(json["TimePlayed"]) : 0);

        CurrentScore = Mathf.Max(CurrentScore, json.ContainsKey("CurrentScore") ? Convert.ToInt32(json["CurrentScore"]) : 0);
        BestScore = Mathf.Max(BestScore, json.ContainsKey("BestScore") ? Convert.ToInt32(json["BestScore"]) : 0);
        TotalScore = Mathf.Max(TotalScore, json.ContainsKey("TotalScore") ? Convert.ToInt32(json["TotalScore"]) : 0);

        CoinCount = Mathf.Max(CoinCount, json.ContainsKey("CoinCount") ? Convert.ToInt32(json["CoinCount"]) : 0);

        PerfectLanding = Mathf.Max(PerfectLanding, json.ContainsKey("PerfectLanding") ? Convert.ToInt32(json["PerfectLanding"]) : 0);
        Teleported = Mathf.Max(Teleported, json.ContainsKey("Teleported") ? Convert.ToInt32(json["Teleported"]) : 0);
        Powershots = Mathf.Max(Powershots, json.ContainsKey("Powershots") ? Convert.ToInt32(json["Powershots"]) : 0);
        NoAdjusting = Mathf.Max(NoAdjusting, json.ContainsKey("NoAdjusting") ? Convert.ToInt32(json["NoAdjusting"]) : 0);
        IAPDone = Mathf.Max(IAPDone, json.ContainsKey("IAPDone") ? Convert.ToInt32(json["IAPDone"]) : 0);

        MissionComplete = Mathf.Max(MissionComplete, json.ContainsKey("MissionComplete") ? Convert.ToInt32(json["MissionComplete"]) : 0);
        MissionProgress = Mathf.Max(MissionProgress, json.ContainsKey("MissionProgress") ? Convert.ToInt32(json["MissionProgress"]) : 0);

        BestTotalScore = Mathf.Max(BestTotalScore, json.ContainsKey("BestTotalScore") ? Convert.ToInt32(json["BestTotalScore"]) : 0);
        LifeCount = Mathf.Max(LifeCount, json.ContainsKey("LifeCount") ? Convert.ToInt32(json["LifeCount"]) : 0);

        PlayerLevel = Mathf.Max(PlayerLevel, json.ContainsKey("PlayerLevel") ? Convert.ToInt32(json["PlayerLevel"]) : 0);
        PlayerExperiense = Mathf.Max(PlayerExperiense, json.ContainsKey("PlayerExperiense") ? Convert.ToInt32(json["PlayerExperiense"]) : 0);

        DiamondCount = Mathf.Max(DiamondCount, json.ContainsKey("DiamondCount") ? Convert.ToInt32(json["DiamondCount"]) : 0);

        MiniModeComboBest = Mathf.Max(MiniModeComboBest, json.ContainsKey("MiniModeCombo") ? Convert.ToInt32(json["MiniModeCombo"]) : 0);
        BigModeComboBest = Mathf.Max(BigModeComboBest, json.ContainsKey("BigModeCombo") ? Convert.ToInt32(json["BigModeCombo"]) : 0);
        TutorialCompleted = Mathf.Max(TutorialCompleted, json.ContainsKey("TutorialCompleted") ? Convert.ToInt32(json["TutorialCompleted"]) : 0);
        TotalRank = Mathf.Max(TotalRank, json.ContainsKey("TotalRank") ? Convert.ToInt32(json["TotalRank"]) : -1);
        MissionRank = Mathf.Max(MissionRank, json.ContainsKey("MissionRank") ? Convert.ToInt32(json["MissionRank"]) : -1);
        MissionTriesLeft = Mathf.Max(MissionTriesLeft, json.ContainsKey("MissionTriesLeft") ? Convert.ToInt32(json["MissionTriesLeft"]) : 5);
        MissionTriesNotification = Mathf.Max(MissionTriesNotification, json.ContainsKey("MissionTriesNotification") ? Convert.ToInt32(json["MissionTriesNotification"]) : 0);

        if (save)
            SaveStats();
    }

    public void SaveStats()
    {
        // Adding only the time since the last mark, then moving the mark, keeps the same seconds
        // from being counted twice across saves and GetPlayedTime calls.
        TimePlayed += Time.time - _sessionTimer;
        _sessionTimer = Time.time;

        // The slot id is read again here, not cached, so a slot recorded by LoadSave is used, and
        // with none stored, slot 0 is written.
        int id = GameDataController.Exists(SaveSlot) ? GameDataController.Load<int> (SaveSlot) : 0;
        
        string key = string.Format ("Ssavedata_{0}", id);
        GameDataController.Save (MiniJSON.Json.Serialize (ToJson ()), key);
        // PlayerPrefs.Save writes pending PlayerPrefs changes to disk.
        PlayerPrefs.Save ();
    }

    void OnApplicationPause(bool pausing)
    {
        // Only pausing saves, while resuming does nothing.
        if (pausing)
            SaveStats();
    }

    void OnApplicationQuit()
    {
        SaveStats();
    }

    public long GetPlayedTime()
    {
        TimePlayed += Time.time - _sessionTimer;
        _sessionTimer = Time.time;
        // The cast truncates before multiplying, so 12.7 seconds gives 12000 milliseconds.
        return (long)TimePlayed * 1000;
    }
    public void ClearMissionValues()
    {
        MissionCombo = 0;
        MissionPerfectLanding = 0;
        MissionPowershots = 0;
        MissionTeleported = 0;
        MissionCollectables = 0;
        MissionNoAdjusting = 0;
    }
    /// <summary>
    /// TutorialSwipeBlocked, TutorialStall and TutorialSideHopDirectionRight keep their values.
    /// </summary>
    public void ClearTutorialValues()
    {
        TutorialScore = 0;
        TutorialSwipe = 0;
        TutorialCombo = 0;
        TutorialKillCount = 0;
        TutorialControlBlocked = false;
    }
}
