/*
 * Makes a present available after GenerateTimeInMillis of wall-clock time. FixedUpdate counts
 * _timer down in seconds; when it crosses the threshold, it sets the saved "LAvailable" flag and
 * restarts the countdown from now. CalculateTime makes the same check from the stored start after
 * a restart or pause. Only one present is held, and no new one is granted while it waits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PresentGenerator : MonoBehaviour
{
    public static PresentGenerator Instance { get; private set; }
    private const string PrefixTimer = "ConTimer";
    /// <summary>
    /// Inspector value in milliseconds, divided by 1000 for _timer.
    /// </summary>
    public float GenerateTimeInMillis;
    private long _storeTime;

    private float _timer;
    /// <summary>
    /// Awake and OnEnable run before Start, so CalculateTime and SaveTime do nothing until Start
    /// sets this flag.
    /// </summary>
    private bool _started;

    private void Awake()
    {
        Instance = this;
        _timer = GenerateTimeInMillis / 1000;
    }

    // Use this for initialization
    private void Start()
    {
        _started = true;
        // The stored start of the countdown is kept while a present waits, so saving before the
        // next count does not overwrite it.
        _storeTime = Convert.ToInt64(PlayerPrefs.GetString(PrefixTimer, DateTime.Now.ToBinary().ToString()));
        CalculateTime();
    }

    private void OnApplicationPause(bool paused)
    {
        CalculateTime();
        SaveTime();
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
        if (_timer <= 0)
        {
            return;
        }
        _timer -= Time.fixedDeltaTime;
        // With a Treasure bonus copter, the present arrives when 20 seconds remain instead of at
        // zero.
        if (!(_timer < (CopterContainer.Instance.Current().BonusType == CopterContainer.CopterBonusType.Treasure ? 20 : 0)))
        {
            return;
        }
        if (!_started || IsPresentAvailable())
        {
            return;
        }        

        GameDataController.Save(true, "LAvailable");
        _timer = GenerateTimeInMillis / 1000;
        _storeTime = DateTime.Now.ToBinary();
        SaveTime();
    }

    private void SaveTime()
    {
        if (!_started)
        {
            return;
        }
        PlayerPrefs.SetString(PrefixTimer, DateTime.FromBinary(_storeTime).ToBinary().ToString());
        PlayerPrefs.Save();
    }

    public bool IsPresentAvailable()
    {
        return GameDataController.Exists("LAvailable") && GameDataController.Load<bool>("LAvailable");        
    }

    private void CalculateTime()
    {
        if (!_started || IsPresentAvailable())
        {
            return;
        }

        var storedTime = Convert.ToInt64(PlayerPrefs.GetString(PrefixTimer, DateTime.Now.ToBinary().ToString()));
        var currentDate = DateTime.FromBinary(storedTime);
        var now = DateTime.Now;
        var gotPresent = false;
        // However long the gap, at most one present is granted, and the countdown restarts from
        // now rather than from the overdue time.
        if ((now - currentDate).TotalMilliseconds > GenerateTimeInMillis)
        {
            gotPresent = true;
            currentDate = now;
        }
        _storeTime = Convert.ToInt64(currentDate.ToBinary().ToString());

        // Calculate react time
        var diffTime = now - currentDate;
        var diffInSeconds = diffTime.TotalSeconds;
        // Example: an interval of 600000 ms and a start 200 s ago leave _timer at 400.
        _timer = GenerateTimeInMillis / 1000 - Convert.ToSingle(diffInSeconds);

        if (gotPresent)
        {
            GameDataController.Save(true, "LAvailable");
            SaveTime();
        }
    }
}
