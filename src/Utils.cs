using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers: a random pick that skips given values, and countdown texts from seconds.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Random int from min to max, both included, that is not in exclude. When every value is
    /// excluded, min is returned.
    /// </summary>
    public static int GetRandomWithExclusion(int min, int max, int[] exclude)
    {
        var allowed = new List<int>();
        for (int i = min; i <= max; i++)
        {
            if (System.Array.IndexOf(exclude, i) < 0)
                allowed.Add(i);
        }

        if (allowed.Count == 0)
            return min;

        return allowed[Random.Range(0, allowed.Count)];
    }

    /// <summary>
    /// "mm:ss", e.g. 754 s gives "12:34". Negative time shows as "00:00".
    /// </summary>
    public static string FormatTimeLeft(float seconds)
    {
        int total = Mathf.Max(0, (int)seconds);
        return string.Format("{0:00}:{1:00}", total / 60, total % 60);
    }

    /// <summary>
    /// "hh:mm:ss", e.g. 754 s gives "00:12:34".
    /// </summary>
    public static string FormatTimeLeftFull(float seconds)
    {
        int total = Mathf.Max(0, (int)seconds);
        return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
    }

    /// <summary>
    /// Minutes and seconds, "mm:ss", for the hourly countdown: 3600 s gives "60:00".
    /// </summary>
    public static string FormatTimeLeftMinutes(float seconds)
    {
        return FormatTimeLeft(seconds);
    }
}
