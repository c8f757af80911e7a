/*
 * Decides what follows when the copter lands on this building's helipad. SetHelipad arms a
 * half-second timer. When Update sees the timer expire, it scores the landing for the current game
 * mode and checks for a perfect landing by horizontal distance. It turns bonuses into coins and
 * score, rerolls the other building and tells the copter to swap helipads. In missions that need a
 * bonus in a row, a landing without it fails the run, or in mission M8 restarts the tutorial and
 * returns the life. A stored FirstRun key makes the next landing skip all scoring.
 */
using System.Collections.Generic;
using UnityEngine;

public class Helipad : MonoBehaviour
{
    public bool IsDisabled { get; set; }
    public GameObject PerfectLandingEffect;

    private CopterController copter;
    /// <summary>
    /// Seconds until the landing is evaluated. Zero or below means nothing is pending, and
    /// SetHelipad uses -1 to keep Update idle.
    /// </summary>
    private float timer = 0;

    /// <summary>
    /// Maximum horizontal distance for a perfect landing in missions; other modes use 0.45.
    /// </summary>
    private const float PerfectLimit = 0.7f;
    private const float GoodLimit = 1f;

    public BuildingRandomizer buildingRandomizer;
    /// <summary>
    /// Every BuildingRandomizer in the scene, found once in Start; Update treats any entry other
    /// than this helipad's own as the next building.
    /// </summary>
    private BuildingRandomizer[] randomizers;

    public Animator HelipadAnimator;
    public AnimationClip HelipadDisable;
    public AnimationClip HelipadEnable;

    void Start()
    {
        copter = FindObjectOfType<CopterController>();
        IsDisabled = true;
        randomizers = FindObjectsOfType<BuildingRandomizer>();
        tag = "Helipad";
    }

