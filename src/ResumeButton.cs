/*
 * Shows or hides the resume button and labels it for the current game mode: theme name and score
 * in Battle, mission level in Missions, and blank labels otherwise. It redraws itself when the
 * language changes.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ResumeButton : MonoBehaviour
{
    public Text LevelName;
    public Text Score;

    private void Start()
    {
        // The handler is added on Start and removed when the button is destroyed.
        LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
    }

    private void OnLanguageChanged(LanguageManager languagemanager)
    {
        // Only an active button is redrawn, and redrawing always keeps it shown.
        if (gameObject.activeSelf)
        {
            ShowResume(true);
        }
    }

    public void ShowResume(bool show)
    {
        // Any missing controller hides the button instead of throwing.
        if (GameModeController.Instance == null || MissionController.Instance == null || ThemeController.Instance == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(show);

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            LocalizationLoader.Instance.SetText(LevelName, ThemeController.Instance.GetCurrent().ThemeName);
            // The theme name is followed by two spaces and its details text.
            LevelName.text = string.Format("{0}  {1}", LevelName.text, ThemeController.Instance.GetCurrent().ThemeNameDetails);

            LocalizationLoader.Instance.SetText(Score, "Locale.Score");
            // The localized label comes first and the current score after it.
            Score.text = string.Format("{1} {0}", SaveGame.Instance.CurrentScore, Score.text);
        }
        else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            // Set by MissionsPopUp.ButtonHome; in that case the button stays hidden in Missions
            // mode.
            if (MissionGenerator.Instance == null || MissionGenerator.Instance.HideHome)
            {
                gameObject.SetActive(false);
                return;
            }

            LocalizationLoader.Instance.SetText(LevelName, "Locale.Missions");

            LocalizationLoader.Instance.SetText(Score, "Locale.Level");
            // The zero-based mission number is shown one-based after a '#', e.g. number 2 gives
            // "#3".
            Score.text = string.Format("{1} #{0}", MissionController.Instance.GetNumber(MissionController.Instance.GetCurrent()) + 1, Score.text);
        }
        else
        {
            LevelName.text = string.Empty;
            Score.text = string.Empty;
        }
    }
}
