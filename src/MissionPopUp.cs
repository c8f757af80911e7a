/*
 * Shows the in-game mission banner in Missions mode: current task text, prize and progress, a
 * completion sequence, and a button to reopen it. ShowAndComplete starts a 2.5 second timer that
 * Update uses to shoot the coin prize from the copter once less than one second remains and to
 * hide the banner at zero. Update also hides a shown banner after more than 0.33 seconds with the
 * copter's IsStringReady false. It shows MissionOpenButton only while the banner is hidden and
 * missions are available.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionPopUp : MonoBehaviour
{
    /// <summary>
    /// Inspector-set references for the single mission row.
    /// </summary>
    [Serializable]
    public class MissionUi
    {
        [HideInInspector]
        public int MissionId;
        public Animator CompleteAnimator;
        public Text MissionText;
        public Text PrizeText;
        public Text CompletionText;
    }

    public GameObject MissionOpenButton;
    public Animator AppearAnimator;

    public MissionUi Mission;
    private CopterController _copter;
    private bool _showing;
    private float _newMissionsTimer;
    private float _closePopUpTimer;
    private int _shootCoinsCount;

    void Start ()
    {
        _copter = FindObjectOfType<CopterController>();	
    }

    public void ShowAndComplete(MissionController.Mission la)
    {
        _showing = true;
        AppearAnimator.Play("PopUpAppear", -1, 0f);
        Mission.CompletionText.text = string.Format("{0}/{1}", la.Value, la.CompletionValue);
        Mission.CompleteAnimator.Play("CompleteOn", -1, 0f);
        AudioController.Instance.Play(AudioTag.AudioTagEffect.MissionBox);
        // Coins are held until Update's timer drops below 1, about 1.5 seconds later.
        _shootCoinsCount = la.CoinPrize;
        _closePopUpTimer = 0f;
        _newMissionsTimer = 2.5f;
    }

    public void ShowPopUp(bool updateOnly = false)
    {
        // Outside Missions mode nothing changes.
        if (GameModeController.Instance.CurrentMode != GameModeController.GameMode.Missions)
        {
            return;
        }
        _closePopUpTimer = 0f;
        var mission = MissionController.Instance.GetCurrent();
        // With no current mission, the row is cleared and MissionsAvailable is turned off, which
        // also hides the open button.
        if (mission == null)
        {
            Mission.MissionText.text = string.Empty;
            Mission.CompleteAnimator.gameObject.SetActive(false);
            SaveGame.Instance.MissionsAvailable = false;
            return;
        }
        var details = MissionController.Instance.GetDetails(mission.Type);
        if (details == null)
        {
            Debug.LogWarning("Add details for mission " + mission.Type);
            return;
        }
        // The target count comes first, followed by X and the upper-cased description.
        Mission.MissionText.text = String.Format("{1} X {0}", details.Description.ToUpper(), mission.CompletionValue);
        Mission.CompleteAnimator.gameObject.SetActive(true);
        Mission.PrizeText.text = String.Format("X {0}", mission.CoinPrize);
        Mission.CompletionText.text = string.Format("{0}/{1}", mission.Value, mission.CompletionValue);
        Mission.CompleteAnimator.Play("CompleteOff", -1, 0f);
        // updateOnly refreshes the texts without replaying the appear animation or marking the
        // banner as shown.
        if (updateOnly)
        {
            return;
        }
        _showing = true;
        AppearAnimator.Play("PopUpAppear", -1, 0f);
    }

    public void HidePopUp()
    {
        _showing = false;
        AppearAnimator.Play("PopUpHidden", -1, 0f);
    }

    void Update()
    {
        if (GameModeController.Instance.CurrentMode != GameModeController.GameMode.Missions)
        {
            return;
        }
        if (_newMissionsTimer > 0f)
        {
            _newMissionsTimer -= Time.deltaTime;
            if (_newMissionsTimer < 1f && _shootCoinsCount > 0)
            {
                CoinFlier.Instance.ShootCoins(_copter.copterHull.position, _shootCoinsCount);
                _shootCoinsCount = 0;
            }
            if (_newMissionsTimer <= 0f)
            {
                HidePopUp();
                SaveGame.Instance.MissionsAvailable = false;
            }
        }
        // _closePopUpTimer keeps adding across frames and is reset only by ShowPopUp or
        // ShowAndComplete.
        if (!_copter.IsStringReady && _showing)
        {
            _closePopUpTimer += Time.deltaTime;
            if (_closePopUpTimer > 0.33f)
            {
                HidePopUp();
            }
        }
        if (!_showing && SaveGame.Instance.MissionsAvailable)
        {
            MissionOpenButton.SetActive(true);
        }
        else
        {
            MissionOpenButton.SetActive(false);
        }
    }
}
