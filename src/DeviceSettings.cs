using UnityEngine;

/// <summary>
/// Screen shape checks for the portrait layout: tall notch screens and squat tablet screens.
/// </summary>
public static class DeviceSettings
{
    /// <summary>
    /// True when the screen is more than twice as tall as it is wide, as on notch phones.
    /// </summary>
    public static bool IsIphoneX
    {
        get { return (float)Screen.height / Screen.width > 2f; }
    }

    /// <summary>
    /// True when the screen is less than 1.5 times as tall as it is wide, as on tablets.
    /// </summary>
    public static bool IsTablet
    {
        get { return (float)Screen.height / Screen.width < 1.5f; }
    }
}
