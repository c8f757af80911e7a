// Stand-in for the AdMob banner plugin (AndroidAdMob, AndroidAdMobController, GoogleMobileAdBanner):
// a created banner is loaded at once and its OnLoadedAction is invoked on the next frame (the game
// adds its handler just after creating it); Show and Hide only set IsOnScreen.
using System;
using SA.Common.Pattern;
using UnityEngine;

public interface GoogleMobileAdInterface
{
    void Init(string adUnitId);
}

public interface GoogleMobileAdBanner
{
    bool ShowOnLoad { get; set; }
    Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
    bool IsLoaded { get; }
    bool IsOnScreen { get; }
    void Show();
    void Hide();
}

public enum GADBannerSize
{
    BANNER = 1,
    SMART_BANNER = 2
}

public static class AndroidAdMob
{
    public static GoogleMobileAdInterface Client
    {
        get { return AndroidAdMobController.Instance; }
    }
}

public class AndroidAdMobController : Singleton<AndroidAdMobController>, GoogleMobileAdInterface
{
    public void Init(string adUnitId)
    {
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        var banner = new AdMobBanner();
        PluginRunner.NextFrame(() =>
        {
            if (banner.OnLoadedAction != null)
                banner.OnLoadedAction(banner);
        });
        return banner;
    }

    class AdMobBanner : GoogleMobileAdBanner
    {
        public bool ShowOnLoad { get; set; }
        public Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
        public bool IsLoaded { get { return true; } }
        public bool IsOnScreen { get; private set; }

        public void Show()
        {
            IsOnScreen = true;
        }

        public void Hide()
        {
            IsOnScreen = false;
        }
    }
}
