/*
 * Loads volume, cloud, haptics and locale settings with defaults in Awake, applies the volumes in
 * Start, and writes them back when SaveSettings is called. It also asks the Android native utility
 * whether two social apps are installed and records each successful answer in FbExists or
 * TwitterExists.
 */
using System;
using SA.Common.Pattern;
using UnityEngine;

public class SettingsController : MonoBehaviour
{
    private const string Fbpackage = "com.facebook.katana";
    private const string TwitterPackage = "com.twitter.android";

    public int MusicVolume { get; set; }
    public int EffectsVolume { get; set; }
    public bool CloudSave { get; set; }
    public bool Haptics { get; set; }
    public int Locale { get; set; }
    public bool FbExists { get; private set; }
    public bool TwitterExists { get; private set; }

    public static SettingsController Instance { get; private set; }

    void Awake()
    {
        // The defaults are 50 for both volumes, CloudSave on, Haptics set to device support, and
        // Locale -1.
        MusicVolume = GameDataController.Exists ("MusicVolume") ? GameDataController.Load<int> ("MusicVolume") : 50;
        EffectsVolume = GameDataController.Exists ("EffectsVolume") ? GameDataController.Load<int> ("EffectsVolume") : 50;
        CloudSave = !GameDataController.Exists ("ICloudOn") || GameDataController.Load<bool> ("ICloudOn");
        // The nullable is unwrapped at once, so this is a plain choice between the two bools.
        Haptics = ((!GameDataController.Exists ("Haptics")) ? new bool?(TapticPlugin.TapticManager.IsSupport()) : new bool?(GameDataController.Load<bool>("Haptics"))).Value;
        Locale = GameDataController.Exists("Locale") ? GameDataController.Load<int>("Locale") : -1;

        Instance = this;
    }

    void Start()
    {
        // Volumes are kept from 0 to 100 and scaled here, so 50 becomes 0.5. Being in Start, this
        // runs after every Awake.
        AudioController.Instance.SetMusicVolume(MusicVolume * 0.01f);
        AudioController.Instance.SetSFXVolume(EffectsVolume * 0.01f);
        CheckSocialApps();
    }

    public void SaveSettings()
    {
        // The keys match those read in Awake, so these values are what the next Awake loads.
        GameDataController.Save(MusicVolume, "MusicVolume");
        GameDataController.Save(EffectsVolume, "EffectsVolume");
        GameDataController.Save(CloudSave, "ICloudOn");
        GameDataController.Save(Haptics, "Haptics");
        GameDataController.Save(Locale, "Locale");
    }

    private void CheckSocialApps()
    {
        // The handler is attached before either check is sent. Both answers come through it and
        // are told apart by package name.
        AndroidNativeUtility.OnPackageCheckResult += OnPackageCheck;
        Singleton<AndroidNativeUtility>.Instance.CheckIsPackageInstalled(Fbpackage);
        Singleton<AndroidNativeUtility>.Instance.CheckIsPackageInstalled(TwitterPackage);
    }
        

    private void OnPackageCheck(AN_PackageCheckResult res)
    {
        // A failed check leaves the flag unchanged, and the flags are only ever set to true.
        if (!res.IsSucceeded)
        {
            return;
        }

        if (res.packageName.Equals(Fbpackage))
        {
            FbExists = true;
        }
        else if (res.packageName.Equals(TwitterPackage))
        {
            TwitterExists = true;
        } 
    }
}
