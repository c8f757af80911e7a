/*
 * Level-completed screen. On enable it awards experience (×1.5 for copters with the Experience
 * bonus), tops lives up to the copter's Lifes value, fills in the next level's texts and sets up
 * the experience bar. Update runs the bar in two phases driven by _fillTimer: a short delay, then
 * a countdown from 1 passed to LevelFiller, after which the continue button appears. Close,
 * ButtonContinue and ButtonHome set _closing and start a coroutine that waits about a quarter
 * second before restarting, advancing or going home, so repeated taps are ignored until it
 * finishes.
 */
using System.Collections;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedUI : MonoBehaviour
{
    public Text LevelText;
    public Text LevelNextText;
    public Text MissionNextText;
    public Text LevelNextExperience;
    public GameObject ContinueButton;
    public PlayerLevelFiller LevelFiller;

    private bool _closing;
    private float _fillTimer;
    private float _speed = 0.75f;
    private int _waiting;
    private int _level;

    private void OnEnable()
    {
        if (MissionController.Instance == null)
        {
            return;
        }

        ContinueButton.SetActive(false);

        _closing = false;
        int expGain = MissionController.Instance.CompletedExp;

        MissionController.Mission next = MissionController.Instance.GetNext();
        // _level is the number of the next mission and is shown one higher. Example: 7 displays as
        // "08".
        _level = MissionController.Instance.GetNumber(next);

        // The tutorial achievement is given only once, when the next level number is 8 and the
        // flag is not yet set.
        if (_level == 8 && SaveGame.Instance.TutorialCompleted != 1)
        {
            AchievementController.Instance.GiveAchievement(AchievementController.AchievementTutorial);
            SaveGame.Instance.TutorialCompleted = 1;
        }

        LocalizationLoader.Instance.SetText(LevelText, "Locale.LevelCompleted");

        MissionController.MissionDetail mission = MissionController.Instance.GetDetails(next.Type);

        // Example: Lifes 3 with LifeCount 1 collects 2 lives.
        if (SaveGame.Instance.LifeCount < CopterContainer.Instance.Current().Lifes)
        {
            UIController.Instance.CollectLife(CopterContainer.Instance.Current().Lifes - SaveGame.Instance.LifeCount);
        }

        LocalizationLoader.Instance.SetText(LevelNextText, "Locale.Level");
        LevelNextText.text = string.Format("{1} {0:00}", _level + 1, LevelNextText.text);

        LocalizationLoader.Instance.SetText(MissionNextText, mission.Description);

        // Example result: the description, then "X 10", then the localized in-a-row text, all
        // upper-cased. Without InARow the suffix is empty.
        MissionNextText.text =
            string.Format("{0} X {1} {2}", MissionNextText.text, next.CompletionValue,
                next.InARow ? LocalizationLoader.Instance.GetText("Locale.InARow") : string.Empty).ToUpper();

        LocalizationLoader.Instance.SetText(LevelNextExperience, "Locale.AwardExp");
        LevelNextExperience.text = string.Format("{1} +{0:00}", next.Experience, LevelNextExperience.text);

        float modifiedExpGain = expGain;
        // Example: 15 experience with the Experience bonus becomes 22.5, which floors to 22.
        modifiedExpGain *= CopterContainer.Instance.Current().BonusType == CopterContainer.CopterBonusType.Experience ? 1.5f : 1f;

        // The old total is kept so the bar animates from the value before this gain.
        int now = SaveGame.Instance.PlayerExperiense;
        SaveGame.Instance.PlayerExperiense += Mathf.FloorToInt(modifiedExpGain);

        // The value returned by SetStartValues sets the speed, with a floor of 0.5. Example: 0.1
        // gives 1.5, and 0.9 gives 0.3, which is raised to 0.5.
        _speed = Mathf.Max(0.5f, 1.5f*(1.1f - LevelFiller.SetStartValues(now, Mathf.FloorToInt(modifiedExpGain))));
        _fillTimer = 0.1f;
        _waiting = 0;
    }

    internal void Update()
    {
        if (_fillTimer > 0)
        {
            _fillTimer -= Time.deltaTime*_speed;

            // Phase one only waits for 0.1 divided by speed seconds. It then switches to phase two
            // with a timer of 1.
            if (_waiting == 0)
            {
                if (_fillTimer <= 0)
                {
                    _waiting = 1;
                    _fillTimer = 1f;
                }

                return;
            }

            LevelFiller.UpdateFill(_fillTimer);

            // Once the timer reaches zero, the outer check fails on later frames, so the coroutine
            // starts only once. A level-up adds a one-second pause.
            if (_fillTimer <= 0)
            {
                StartCoroutine(ShowContinueButton(LevelFiller.LevelingUp ? 1f : 0f));
            }
        }
    }

    public void Close()
    {
        // Closing is refused while the bar is still running. ButtonHome has no such check and
        // works during the animation.
        if (_closing || !gameObject.activeSelf || _fillTimer > 0)
        {
            return;
        }

        _closing = true;
        StartCoroutine(WaitAndRestart());
    }

    public void ButtonContinue()
    {
        if (_closing || !gameObject.activeSelf || _fillTimer > 0)
        {
            return;
        }

        _closing = true;
        StartCoroutine(WaitAndContinue());
    }

    public void ButtonHome()
    {
        if (_closing)
        {
            return;
        }

        _closing = true;
        // Mission values are cleared at once, not after the delay.
        SaveGame.Instance.ClearMissionValues();

        StartCoroutine(WaitAndHome());

        MissionGenerator.Instance.HideHome = true;
        UnityAdsIntegration.Instance.ShowInterstitial();
    }

    internal IEnumerator ShowContinueButton(float waitTime)
    {
        if (waitTime > 0)
        {
            float timer = 0f;

            while (timer <= waitTime)
            {
                timer += Time.deltaTime;
                yield return null;
            }
        }

        ContinueButton.SetActive(true);

        // Check if showing the unlockable endless mode popup!
        if (_level == 7 && !GameDataController.Exists("ShowEndlessUnlock")) // Save in JSON so that it doesn't show unlimited amount of times because of cheating!
        {
            if (FindObjectOfType<PlayerLevelUpController>() == null)
            {
                UIController.Instance.ShowEndlessModeUnlockedPopUp();
                GameDataController.Save(false, "ShowEndlessUnlock");
            }
            else
            {
                GameDataController.Save(true, "ShowEndlessUnlock");
            }
        }
    }

    internal IEnumerator WaitAndHome()
    {
        // The wait ends after frame times add up to more than 0.25 seconds.
        float timer = 0f;
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        MissionController.Instance.IsCompleted = false;
        UIController.Instance.ShowLevelCompleted(false);
        UIController.Instance.UpdateScores();
        UIController.Instance.ButtonHome();

        _closing = false;
    }

    internal IEnumerator WaitAndRestart()
    {
        float timer = 0f;
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        MissionController.Instance.RestartMission();
        UIController.Instance.ShowLevelCompleted(false);
        UIController.Instance.UpdateScores();
        UIController.Instance.FadeToIngameMusic();

        _closing = false;
    }

    internal IEnumerator WaitAndContinue()
    {
        float timer = 0f;
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // The mission advances before the theme and UI refresh, so they reflect the new mission.
        MissionController.Instance.NextMission();
        MissionController.Instance.IsCompleted = false;
        ThemeController.Instance.ActivateMissionTheme();
        UIController.Instance.ShowLevelCompleted(false);
        // The trajectory count is raised to at least the copter's Toughness and never lowered
        // here.
        SaveGame.Instance.TrajectoryCount = Mathf.Max(SaveGame.Instance.TrajectoryCount,
            CopterContainer.Instance.Current().Toughness);
        UIController.Instance.UpdateScores();
        UIController.Instance.FadeToIngameMusic();

        if (MissionController.Instance.AllCompleted)
        {
            UIController.Instance.ButtonHome();
            UIController.Instance.ShowMissionsCompleted();
        }
        else if (_level > 0 && _level%5 == 0 &&
                 MissionController.Instance.LastUnlocked == _level - 1)
        {
            UIController.Instance.ButtonMissions();
            UIController.Instance.ShowMissionDiamondPopUp();
            SaveGame.Instance.MissionTriesLeft++;
        }
        else
        {
            UIController.Instance.ShowLevelDescription(true);
            UnityAdsIntegration.Instance.ShowInterstitial();
        }
        // The reset means the diamond branch needs LastUnlocked to be set again before it can run.
        MissionController.Instance.LastUnlocked = -1;
        _closing = false;
    }
}
