/*
 * Runs an hourly free treasure. A start time kept in PlayerPrefs is compared with the clock, and
 * once more than an hour has passed, a persisted flag marks the treasure ready. CalculateTime
 * derives the seconds left from the stored start, FixedUpdate counts them down on screen and
 * rechecks when they run out, and StartCounter begins a new hour after the treasure is claimed.
 * Pausing and disabling save the start time, and the same remaining time is used to schedule
 * Android reminders.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuTreasure : MonoBehaviour
{
    private const string TreasureAvailable = "PresentAvailable";
    private const string PrefixTimer = "PresentTimer";
    public Text TimerText;
    public const float GenerateTimeInMillis = 3.6e6f;
    /// <summary>
    /// Start of the current hour as a DateTime binary value, written to PlayerPrefs by SaveTime.
    /// </summary>
    private long _storeTime;
    private float _timer;
    /// <summary>
    /// Stays false until Start, so the OnEnable call that Unity makes before Start does nothing.
    /// </summary>
    private bool _started;
    public Animator BoxAnimator;
    public AnimationClip BoxReadyClip;
    public AnimationClip BoxStaticClip;
    private bool _boxReadyPlaying;

    private void Awake()
    {
        _timer = 3600;
    }

    private void Start()
    {
        _started = true;
        CalculateTime();
    }

    private void OnApplicationPause(bool paused)
    {
        CalculateTime();
        SaveTime();
    }

    private void OnApplicationQuit()
    {

    }

    public void CreateAndroidNotifications()
    {
        // The treasure reminder needs the player's opt-in and a treasure still pending, and fires
        // after the seconds left. The tries reminder needs its setting at 1 and tries below the
        // reset count.
        if (GameDataController.Exists("ReminderOpened") && !IsPresentAvailable())
        {
            AndroidNotificationManager.ScheduleLocalNotification(LocalizationLoader.Instance.GetText("Locale.TreasureReady"), (int)_timer);
        }
        if (SaveGame.Instance.MissionTriesNotification == 1 && SaveGame.Instance.MissionTriesLeft < MissionGenerator.TriesReset)
        {
            AndroidNotificationManager.ScheduleLocalNotification(LocalizationLoader.Instance.GetText("Locale.TriesReady"), (int)MissionGenerator.Instance.GetTimer());
        }
    }

    private void OnDisable()
    {
        CalculateTime();
        SaveTime();
    }

    private void OnEnable()
    {
        CalculateTime();
    }

    private void FixedUpdate()
    {
        // A ready treasure hides the countdown text.
        if (IsPresentAvailable())
        {
            TimerText.text = string.Empty;
            return;
        }
        if (_timer > 0f)
        {
            _timer -= Time.fixedDeltaTime;
            // Running out calls CalculateTime, which rechecks the clock. It raises the ready flag
            // once more than an hour has elapsed, and otherwise resets the countdown to the real
            // remainder.
            if (_timer < 0f)
            {
                CalculateTime();
            }
            TimerText.text = Utils.FormatTimeLeftMinutes(_timer);
        }
    }

    private void SaveTime()
    {
        // Before Start, _storeTime has not been computed, so nothing is written.
        if (!_started)
        {
            return;
        }
        PlayerPrefs.SetString(PrefixTimer, DateTime.FromBinary(_storeTime).ToBinary().ToString());
        PlayerPrefs.Save();
    }

    public bool IsPresentAvailable()
    {
        var isPresentAvailable = GameDataController.Exists(TreasureAvailable) && GameDataController.Load<bool>(TreasureAvailable);
        // Besides reporting, the first true result starts the ready animation; StartCounter clears
        // _boxReadyPlaying so it can play again.
        if (isPresentAvailable && !_boxReadyPlaying)
        {
            BoxAnimator.Play(BoxReadyClip.name, -1, 0f);
            _boxReadyPlaying = true;
        }
        return isPresentAvailable;
    }

    public void StartCounter()
    {
        // Starts a new hour from now, clears the ready flag, returns the box to its static clip
        // and hides the treasure notification.
        _storeTime = DateTime.Now.ToBinary();
        _timer = 3600;
        SaveTime();
        GameDataController.Save(false, TreasureAvailable);
        _boxReadyPlaying = false;
        BoxAnimator.Play(BoxStaticClip.name, -1, 0f);
        UIController.Instance.SetNotificationController(false, NotificationController.NotificationType.Treasure);
    }

    public void ButtonOpenPrizeBox()
    {
        UIController.Instance.ShowTreasurePopUp(IsPresentAvailable() ? MenuTreasurePopUpController.TreasureState.Opening : MenuTreasurePopUpController.TreasureState.WatchAd);
    }

    private void CalculateTime()
    {
        if (!_started)
        {
            return;
        }
        if (IsPresentAvailable())
        {
            return;
        }
        // With no stored time, the default is now, which leaves a full hour.
        var counterTime = Convert.ToInt64(PlayerPrefs.GetString(PrefixTimer, DateTime.Now.ToBinary().ToString()));
        var diff = DateTime.FromBinary(counterTime);
        var current = DateTime.Now;
        var gotGift = false;
        // More than an hour since the stored start makes the treasure ready and restarts the hour
        // at now. Otherwise, a start 20 minutes ago leaves 3600 − 1200 = 2400 seconds.
        if (((current - diff).TotalMilliseconds > (3600 * 1000)))
        {
            gotGift = true;
            diff = current;
        }
        _storeTime = diff.ToBinary();
        var totalSeconds = (current - diff).TotalSeconds;
        _timer = 3600 - Convert.ToSingle(totalSeconds);
        if (gotGift)
        {
            GameDataController.Save(true, TreasureAvailable);
            // The notification is skipped when no UIController instance exists.
            if (UIController.Instance != null)
            {
                UIController.Instance.SetNotificationController(true, NotificationController.NotificationType.Treasure);
            }
            SaveTime();
        }
    }
}
