// Stand-in for the ironSource SDK (ads service): rewarded video and interstitial are always ready and
// never capped. Showing one prints a line and, on the next frame (the ad runs outside the game),
// raises its events in the order the game listens for: a rewarded video raises started, rewarded
// (with the placement name), ended, closed; an interstitial raises show-succeeded, closed.
// init, loads, the banner load and the pause notice do nothing.
using System;
using UnityEngine;

public class IronSource
{
    static readonly IronSource _agent = new IronSource();

    public static IronSource Agent
    {
        get { return _agent; }
    }

    public void onApplicationPause(bool pause)
    {
    }

    public void init(string appKey, params string[] adUnits)
    {
    }

    public void loadInterstitial()
    {
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    public bool isRewardedVideoPlacementCapped(string placementName)
    {
        return false;
    }

    public bool isInterstitialReady()
    {
        return true;
    }

    public bool isInterstitialPlacementCapped(string placementName)
    {
        return false;
    }

    public void showRewardedVideo(string placementName)
    {
        Debug.Log("Ad: rewarded video '" + placementName + "' shown");
        PluginRunner.NextFrame(() => IronSourceEvents.RaiseRewardedVideo(placementName));
    }

    public void showInterstitial()
    {
        showInterstitial("DefaultInterstitial");
    }

    public void showInterstitial(string placementName)
    {
        Debug.Log("Ad: interstitial '" + placementName + "' shown");
        PluginRunner.NextFrame(IronSourceEvents.RaiseInterstitial);
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

public class IronSourcePlacement
{
    readonly string _placementName;

    internal IronSourcePlacement(string placementName)
    {
        _placementName = placementName;
    }

    public string getPlacementName()
    {
        return _placementName;
    }
}

/// <summary>
/// Empty in this stub, while the SDK's IronSourceError carries an error code and a description.
/// </summary>
public class IronSourceError
{
}

public static class IronSourceEvents
{
    /// <summary>
    /// Of these events the stub never raises availability-changed, show-failed, interstitial-ready
    /// or load-failed, which the ironSource SDK raises as ads load or fail, so handlers on them
    /// never run here.
    /// </summary>
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void RaiseRewardedVideo(string placementName)
    {
        if (onRewardedVideoAdStartedEvent != null)
            onRewardedVideoAdStartedEvent();
        if (onRewardedVideoAdRewardedEvent != null)
            onRewardedVideoAdRewardedEvent(new IronSourcePlacement(placementName));
        if (onRewardedVideoAdEndedEvent != null)
            onRewardedVideoAdEndedEvent();
        if (onRewardedVideoAdClosedEvent != null)
            onRewardedVideoAdClosedEvent();
    }

    internal static void RaiseInterstitial()
    {
        if (onInterstitialAdShowSucceededEvent != null)
            onInterstitialAdShowSucceededEvent();
        if (onInterstitialAdClosedEvent != null)
            onInterstitialAdClosedEvent();
    }
}
