using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All in one API for Integration flow described in 
/// https://ironsource.atlassian.net/wiki/pages/viewpage.action?title=HOW+TO+-+Unity&spaceKey=SU#Integration(Unity)-AddingAPIDelegateCallbacks
/// </summary>
public class UnityAdsIntegration : MonoBehaviour
{
    public static UnityAdsIntegration Instance { get; private set; }

    public bool BannerAvailable { get; private set; }


    public const string PlacementInterstitials = "Interstitial";
    public const string PlacementCharacterAd = "Character_Ad";
    public const string PlacementReviveAd = "Revive";
    public const string PlacementCoinsAd = "Coins_Ad";
    public const string PlacementTreasureAd = "Treasure";
    public const string PlacementInterstitialMoreAttempts = "MissionAttempts";

    int showCounter;

    int eventCounter;

    const int WatchCounter = 10;

    const float BannerReloadTime = 90;
    float _bannerReloadTimer;

    const string BannersAdUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

    GoogleMobileAdBanner _banner;

    void Awake()
    {
        Instance = this;
    }

    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    void Start()
    {
        //Add rewarded video API listener 
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += IronSourceEventsOnOnInterstitialAdClosedEvent;

#if UNITY_IOS
		string appKey = "YOUR_IRONSOURCE_IOS_APP_KEY";
#elif UNITY_ANDROID
        string appKey = "YOUR_IRONSOURCE_ANDROID_APP_KEY";
#else
		string appKey = "YOUR_IRONSOURCE_IOS_APP_KEY";
#endif

        if (_enableBanners && SaveGame.Instance.IAPDone <= 0)
        {
            AndroidAdMob.Client.Init(BannersAdUnitId);
            _banner = AndroidAdMobController.Instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            _banner.ShowOnLoad = false;
            _banner.OnLoadedAction += BannerLoaded;
        }

        IronSource.Agent.init(appKey, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.REWARDED_VIDEO);
        IronSource.Agent.loadInterstitial();
    }

    void BannerLoaded(GoogleMobileAdBanner obj)
    {
        BannerAvailable = obj.IsLoaded;

        _bannerReloadTimer = 0;

        if (BannerAvailable && BannerVisibility())
            ShowBanner();
    }

    void IronSourceEventsOnOnInterstitialAdClosedEvent()
    {
        UIController.Instance.FadeToIngameMusic();
    }


    public void LoadBanner()
    {
        if (!_enableBanners)
            return;

        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    void BannerAdLeftApplicationEvent()
    {

    }

    void BannerAdScreenDismissedEvent()
    {
        
    }

    void BannerAdScreenPresentedEvent()
    {
        
    }

    void BannerAdClickedEvent()
    {
        
    }

    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        
    }

    void BannerAdLoadedEvent()
    {
        _bannerReloadTimer = 0;
        BannerAvailable = true;
        if (BannerVisibility())
        {
            ShowBanner();
        }
    }

    public void ShowBanner()
    {
        if (_banner != null && _banner.IsLoaded)
            _banner.Show();
    }

    static bool BannerVisibility()
    {
        if(SaveGame.Instance.IAPDone > 0)
        {
            return false;
        }
        
        return UIController.Instance.UltimateMenuObject.gameObject.activeSelf || UIController.Instance.IngameLayoutController.LevelFailedObject.activeSelf || UIController.Instance.IngameLayoutController.LevelDescriptionObject.activeSelf || UIController.Instance.IngameLayoutController.LevelCompletedObject.activeSelf;

    }

    readonly bool _enableBanners = true;
    bool _hidden;

    void Update()
    {
        if (UIController.Instance == null)
            return;

        if (!_hidden && !BannerVisibility())
        {
            _hidden = true;
            if (_banner != null && _banner.IsOnScreen)
                _banner.Hide();
        }
        else if (BannerVisibility())
        {
            if (_hidden)
                ShowBanner();

            _hidden = false;
        }
    }

    /************* Interstitial API *************/
    void OnEnable()
    {
        //Add Interstitial API listeners
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailEvent;
    }

    void OnDisable()
    {
        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialShowFailEvent;
    }

