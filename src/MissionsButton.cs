/*
 * Drives the missions button: while attempts remain it shows the count, and when none are left it
 * shows a countdown from MissionGenerator refreshed once per second. Update compares a cached
 * attempt count with the saved one to rebuild the display whenever it changes.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class MissionsButton : MonoBehaviour
{
    public Text TriesLeftText;
    public Text TimerText;
    public Text MissionsCompletedText;

    public GameObject TriesLeftBox;
    public GameObject TimerBox;

    private float _timer;
    /// <summary>
    /// Last attempt count shown; Update compares it with the saved value to notice changes.
    /// </summary>
    private int _tries;

    private void OnEnable()
    {
        UpdateMissionInfos();
    }

    private void UpdateMissionInfos()
    {
        if (MissionGenerator.Instance == null)
        {
            return;
        }

        _tries = SaveGame.Instance.MissionTriesLeft;

        if (SaveGame.Instance.MissionTriesLeft > 0)
        {
            TimerBox.SetActive(false);
            TriesLeftBox.SetActive(true);
            TriesLeftText.text = string.Format("ATTEMPTS LEFT :  {0}", _tries);
        }
        else
        {
            TimerBox.SetActive(true);
            TriesLeftBox.SetActive(false);
            TimerText.text = Utils.FormatTimeLeft(MissionGenerator.Instance.GetTimer());
            // The first countdown refresh comes 0.1 seconds after switching to the timer box.
            _timer = 0.1f;
        }
    }

    internal void Update()
    {
        if (_tries != SaveGame.Instance.MissionTriesLeft)
        {
            // A change from zero to some attempts plays an unlock sound before the display
            // switches back.
            if (_tries == 0 && SaveGame.Instance.MissionTriesLeft > 0)
            {
                AudioController.Instance.Play(AudioTag.AudioTagEffect.CopterUnlock);
            }
            
            UpdateMissionInfos();
        }

        if (!TimerBox.activeSelf)
        {
            return;
        }

        _timer -= Time.deltaTime;

        if (_timer < 0f)
        {
            _timer = 1f;
            TimerText.text = Utils.FormatTimeLeft(MissionGenerator.Instance.GetTimer());
        }
    }
}
