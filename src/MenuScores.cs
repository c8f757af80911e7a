/*
 * Counts the menu's best and total scores up from zero along NumberCurve, then writes the exact
 * values.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScores : MonoBehaviour
{
    public AnimationCurve NumberCurve;
    public Text BestCombo;
    public Text BestLanded;
    private float rulluTimer;

    private void Start()
    {
        rulluTimer = 0f;
    }

    void Update()
    {
        if (rulluTimer <= 2)
        {
            var eval = NumberCurve.Evaluate(rulluTimer / 2);
            BestCombo.text = Mathf.CeilToInt(Mathf.Lerp(0, SaveGame.Instance.BestScore, eval)).ToString("000");
            BestLanded.text = Mathf.CeilToInt(Mathf.Lerp(0, SaveGame.Instance.TotalScore, eval)).ToString("000");
            // Advancing at twice real time, the timer covers 0 to 2 in about one second, so the
            // curve input runs 0 to 1. The 000 format pads, so 7 shows as 007.
            rulluTimer += Time.deltaTime * 2f;
            if (rulluTimer > 2)
            {
                // Exact values replace the last eased frame once the count-up ends.
                BestCombo.text = SaveGame.Instance.BestScore.ToString("000");
                BestLanded.text = SaveGame.Instance.TotalScore.ToString("000");
            }
        }
    }
}
