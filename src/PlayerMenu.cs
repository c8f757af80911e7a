/*
 * Fills the player menu each time it is enabled. It shows the player level, total landings and
 * completed missions, and the rank for total score and for missions read from the save after
 * requesting leaderboard scores. It then refreshes the achievement list.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class PlayerMenu : MonoBehaviour
{
    public Text PlayerLevelText;
    public Text BestComboText;
    public Text ComboRank;
    public Text MissionsCompletedText;
    public Text MissionsRank;
    public AchievementUIManager AchUIManager;

    private void OnEnable()
    {
        // Skips everything while MissionController does not exist, leaving the labels unchanged.
        if (MissionController.Instance == null)
        {
            return;
        }

        // Levels are stored zero-based and shown one-based.
        PlayerLevelText.text = string.Format("{0}", SaveGame.Instance.PlayerLevel + 1);

        LocalizationLoader.Instance.SetText(BestComboText, "Locale.Landings");
        BestComboText.text = string.Format("{0} {1}", BestComboText.text, SaveGame.Instance.TotalScore);

        LocalizationLoader.Instance.SetText(MissionsCompletedText, "Locale.Missions");
        MissionsCompletedText.text = string.Format("{0} {1}", MissionsCompletedText.text, SaveGame.Instance.MissionComplete);

        // The rank shown is whatever TotalRank holds right after LoadScores is called.
        GameCenter.Instance.LoadScores("Total");
        var score = SaveGame.Instance.TotalRank;
        // The text is cleared before localizing so the appended rank does not repeat across
        // enables.
        ComboRank.text = string.Empty;
        LocalizationLoader.Instance.SetText(ComboRank, "Locale.Rank");
        // A rank of zero or less is shown as "-".
        ComboRank.text = string.Format("{0} {1}", ComboRank.text, score > 0 ? score.ToString() : "-");

        GameCenter.Instance.LoadScores("Mission");
        var missions = SaveGame.Instance.MissionRank;
        MissionsRank.text = string.Empty;
        LocalizationLoader.Instance.SetText(MissionsRank, "Locale.Rank");
        // Missions rank follows the same rule: zero or less shows "-".
        MissionsRank.text = string.Format("{0} {1}", MissionsRank.text, missions > 0 ? missions.ToString() : "-");
        
        AchUIManager.UpdateAchievements();
    }

    public void ButtonGameCenter()
    {
        // Opens the achievements view through the GameCenter wrapper.
        GameCenter.Instance.ShowAchievementsUI();
    }
}