    void Update()
    {
        // Runs every frame, even while disabled, and sets the local rotation to the negated Euler
        // angles of the building root to offset its rotation.
        transform.localRotation = Quaternion.Euler(-buildingRandomizer.BuildingRoot.rotation.eulerAngles);

        // The evaluation fires once per arming: after the countdown passes zero, the timer stays
        // at or below zero until SetHelipad sets it again.
        if (IsDisabled || timer <= 0)
            return;

        timer -= Time.deltaTime;        
        if (timer <= 0)
        {
            // The FirstRun key is consumed here, so only one landing per stored key skips scoring.
            bool firstRun = GameDataController.Exists("FirstRun");
            if (firstRun)
                GameDataController.Delete("FirstRun");


            if (!firstRun)
            {
                if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
                {

                    SaveGame.Instance.CurrentScore++;
                    SaveGame.Instance.TotalScore += 1;
                }
                else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
                {
                    SaveGame.Instance.MissionCombo++;
                    SaveGame.Instance.TotalScore += 1;
                }
                else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Tutorial)
                {
                    SaveGame.Instance.TutorialScore++;
                    SaveGame.Instance.TutorialCombo++;
                }

                // Big and mini mode combos count in every mode, and their best values are updated
                // on ties as well.
                if (SaveGame.Instance.BigModeEnabled)
                {
                    SaveGame.Instance.BigModeCombo++;
                    if (SaveGame.Instance.BigModeCombo >= SaveGame.Instance.BigModeComboBest)
                    {
                        SaveGame.Instance.BigModeComboBest = SaveGame.Instance.BigModeCombo;
                    }
                }
                else if (SaveGame.Instance.MiniModeEnabled)
                {
                    SaveGame.Instance.MiniModeCombo++;
                    if (SaveGame.Instance.MiniModeCombo >= SaveGame.Instance.MiniModeComboBest)
                    {
                        SaveGame.Instance.MiniModeComboBest = SaveGame.Instance.MiniModeCombo;
                    }
                }

                if (SaveGame.Instance.CurrentScore > SaveGame.Instance.BestScore)
                {
                    SaveGame.Instance.BestScore = SaveGame.Instance.CurrentScore;
                }

                ScoreManager.Instance.AddScore(ScoreType.Landing, 10);
            }

            bool tutorial = false;
            bool fail = false;

            bool missions = GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions;


            for (int i = 0; i < randomizers.Length; i++)
            {
                if (randomizers[i] != buildingRandomizer)
                {
                    if (!firstRun)
                    {
                        List<BonusType> bonus = copter.GetBonuses();
                        // Only the x distance between the copter's landing trigger and the pad
                        // decides a perfect landing: a distance of 0.5 counts as perfect in
                        // missions but not in other modes.
                        float dist = Mathf.Abs(copter.LandingTrigger.position.x - transform.position.x);

                        if (dist < (missions ? PerfectLimit : 0.45f))
                        {
                            bonus.Add(BonusType.Perfect);

                            PerfectLandingEffect.SetActive(true);

                            SaveGame.Instance.PerfectLanding++;
                            SaveGame.Instance.MissionPerfectLanding++;
                            UIController.Instance.CollectAdjustmentAnimate(1);
                        }

                        StarObject starObject = transform.parent.GetComponentInChildren<StarObject>();
                        if (starObject != null)
                        {
                            starObject.CollectStar();
                        }

                        // Coin weights: TooLowFlying gives 3; PowerShot, Teleported and
                        // NoAdjusting give 2; any other bonus gives 1. Example: Perfect plus
                        // PowerShot gives 3 coins and 20 special score.
                        int allBonus = 0;
                        int[] scores = new int[bonus.Count];
                        for (int j = 0; j < bonus.Count; j++)
                        {
                            if (bonus[j] == BonusType.TooLowFlying)
                                scores[j] = 3;
                            else if (bonus[j] == BonusType.PowerShot)
                                scores[j] = 2;
                            else if (bonus[j] == BonusType.Teleported)
                                scores[j] = 2;
                            else if (bonus[j] == BonusType.NoAdjusting)
                                scores[j] = 2;
                            else
                                scores[j] = 1;
                            allBonus += scores[j];
                        }

                        if (missions)
                        {
                            MissionController.Mission mission = MissionController.Instance.GetCurrent();

                            // In-a-row missions and M8 fail when the landing lacks the bonus that
                            // matches the mission type; only a missed perfect in M8 is treated as
                            // a tutorial retry.
                            if (mission.InARow || mission.UniqueName.Equals("M8"))
                            {
                                //inarow
                                if (mission.Type == MissionController.MissionType.Powershot && !bonus.Contains(BonusType.PowerShot))
                                {
                                    fail = true;
                                }
                                else if (mission.Type == MissionController.MissionType.Perfect && !bonus.Contains(BonusType.Perfect))
                                {
                                    fail = true;
                                    tutorial = mission.UniqueName.Equals("M8");
                                }
                                else if (mission.Type == MissionController.MissionType.Teleport && !bonus.Contains(BonusType.Teleported))
                                {
                                    fail = true;
                                }
                                else if (mission.Type == MissionController.MissionType.NoAdjustment && !bonus.Contains(BonusType.NoAdjusting))
                                {
                                    fail = true;
                                }
                            }
                        }


                        if (bonus.Count > 0)
                        {
                            UIController.Instance.Bonuses.ShowBonuses(bonus.ToArray(), scores);
                            ScoreManager.Instance.AddScore(ScoreType.Special, bonus.Count * 10);
                        }
                        else
                            allBonus = 1;

                        CoinFlier.Instance.ShootCoins(copter.copterHull_object.transform.position, allBonus);

                        randomizers[i].DisableAndRandomNew();
                        buildingRandomizer.DisableBuildingNumber();
                    }
                    // This is reached on first-run landings too, so the swap happens whether or
                    // not scoring ran; break stops the loop at the first other building found.
                    copter.SwapHelipad();
                    break;
                }
            }

            if (fail)
            {
                CameraShake.Instance.StartShake(0.3f, Vector3.one);
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Error);
                // A tutorial retry refunds a life, resets the game and reactivates the tutorial;
                // any other failure kills the copter immediately.
                if (tutorial)
                {
                    SaveGame.Instance.LifeCount++;
                    copter.ResetGame();
                    MissionController.Instance.ActivateTutorial(7, 0.1f);
                }
                else
                {
                    copter.KillNow();
                }
            }
        }
    }

    /// <summary>
    /// Rerolls every building except this helipad's own.
    /// </summary>
    public void RandomizeOtherBuilding()
    {
        for (int i = 0; i < randomizers.Length; i++)
        {
            if (randomizers[i] != buildingRandomizer)
            {
                randomizers[i].DisableAndRandomNew();
            }
        }
    }

    /// <summary>
    /// Enabling with giveScore arms the 0.5-second evaluation timer; disabling, or enabling without
    /// score, sets -1 so that no landing is evaluated. The perfect effect is hidden on each call,
    /// and the enable or disable animation restarts from the beginning only while the building's
    /// parent object is active.
    /// </summary>
    public void SetHelipad(bool enable, bool giveScore = true)
    {
        PerfectLandingEffect.SetActive(false);
        IsDisabled = !enable;
        timer = enable && giveScore ? 0.5f : -1;

        if (buildingRandomizer.transform.parent.gameObject.activeSelf)
        {
            HelipadAnimator.Play(enable ? HelipadEnable.name : HelipadDisable.name, -1, 0f);
        }
    }
}
