/*
 * Runs the revive screen shown after losing a life. OnEnable sets the score or level label and
 * enables the ad and coin buttons according to availability. Update then waits 0.1 seconds and
 * drains an ad countdown fill, showing the close button partway through and closing on its own
 * when the fill empties. AdReward, CoinResume and CloseResume each set the life count and the
 * revive flag, and use _closing so only one of them runs. All of them end in WaitAndClose, which
 * either resumes play or shows the failed screen, depending on the life count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReviveUI : MonoBehaviour
{
    public Image AdFill;
    public GameObject CoinsButton;
    public GameObject CoinsButtonDisabled;
    public GameObject AdsButton;
    public GameObject AdsButtonDisabled;
    public Text CurrentScore;
    public GameObject CloseButton;

    /// <summary>
    /// Countdown rate: the fill drains from 1 to 0 in about 1/0.23, roughly 4.3 seconds.
    /// </summary>
    private const float Speed = 0.23f;

    /// <summary>
    /// Set by any resolving action and cleared at the end of WaitAndClose, so only one revive or
    /// close runs per showing.
    /// </summary>
    private bool _closing;
    private int _waiting; // 0: initial wait; 1:adFill; 2: closing
    /// <summary>
    /// Holds the 0.1 second initial wait in state 0, then the fill fraction from 1 down to 0 in
    /// state 1.
    /// </summary>
    private float _adFillTimer;

    private void OnEnable()
    {
        if (MissionController.Instance == null)
        {
            return;
        }

        _closing = false;
        CloseButton.SetActive(false);

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            LocalizationLoader.Instance.SetText(CurrentScore, "Locale.CurrentScore");
            CurrentScore.text = string.Format("{0}: {1}", CurrentScore.text, SaveGame.Instance.CurrentScore);
        }
        else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            LocalizationLoader.Instance.SetText(CurrentScore, "Locale.CurrentLevel");
            CurrentScore.text = string.Format("{0}: {1}", CurrentScore.text, MissionController.Instance.GetLevel());
        }
        else // endless
        {
            CurrentScore.text = string.Empty;
        }

        AudioController.Instance.Play(AudioTag.AudioTagEffect.Resetting);

        // Each enable restarts the initial wait and shows a full fill.
        _waiting = 0;
        AdFill.fillAmount = 1f;
        _adFillTimer = 0.1f;

        AdsButton.SetActive(UnityAdsIntegration.Instance.IsRewardVideoAvailable("Revive"));
        AdsButtonDisabled.SetActive(!AdsButton.activeSelf);

        // The coin revive needs at least 100 coins, the amount CoinResume takes.
        if (SaveGame.Instance.CoinCount >= 100)
        {
            CoinsButton.SetActive(true);
            CoinsButtonDisabled.SetActive(false);
        }
        else
        {
            CoinsButton.SetActive(false);
            CoinsButtonDisabled.SetActive(true);
        }
    }

    internal void Update()
    {
        if (_waiting == 1 && _adFillTimer > 0f)
        {
            // Frame time is scaled by Speed, so the countdown runs slower than real time.
            _adFillTimer -= Time.deltaTime*Speed;

            // The close button appears once the fill drops below 0.6, about 1.7 seconds into the
            // countdown.
            if (_adFillTimer < 0.6f && !CloseButton.activeSelf)
            {
                CloseButton.SetActive(true);
            }

            // With a lerp from 1 to 0 at 1 - t, the fill equals the remaining timer.
            AdFill.fillAmount = Mathf.Lerp(1, 0, 1f - _adFillTimer);

            // Once the timer reaches zero, the outer check fails on later frames, so WaitAndClose
            // starts once.
            if (_adFillTimer <= 0)
            {
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Click);
                StartCoroutine(WaitAndClose());
            }
        }
        else if (_waiting == 0)
        {
            _adFillTimer -= Time.deltaTime;
            if (_adFillTimer <= 0)
            {
                _waiting = 1;
                _adFillTimer = 1f;
            }
        }
    }

    public void AdResume()
    {
        if (UnityAdsIntegration.Instance.IsRewardVideoAvailable("Revive"))
        {
            UnityAdsIntegration.Instance.ShowReviveVideo();
            // State 2 stops the countdown while the ad plays; the revive itself is granted in
            // AdReward.
            _waiting = 2;
            AdFill.fillAmount = 0;
        }
    }

    public void AdReward()
    {
        if (_closing || !gameObject.activeSelf)
        {
            return;
        }

        _closing = true;

        UIController.Instance.CollectLife();
        // A life count of 1 makes WaitAndClose resume play instead of showing the failed screen.
        SaveGame.Instance.LifeCount = 1;
        // Adjustments are reset to the current copter's adjustment force on revive.
        SaveGame.Instance.Adjustments = CopterContainer.Instance.Current().AdjustmentForce;
        GameModeController.Instance.ReviveUsed = true;
        StartCoroutine(WaitAndClose());
    }

    public void CoinResume()
    {
        if (_closing)
        {
            return;
        }

        _closing = true;

        UIController.Instance.CollectCoinAnimate(-100);
        UIController.Instance.CollectLife();
        SaveGame.Instance.LifeCount = 1;
        SaveGame.Instance.Adjustments = CopterContainer.Instance.Current().AdjustmentForce;
        GameModeController.Instance.ReviveUsed = true;

        if (gameObject.activeSelf)
        {
            StartCoroutine(WaitAndClose());
        }
    }

    public void CloseResume()
    {
        if (_closing)
        {
            return;
        }

        _closing = true;

        // A life count of 0 makes WaitAndClose show the failed screen.
        SaveGame.Instance.LifeCount = 0;
        GameModeController.Instance.ReviveUsed = false;
        if (gameObject.activeSelf)
        {
            StartCoroutine(WaitAndClose());
        }
    }

    /// <summary>
    /// Returns false once a revive has been used. In Missions mode a revive also needs progress
    /// above zero, and on mission level 0 at least 1. Other modes need a positive score plus either
    /// a revive ad or at least 100 coins.
    /// </summary>
    public bool ReviveAvailable()
    {
        if (GameModeController.Instance.ReviveUsed)
        {
            return false;
        }

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            return (MissionController.Instance.GetLevel() != 0 || MissionController.Instance.GetCurrent().Value >= 1f) && MissionController.Instance.GetCurrent().Value > 0;
        }
        else
        {
            return SaveGame.Instance.CurrentScore > 0 && (UnityAdsIntegration.Instance.IsRewardVideoAvailable("Revive") || SaveGame.Instance.CoinCount >= 100);
        }
    }

    internal IEnumerator WaitAndClose()
    {
        var timer = 0f;

        // Waits about a quarter of a second before acting.
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // The saved life count set by the chosen action decides between failing and resuming.
        if (SaveGame.Instance.LifeCount <= 0)
        {
            UIController.Instance.ShowFailed(true, true);
        }
        else
        {
            AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
            UIController.Instance.UnPause();
        }

        gameObject.SetActive(false);
        _closing = false;
    }
}
