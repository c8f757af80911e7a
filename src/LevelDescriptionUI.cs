/*
 * Intro panel for the current level. On enable it reads the current mission, resets the coin grid
 * for Collect missions, sets trajectory visibility and fills in the level number and mission text.
 * Close waits about a quarter second, hides the panel and clears mission values.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelDescriptionUI : MonoBehaviour
{
    public Text LevelText;
    public Text MissionText;

    private bool _closing;
    private CoinGrid _coinGrid;

    void Awake()
    {
        // The CoinGrid is looked up once and reused on each enable.
        _coinGrid = FindObjectOfType<CoinGrid>();
    }

    private void OnEnable()
    {
        if (MissionController.Instance == null)
        {
            return;
        }

        MissionController.Mission next = MissionController.Instance.GetCurrent();
        MissionController.MissionDetail mission = MissionController.Instance.GetDetails(next.Type);

        // Without mission details, the texts keep their previous content.
        if (mission == null)
        {
            return;
        }

        if (next.Type == MissionController.MissionType.Collect)
        {
            _coinGrid.ResetCollectMode();
        }

        UIController.Instance.ActivateTrajectory(next.IsTrajectoryEnabled);
        UIController.Instance.UpdateScores();

        LocalizationLoader.Instance.SetText(LevelText, "Locale.Level");
        // Shown one higher than GetNumber returns, with two digits. Example: 0 displays "01".
        LevelText.text = string.Format("{1} {0:00}",
            (MissionController.Instance.GetNumber(next) + 1), LevelText.text);

        LocalizationLoader.Instance.SetText(MissionText, mission.Description);

        MissionText.text =
            string.Format("{0} X {1} {2}", MissionText.text, next.CompletionValue,
                next.InARow ? LocalizationLoader.Instance.GetText("Locale.InARow") : string.Empty).ToUpper();
    }

    public void Close()
    {
        // This check ignores repeated taps while the close coroutine is running.
        if (_closing || !gameObject.activeSelf)
        {
            return;
        }

        _closing = true;
        StartCoroutine(WaitAndClose());
    }

    internal IEnumerator WaitAndClose()
    {
        float timer = 0f;
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        UIController.Instance.UpdateScores();
        UIController.Instance.ShowLevelDescription(false);
        // Mission values are cleared only after the panel is hidden.
        SaveGame.Instance.ClearMissionValues();

        _closing = false;
    }
}