    void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= IronSourceEventsOnOnInterstitialAdClosedEvent;
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }

    void RewardedVideoAdClosedEvent()
    {
        UIController.Instance.FadeToIngameMusic();
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        HandleReward(placement.getPlacementName());
    }

    void HandleReward(string reward)
    {
        switch (reward)
        {
            case PlacementCharacterAd:
                CopterChanger _copterChanger = FindObjectOfType<CopterChanger>();
                if (_copterChanger != null)
                    _copterChanger.AdUnlocking();
                break;
            case PlacementReviveAd:
                ReviveUI _reviveUI = FindObjectOfType<ReviveUI>();
                if (_reviveUI != null)
                    _reviveUI.AdReward();
                break;
            case PlacementCoinsAd:
                ShopUI _shopUI = FindObjectOfType<ShopUI>();
                if (_shopUI != null)
                    _shopUI.CoinAdReward();
                break;
            case PlacementTreasureAd:
                MenuTreasurePopUpController _menuTreasurePopUpController = FindObjectOfType<MenuTreasurePopUpController>();
                if (_menuTreasurePopUpController != null)
                    _menuTreasurePopUpController.AdReward();
                break;

            default:
                Debug.Log("Not Handled yet");
                break;
        }
    }

    void RewardedVideoAdStartedEvent()
    {
    }

    /// <summary>
    /// Indicates whether there is reward video is available
    /// <seealso cref="IsRewardVideoAvailable(string)"/>
    /// </summary>
    public bool IsRewardVideoAvailable(string placement)
    {
#if UNITY_EDITOR
        return true;
#endif
        return IronSource.Agent.isRewardedVideoAvailable() && !IronSource.Agent.isRewardedVideoPlacementCapped(placement);
    }

    /// <summary>
    /// Rewarded video flow related
    /// </summary>
    void RewardedVideoAdEndedEvent()
    {
    }

    //Invoked when the Interstitial is Ready to shown after load function is called
    void InterstitialReadyEvent()
    {
    }

    //Invoked when the interstitial ad fails to load.
    void InterstitialLoadFailedEvent(IronSourceError error)
    {

    }

    //Invoked when the ad fails to show.
    void InterstitialShowFailEvent(IronSourceError error)
    {
        IronSource.Agent.loadInterstitial();
    }

    //Invoked when the RewardedVideo ad fails to show.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
    }

    //Invoked when the interstitial ad was shown successfully.
    void InterstitialShowSuccessEvent()
    {
        IronSource.Agent.loadInterstitial();
    }

    public bool IsInterstitialAvailableForced(string placement)
    {
#if UNITY_EDITOR
        return true;
#endif
        return IronSource.Agent.isInterstitialReady() && !IronSource.Agent.isInterstitialPlacementCapped(placement);
    }

    public bool IsInterstitialAvailable()
    {
#if UNITY_EDITOR
        return SaveGame.Instance.IAPDone == 0;
#endif
        return SaveGame.Instance.IAPDone == 0 && IronSource.Agent.isInterstitialReady()
        && !IronSource.Agent.isInterstitialPlacementCapped("DefaultInterstitial");
    }

    public void ShowAdForCharacter()
    {
        if (IsRewardVideoAvailable(PlacementCharacterAd))
        {
            UIController.Instance.FadeToAdMusic();
            IronSource.Agent.showRewardedVideo(PlacementCharacterAd);
        }

        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.AdCharacter, null);
    }

    public void ShowReviveVideo()
    {
        if (IsRewardVideoAvailable(PlacementReviveAd))
        {
            GameDataController.Save(-2, "ISShownCount");

            UIController.Instance.FadeToAdMusic();
            IronSource.Agent.showRewardedVideo(PlacementReviveAd);
        }

        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.AdRevive, null);
    }

    public void ShowAdForCoins()
    {
        if (IsRewardVideoAvailable(PlacementCoinsAd))
        {
            GameDataController.Save(-1, "ISShownCount");

            UIController.Instance.FadeToAdMusic();
            IronSource.Agent.showRewardedVideo(PlacementCoinsAd);
        }

        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.AdCoins, null);
    }

    public void ShowAdForTreasure()
    {
        if (IsRewardVideoAvailable(PlacementTreasureAd))
        {
            UIController.Instance.FadeToAdMusic();
            IronSource.Agent.showRewardedVideo(PlacementTreasureAd);
        }

        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.AdTreasure, null);
    }
    
    public void ShowForMoreAttemtps()
    {
        if (!IsInterstitialAvailableForced(PlacementInterstitialMoreAttempts))
            return;

        IronSource.Agent.showInterstitial(PlacementInterstitialMoreAttempts);
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.AdInterstitial2, null);
        UIController.Instance.FadeToAdMusic();
    }

    public void ShowInterstitial()
    {
        if (!IsInterstitialAvailable())
            return;

        var showCount = GameDataController.Exists("ISShownCount") ? GameDataController.Load<int>("ISShownCount") : -4;

        showCount += 1;
             
        if (showCount > 0)
        {
            IronSource.Agent.showInterstitial();
            UIController.Instance.FadeToAdMusic();
            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.AdInterstitial, null);
            showCount = 0;
        }
       
        GameDataController.Save(showCount, "ISShownCount");

    }
}
