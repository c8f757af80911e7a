/*
 * Wraps Unity Analytics' CustomEvent behind a scene singleton: Awake stores the component in
 * Instance, and other scripts call Instance.CustomEvent with one of the name constants and an
 * optional data dictionary. The early execution order lets that Awake run before default-order
 * scripts use Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's custom events to the analytics service. The constants are the event names.
/// </summary>
[DefaultExecutionOrder(-100)]
public class CustomAnalytics : MonoBehaviour
{
    /// <summary>
    /// The string values, not the constant names, are the names the service receives.
    /// </summary>
    public const string AdCharacter = "AdCharacter";
    public const string AdCoins = "AdCoins";
    public const string AdInterstitial = "AdInterstitial";
    public const string AdInterstitial2 = "AdInterstitial2";
    public const string AdRevive = "AdRevive";
    public const string AdTreasure = "AdTreasure";
    public const string LevelStart = "LevelStart";
    public const string MissioModeStart = "MissioModeStart";
    public const string OpenShopCoins = "OpenShopCoins";
    public const string OpenShopDiamonds = "OpenShopDiamonds";
    public const string PurhacedDone = "PurhacedDone";
    public const string RequestReview = "RequestReview";
    public const string Share = "Share";
    public const string TreasureReminderEnabled = "TreasureReminderEnabled";
    public const string UnlockCharacter = "UnlockCharacter";
    public const string UnlockLevel = "UnlockLevel";
    public const string UpgradeCharacter = "UpgradeCharacter";

    /// <summary>
    /// Null until this component's Awake has run; a second instance would replace it.
    /// </summary>
    public static CustomAnalytics Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Fire and forget; data may be null.
    /// </summary>
    public void CustomEvent(string eventName, Dictionary<string, object> data = null)
    {
        // The AnalyticsResult returned here is discarded.
        Analytics.CustomEvent(eventName, data);
    }
}
