using UnityEngine;

/// <summary>
/// Sign-in and leaderboards over the platform's Social service. Boards are "Total" (lifetime
/// landings), "Mission" (missions completed) and each level's LeaderBoardId. A loaded rank is
/// written where the menus read it.
/// </summary>
[DefaultExecutionOrder(-100)]
public class GameCenter : MonoBehaviour
{
    /// <summary>
    /// Saved once the player has declined sign-in; while it exists Splash does not sign in.
    /// </summary>
    public const string STORAGE_CONNECT = "GameCenterConnect";

    private const string TotalBoard = "Total";
    private const string MissionBoard = "Mission";

    public static GameCenter Instance { get; private set; }

    private bool _hasLevelScore;
    private long _levelScore;
    private int _levelRank;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A level's loaded score and rank wait here until the failed screen shows them, since the
    /// scores usually arrive while the revive offer is still open.
    /// </summary>
    private void Update()
    {
        if (!_hasLevelScore)
            return;

        var failed = FindObjectOfType<LevelFailedUI>();
        if (failed != null)
        {
            failed.SetScore(_levelScore, _levelRank);
            _hasLevelScore = false;
        }
    }

    /// <summary>
    /// A failed sign-in that was not silent counts as the player declining, and is remembered.
    /// </summary>
    public void Authenticate(bool silent)
    {
        Social.localUser.Authenticate(success =>
        {
            if (!success && !silent)
            {
                GameDataController.Save(1, STORAGE_CONNECT);
            }
        });
    }

    /// <summary>
    /// Reports the score, then loads the board again so the new rank is stored.
    /// </summary>
    public void PostScore(int score, string leaderboardId)
    {
        Social.ReportScore(score, leaderboardId, success =>
        {
            if (success)
            {
                LoadScores(leaderboardId);
            }
        });
    }

    public void ShowLeaderboardsUI(string leaderboardId)
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Finds the local player's entry on the board. Its rank goes to SaveGame for "Total" and
    /// "Mission"; for a level board the score and rank go to the level's saved details and to the
    /// failed screen when it next shows.
    /// </summary>
    public void LoadScores(string leaderboardId)
    {
        Social.LoadScores(leaderboardId, scores =>
        {
            for (int i = 0; i < scores.Length; i++)
            {
                if (scores[i].userID != Social.localUser.id)
                    continue;

                if (leaderboardId == TotalBoard)
                {
                    SaveGame.Instance.TotalRank = scores[i].rank;
                }
                else if (leaderboardId == MissionBoard)
                {
                    SaveGame.Instance.MissionRank = scores[i].rank;
                }
                else
                {
                    ThemeController.Instance.SaveScoresWithId(leaderboardId, (int)scores[i].value, scores[i].rank);
                    _levelScore = scores[i].value;
                    _levelRank = scores[i].rank;
                    _hasLevelScore = true;
                }
                break;
            }
        });
    }
}
