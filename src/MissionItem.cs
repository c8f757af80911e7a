/*
 * Fills one row of the mission list and starts that mission when tapped. SetDetails compares the
 * mission's zero-based index with the saved MissionProgress to mark the row completed, current or
 * locked. ButtonStart resets tutorial flags, refills lives, starts the mission and closes the list
 * after 0.2 seconds.
 */
using System;
using System.Collections;
using Ricimi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MissionItem : MonoBehaviour
{
    public Text MissionText;
    public Text MissionNumber;
    public GameObject MissionCompleted;
    public GameObject MissionLocked;
    public Transform Root;
    public Image CopperImage;
    public bool IsBoss;

    private int _missionIndex;

    private bool _close;

    public bool SetDetails(MissionController.Mission mission)
    {
        var details = MissionController.Instance.GetDetails(mission.Type);
        LocalizationLoader.Instance.SetText(MissionText, details.Description);
        // Description, target count and an optional in-a-row suffix, all upper-cased.
        MissionText.text = string.Format("{0} X {1} {2}", MissionText.text, mission.CompletionValue, mission.InARow ? LocalizationLoader.Instance.GetText("Locale.InARow") : string.Empty).ToUpper();
        _missionIndex = MissionController.Instance.GetNumber(mission);
        var nextIndex = _missionIndex + 1;
        MissionNumber.text = string.Format("{0}", nextIndex);
        // Progress counts finished missions. With progress 3, index 2 is completed, index 3 is
        // current and index 4 is locked.
        MissionCompleted.SetActive((SaveGame.Instance.MissionProgress > nextIndex - 1));
        MissionLocked.SetActive((SaveGame.Instance.MissionProgress < nextIndex - 1));

        CopperImage.sprite = ThemeController.Instance.GetThemeImageSmall(mission.ThemeType);
        // Completed and locked rows are shrunk to 85% and their Animator is stopped; only the
        // current row animates at full size.
        if (MissionCompleted.activeSelf || MissionLocked.activeSelf)
        {
            Root.localScale = Vector3.one * 0.85f;
            Root.GetComponent<Animator>().enabled = false;
        }
        else
        {
            Root.localScale = Vector3.one;
            Root.GetComponent<Animator>().enabled = true;
        }

        GetComponent<AnimatedButton>().interactable = !MissionLocked.activeSelf;
        _close = false;
        // Returns whether this row is locked.
        return MissionLocked.activeSelf;
    }

    public void ButtonStart()
    {
        // Blocks repeat taps; SetDetails re-arms it.
        if (_close)
        {
            return;
        }
        _close = true;
        AudioController.Instance.Play(AudioTag.AudioTagEffect.ButtonShort);
        SaveGame.Instance.TutorialControlBlocked = false;
        SaveGame.Instance.TutorialStall = false;
        SaveGame.Instance.TutorialSwipeBlocked = false;
        MissionGenerator.Instance.HideHome = false;
        // Lives are topped up to the copter's maximum, so 1 of 3 collects 2.
        if (SaveGame.Instance.LifeCount < CopterContainer.Instance.Current().Lifes)
        {
            UIController.Instance.CollectLife(CopterContainer.Instance.Current().Lifes - SaveGame.Instance.LifeCount);
        }
        MissionController.Instance.StartMission(_missionIndex);
        MissionGenerator.Instance.StartMissions();
        UIController.Instance.StartGame(GameModeController.GameMode.Missions);
        StartCoroutine(CloseThis());
    }

    /// <summary>
    /// Static, so it touches no row fields; it finds the missions pop-up and the main menu by type.
    /// </summary>
    private static IEnumerator CloseThis()
    {
        var timer = 0f;
        while (timer <= 0.2f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        FindObjectOfType<MissionsPopUp>().GetComponent<Popup>().Close();
        UIController.Instance.Resume();

        var mm = FindObjectOfType<MainMenu>();

        if (mm != null)
            mm.gameObject.SetActive(false);
    }
}
