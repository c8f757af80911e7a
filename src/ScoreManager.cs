/*
 * Holds the running total and a per-type breakdown for landing, collectable and special scores.
 * AddScore adds a value to the matching ScoreDetail and to the total, raises SaveGame's best total
 * when it is passed and refreshes the UI. Clear resets both the breakdown and the total.
 */
using System.Collections.Generic;

[System.Serializable]
public class ScoreDetail
{
    public ScoreType Type;
    public int Value;
    public int Count;

    public ScoreDetail(ScoreType type)
    {
        Type = type;
    }
}

public class ScoreManager : UnityEngine.MonoBehaviour
{
    public int TotalScore { get; private set; }
    /// <summary>
    /// Filled in Start, so it is null before Start runs.
    /// </summary>
    public List<ScoreDetail> ScoreDetails { get; private set; }
    public static ScoreManager Instance { get; private set; }

    // Use this for initialization
    private void Start()
    {
        Instance = this;
        TotalScore = 0;
        ScoreDetails = new List<ScoreDetail> { new ScoreDetail(ScoreType.Landing), new ScoreDetail(ScoreType.Collectable), new ScoreDetail(ScoreType.Special) };

        if (UIController.Instance != null)
        {
            UIController.Instance.UpdateScores();
        }
    }

    public void AddScore(ScoreType type, int value)
    {
        // A type with no ScoreDetail entry changes nothing, not even the total.
        foreach (var detail in ScoreDetails)
        {
            if (detail.Type != type)
            {
                continue;
            }

            TotalScore += value;
            if (TotalScore > SaveGame.Instance.BestTotalScore)
            {
                SaveGame.Instance.BestTotalScore = TotalScore;
            }

            detail.Value += value;
            // Count is the number of AddScore calls for the type, and Value is their sum.
            detail.Count++;

            UIController.Instance.UpdateScores();
            break;
        }
    }

    public void Clear()
    {
        ScoreDetails.Clear();
        ScoreDetails.Add(new ScoreDetail(ScoreType.Landing));
        ScoreDetails.Add(new ScoreDetail(ScoreType.Collectable));
        ScoreDetails.Add(new ScoreDetail(ScoreType.Special));
        TotalScore = 0;
        UIController.Instance.UpdateScores();
    }
}
