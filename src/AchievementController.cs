using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Holds the achievements, in Group order, with their saved state. An achievement's id is its
/// index in Achievements. Runs early so the list is ready when the profile panel builds its rows in
/// Awake.
/// </summary>
[DefaultExecutionOrder(-100)]
public class AchievementController : MonoBehaviour
{
    [Serializable]
    public class LocalAchievement
    {
        /// <summary>
        /// Localization key of the text shown in the list and in the notification.
        /// </summary>
        public string Description;
        public int CoinPrize;
        public bool Achieved;
        public bool Collected;
        public int Value;
        public int CompletionValue;
        /// <summary>
        /// Index into AchievementUIManager.SplitterTexts, the heading the row sits under.
        /// </summary>
        public int Group;
    }

    public const int AchievementTutorial = 0;
    public const int AchievementTwitter = 1;
    public const int AchievementFacebook = 2;

    private const string AchievementSavePrefix = "AchievementSaveDetails";

    public List<LocalAchievement> Achievements;

    public static AchievementController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;

        if (GameDataController.Exists(AchievementSavePrefix))
        {
            FromJson(Json.Deserialize(GameDataController.Load<string>(AchievementSavePrefix)) as Dictionary<string, object>);
        }
    }

    private void SaveAchievements()
    {
        GameDataController.Save(Json.Serialize(ToJson()), AchievementSavePrefix);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keyed by the achievement's index.
    /// </summary>
    public Dictionary<string, object> ToJson()
    {
        var result = new Dictionary<string, object>();
        for (int i = 0; i < Achievements.Count; i++)
        {
            var details = new Dictionary<string, object>();
            details.Add("Achieved", Achievements[i].Achieved ? 1 : 0);
            details.Add("Collected", Achievements[i].Collected ? 1 : 0);
            details.Add("Value", Achievements[i].Value);
            result.Add(i.ToString(), details);
        }
        return result;
    }

    /// <summary>
    /// A save can only mark an achievement achieved or collected, never undo it, and Value takes
    /// the larger of the saved and current values.
    /// </summary>
    public void FromJson(Dictionary<string, object> json)
    {
        for (int i = 0; i < Achievements.Count; i++)
        {
            if (!json.ContainsKey(i.ToString()))
                continue;

            var details = json[i.ToString()] as Dictionary<string, object>;
            Achievements[i].Achieved = Achievements[i].Achieved || details.ContainsKey("Achieved") && Convert.ToInt32(details["Achieved"]) == 1;
            Achievements[i].Collected = Achievements[i].Collected || details.ContainsKey("Collected") && Convert.ToInt32(details["Collected"]) == 1;
            Achievements[i].Value = Mathf.Max(Achievements[i].Value, details.ContainsKey("Value") ? Convert.ToInt32(details["Value"]) : 0);
        }
    }

    public LocalAchievement GetAchievement(int id)
    {
        return Achievements[id];
    }

    /// <summary>
    /// Marks the achievement done, fills its progress and shows the notification. Later calls for
    /// the same id do nothing.
    /// </summary>
    public void GiveAchievement(int id)
    {
        if (id < 0 || id >= Achievements.Count || Achievements[id].Achieved)
            return;

        Achievements[id].Achieved = true;
        Achievements[id].Value = Achievements[id].CompletionValue;
        SaveAchievements();

        UIController.Instance.ShowAchievementNotification(LocalizationLoader.Instance.GetText(Achievements[id].Description));
    }

    /// <summary>
    /// Marks an achieved prize collected and returns its coins. Returns 0 if it is not achieved or
    /// already collected.
    /// </summary>
    public int SetCollected(int id)
    {
        if (id < 0 || id >= Achievements.Count || !Achievements[id].Achieved || Achievements[id].Collected)
            return 0;

        Achievements[id].Collected = true;
        SaveAchievements();
        return Achievements[id].CoinPrize;
    }
}
