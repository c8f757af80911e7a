/*
 * Controls the treasure pop-up as a three-panel state machine: opening the box, offering a
 * rewarded ad, and asking to enable a reminder. SetState shows one panel at a time. Opening pays
 * out once; after a delay, the pop-up restarts MenuTreasure's hourly counter and moves to the ad
 * offer if a reward video is available, or otherwise to the reminder question. A finished ad
 * restarts the counter and returns to the opening panel for another box. While the ad or reminder
 * panel is visible, Update copies MenuTreasure's countdown text into it.
 */
using System.Collections;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public class MenuTreasurePopUpController : MonoBehaviour
{
    public Text PrizeText;
    public Text PrizeTextDiamond;
    public Text TimerText;
    public Text TimerNotificationText;
    public GameObject OpeningGameObject;
    public GameObject WatchNewGameObject;
    public GameObject NotificationGameObject;
    public Animator BoxOpenAnimator;
    public AnimationClip BoxOpenAnimation;

    public AudioSource FlyAudio;
    private int _prize;
    private int _randomCounter;
    private MenuTreasure _menuTreasure;

    /// <summary>
    /// Runs on each opening of the pop-up. It looks up the menu treasure, loads the coin fly clip
    /// and volume, and unlocks the open button left disabled by a previous opening.
    /// </summary>
    private void OnEnable()
    {
        _menuTreasure = FindObjectOfType<MenuTreasure>();
        var audioItem = AudioController.Instance.GetAudioByTag(AudioTag.AudioTagEffect.CoinFly);
        FlyAudio.volume = audioItem.volume;
        FlyAudio.clip = AudioController.Instance.GetClip(audioItem);
        OpeningGameObject.GetComponent<AnimatedButton>().interactable = true;
    }

    public void SetState(TreasureState state)
    {
        // All panels are hidden first, so only the matching state's panel ends up shown.
        OpeningGameObject.SetActive(false);
        WatchNewGameObject.SetActive(false);
        NotificationGameObject.SetActive(false);
        switch (state)
        {
            case TreasureState.Opening:
                // An integer from 5 to 9, so the box later pays 50 to 90 coins; a nonzero counter
                // also arms ButtonOpening.
                _randomCounter = Random.Range(5,10);
                PrizeText.text = string.Empty;
                PrizeTextDiamond.gameObject.SetActive(false);
                PrizeText.gameObject.SetActive(false);
                OpeningGameObject.SetActive(true);
                break;

            case TreasureState.WatchAd:
                OpeningGameObject.GetComponent<AnimatedButton>().interactable = true;
                WatchNewGameObject.SetActive(true);
                break;

            case TreasureState.NotificationQuestion:
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Reminder);
                NotificationGameObject.SetActive(true);
                break;
        }
    }

    void Update()
    {
        // Only one panel's timer text is updated per frame, checking the ad panel first.
        if (WatchNewGameObject.activeSelf && _menuTreasure != null)
        {
            TimerText.text = _menuTreasure.TimerText.text;
        }
        else if (NotificationGameObject.activeSelf && _menuTreasure != null)
        {
            TimerNotificationText.text = _menuTreasure.TimerText.text;
        }
    }

    public void ButtonRemindMeOk()
    {
        // Saves the opt-in flag that MenuTreasure checks before scheduling the treasure
        // notification and that ButtonWatchAdNo checks.
        GameDataController.Save(true, "ReminderOpened");
        ButtonRemindMeClose();
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.TreasureReminderEnabled);
    }


    public void ButtonRemindMeClose()
    {
        AudioController.Instance.Play(AudioTag.AudioTagEffect.ButtonShort);
        NotificationGameObject.GetComponent<Animator>().Play("Exit", -1, 0f);
        GetComponent<Popup>().Close();
        UIController.Instance.ShowDiamondsUI(true);
    }

    public void ButtonWatchAd()
    {
        UnityAdsIntegration.Instance.ShowAdForTreasure();
    }

    public void ButtonWatchAdNo()
    {
        WatchNewGameObject.GetComponent<Animator>().Play("Exit", -1, 0f);
        // With the reminder already enabled, closing goes through ButtonRemindMeClose, which adds
        // the button sound and the reminder panel's exit animation; otherwise the pop-up closes
        // directly.
        if (GameDataController.Exists("ReminderOpened"))
        {
            ButtonRemindMeClose();
        }
        else
        {
            GetComponent<Popup>().Close();
            UIController.Instance.ShowDiamondsUI(true);
        }
    }

    public void ButtonOpening()
    {
        // The counter is zeroed after one opening, so further taps do nothing until
        // SetState(Opening) rolls again.
        if(_randomCounter <= 0)
            return;

        _prize = 10 * _randomCounter;
        _randomCounter = 0;
        OpeningGameObject.GetComponent<AnimatedButton>().interactable = false;

        // Values 0 to 5 out of 0–99 win, a 6 in 100 chance of one diamond instead of the coins.
        if (Random.Range(0, 100) <= 5)
        {
            PrizeTextDiamond.gameObject.SetActive(true);
            PrizeTextDiamond.GetComponent<Animator>().Play("Enter", -1, 0f);
            UIController.Instance.CollectDiamondAnimate(1);
        }
        else
        {
            // A counter of 7 shows 70 and animates 70 coins.
            PrizeText.text = string.Format("{0:00}", _prize);
            PrizeText.gameObject.SetActive(true);
            PrizeText.GetComponent<Animator>().Play("Enter", -1, 0f);
            UIController.Instance.CollectCoinAnimate(_prize);
        }

        AudioController.Instance.Play(AudioTag.AudioTagEffect.MissionBox);
        BoxOpenAnimator.Play(BoxOpenAnimation.name, -1, 0f);
        if (SettingsController.Instance.Haptics)
        {
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
        }
        StartCoroutine(CloseTreasureBox(1.8f));
    }

    private IEnumerator CloseTreasureBox(float waitTime)
    {
        var timer = 0f;
        while (timer <= waitTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        OpeningGameObject.GetComponent<Animator>().Play("Exit", -1, 0f);
        ClearTreasureCounter();
        // An available rewarded video leads to the ad offer after 0.8 seconds; otherwise the
        // reminder question appears after 1 second.
        if (UnityAdsIntegration.Instance.IsRewardVideoAvailable("Treasure"))
        {
            StartCoroutine(SwitchState(TreasureState.WatchAd, 0.8f));
        }
        else
        {
            StartCoroutine(SwitchState(TreasureState.NotificationQuestion, 1f));
        }
    }

    private IEnumerator SwitchState(TreasureState state, float waitTime)
    {
        var timer = 0f;
        while (timer <= waitTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        SetState(state);
    }

    /// <summary>
    /// Restarts the hourly counter and returns to the opening panel after 0.5 seconds, which rolls
    /// a new prize.
    /// </summary>
    public void AdReward()
    {
        AudioController.Instance.Play(AudioTag.AudioTagEffect.Coin);
        UIController.Instance.FadeToIngameMusic();
        WatchNewGameObject.GetComponent<Animator>().Play("Exit", -1, 0f);
        ClearTreasureCounter();
        StartCoroutine(SwitchState(TreasureState.Opening, 0.5f));
    }

    private void ClearTreasureCounter()
    {
        // Does nothing if no MenuTreasure was found on enable.
        if (_menuTreasure != null)
            _menuTreasure.StartCounter();
    }

    public enum TreasureState
    {
        Opening,
        WatchAd,
        NotificationQuestion
    }
}
