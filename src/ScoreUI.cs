/*
 * Writes the current total, the best total and a count and value line for each score type from
 * ScoreManager into the panel's text fields. Only Collectable, Special and Landing details are
 * shown; other types are skipped, and a type with no detail keeps its previous text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour
{
    public Text Score;
    public Text HighScore;

    public Text Landed;
    public Text Collected;
    public Text Specials;

    public void UpdateScore()
    {
        // The format pads to four digits, so 42 shows as "0042"; larger numbers are not cut.
        Score.text = ScoreManager.Instance.TotalScore.ToString("0000");
        HighScore.text = string.Format("RECORD: {0:0000}", SaveGame.Instance.BestTotalScore);

        foreach (var detail in ScoreManager.Instance.ScoreDetails)
        {
            if(detail.Type == ScoreType.Collectable)
            {
                Collected.text = string.Format("x {0:00} = {1:000}", detail.Count, detail.Value);
            }
            else if (detail.Type == ScoreType.Special)
            {
                Specials.text = string.Format("x {0:00} = {1:000}", detail.Count, detail.Value);
            }
            else if (detail.Type == ScoreType.Landing)
            {
                Landed.text = string.Format("x {0:00} = {1:000}", detail.Count, detail.Value);
            }
        }
    }
}
