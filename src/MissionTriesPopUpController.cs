/*
 * Runs the pop-up shown for buying more mission attempts. It refreshes a countdown from
 * MissionGenerator, toggles the attempts notification flag, and grants attempts either through a
 * forced interstitial ad or for 250 coins. Both purchase paths set _closing, so repeated taps do
 * nothing until the pop-up is reopened. They then run CloseThis, which waits briefly, opens the
 * missions screen unless a LevelFailedUI is present, and closes the Popup.
 */
using System.Collections;
using System.Collections.Generic;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public class MissionTriesPopUpController : MonoBehaviour
{
    public Text TimerText;
    public GameObject NotifyTick;
    public GameObject NoAdsButton;
    public GameObject AdsButton;

    /// <summary>
    /// Seconds until the next countdown refresh; it starts at 0.1 so the first refresh comes a
    /// frame or two after enabling, then repeats once per second.
    /// </summary>
    private float _timer;
    /// <summary>
    /// Set by either purchase path and cleared only in OnEnable, so a second tap during the closing
    /// delay cannot buy twice.
    /// </summary>
    private bool _closing;

    private void OnEnable()
    {
        _timer = 0.1f;
        _closing = false;
        NotifyTick.SetActive(SaveGame.Instance.MissionTriesNotification == 1);

        if (UnityAdsIntegration.Instance != null)
        {
            // Only one of the two buttons is shown: the no-ads button when no forced interstitial
            // is available, otherwise the ad button.
            NoAdsButton.SetActive(!UnityAdsIntegration.Instance.IsInterstitialAvailableForced("MissionAttempts"));
            AdsButton.SetActive(!NoAdsButton.activeSelf);
        }
    }

    internal void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer < 0)
        {
            _timer = 1f;
            TimerText.text = Utils.FormatTimeLeftFull(MissionGenerator.Instance.GetTimer());
        }
    }

    public void NotifyTriesButton()
    {
        // The flag is stored as 0 or 1; the tick and the saved value both flip to the opposite of
        // the current state.
        var push = SaveGame.Instance.MissionTriesNotification == 1;
        NotifyTick.SetActive(!push);
        SaveGame.Instance.MissionTriesNotification = push ? 0 : 1;
    }

    public void ButtonTryWithAd()
    {
        if (_closing)
        {
            return;
        }

        // When no ad is available the tap is ignored and the pop-up stays open.
        if (UnityAdsIntegration.Instance.IsInterstitialAvailableForced("MissionAttempts"))
        {
            _closing = true;
            UnityAdsIntegration.Instance.ShowForMoreAttemtps();
            MissionGenerator.Instance.TriesPurchased(true);
            AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
            StartCoroutine(CloseThis());
        }
    }

    public void BuyTriesButton()
    {
        if (_closing)
        {
            return;
        }

        if (SaveGame.Instance.CoinCount >= 250)
        {
            _closing = true;
            UIController.Instance.CollectCoinAnimate(-250);
            MissionGenerator.Instance.TriesPurchased(false);
            StartCoroutine(CloseThis());
        }
        else
        {
            // With fewer than 250 coins the shop opens instead and the pop-up stays open.
            UIController.Instance.ButtonShop(true);
        }

        // The purchase sound plays for both outcomes, including when the shop is opened.
        AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
    }

    private IEnumerator CloseThis()
    {
        var timer = 0f;

        // Waits about 0.2 seconds of frame time before changing screens.
        while (timer <= 0.2f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        if (!FindObjectOfType<LevelFailedUI>())
        {
            UIController.Instance.ButtonMissions();
        }

        GetComponent<Popup>().Close();
    }
}
