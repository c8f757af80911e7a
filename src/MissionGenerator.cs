/*
 * Refills mission tries, one every 1200 seconds, up to TriesReset. FixedUpdate counts _timer down
 * while tries are below the cap and adds a try when it passes zero. On start, enable and pause,
 * CalculateTime turns the wall-clock time since the stored countdown start into earned tries and
 * the seconds remaining. The countdown start is kept in _storeTime, and SaveTime writes it to
 * PlayerPrefs as DateTime binary text.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class MissionGenerator : MonoBehaviour
{
    private const string PrefixTimer = "MisTimer";
    /// <summary>
    /// 1,200,000 ms, the same 1200 seconds used for _timer.
    /// </summary>
    private const float GenerateTimeInMillis = 1000 * 1200;
    public const int TriesReset = 5;
    private long _storeTime;
    private float _timer;
    public static MissionGenerator Instance { get; private set; }
    public bool HideHome { get; set; }

    private void Awake()
    {
        Instance = this;
        _timer = 1200;
    }

    // Use this for initialization
    private void Start()
    {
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
        // Counting stops while tries are full.
        if (SaveGame.Instance.MissionTriesLeft >= TriesReset || _timer <= 0)
        {
            return;
        }
        _timer -= Time.fixedDeltaTime;
        if (!(_timer < 0))
        {
            return;
        }
        // Each restart stores the current time as the new countdown start.
        SaveGame.Instance.MissionTriesLeft = Mathf.Min(SaveGame.Instance.MissionTriesLeft + 1, TriesReset);
        HideHome = false;
        _timer = 1200;

        _storeTime = Convert.ToInt64(DateTime.Now.ToBinary().ToString());
        SaveTime();
    }

    public float GetTimer()
    {
        return _timer;
    }

    private void SaveTime()
    {
        PlayerPrefs.SetString(PrefixTimer, DateTime.FromBinary(_storeTime).ToBinary().ToString());
        PlayerPrefs.Save();
    }

    public void StartMissions()
    {
        // Starts the countdown when tries are exactly one below the cap, that is, on the first try
        // taken from a full set.
        if (SaveGame.Instance.MissionTriesLeft == TriesReset - 1)
        {
            SetMissionTimerOn();
        }
    }

    private void SetMissionTimerOn()
    {
        _timer = 1200;
        _storeTime = Convert.ToInt64(DateTime.Now.ToBinary().ToString());
        SaveTime();
    }

    public bool IsMissionsAvailable()
    {
        return SaveGame.Instance.MissionTriesLeft >= TriesReset;
    }

    private void CalculateTime()
    {
        if (IsMissionsAvailable())
        {
            return;
        }
        var storedTime = Convert.ToInt64(PlayerPrefs.GetString(PrefixTimer, DateTime.Now.ToBinary().ToString()));
        var currentDate = DateTime.FromBinary(storedTime);
        var now = DateTime.Now;
        var overLapSeconds = 0;
        // Example: a start 3000 s ago takes two steps (to 1800 s, then 600 s), so two tries are
        // added and _timer becomes 600. After five steps the start jumps to now and _timer becomes
        // 1200.
        while ((now - currentDate).TotalMilliseconds > GenerateTimeInMillis)
        {
            overLapSeconds++;
            currentDate = currentDate.AddMilliseconds(GenerateTimeInMillis);

            if (overLapSeconds >= TriesReset)
            {
                currentDate = now;
                break;
            }
        }
        _storeTime = Convert.ToInt64(currentDate.ToBinary().ToString());

        // Calculate react time
        var diffTime = now - currentDate;
        var diffInSeconds = diffTime.TotalSeconds;
        _timer = 1200 - Convert.ToSingle(diffInSeconds);

        if (overLapSeconds > 0)
        {
            SaveGame.Instance.MissionTriesLeft = Mathf.Min(SaveGame.Instance.MissionTriesLeft + overLapSeconds, TriesReset);
            HideHome = false;
            SaveTime();
        }
    }

    public void TriesPurchased(bool withAd)
    {
        // An ad adds one try with no cap applied here, while a purchase fills tries to TriesReset.
        SaveGame.Instance.MissionTriesLeft = withAd ? SaveGame.Instance.MissionTriesLeft + 1 : TriesReset;
        _timer = 1200;
        HideHome = false;

        _storeTime = Convert.ToInt64(DateTime.Now.ToBinary().ToString());
        SaveTime();
    }
}
