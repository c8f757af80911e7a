/*
 * Runs the step-by-step tutorial as a state machine. `_currentState` holds the current step, and
 * each step's settings come from the inspector-filled `Rules` list, matched by `State`. `Update`
 * polls the `TutorialScore`, `TutorialSwipe` and `TutorialCombo` counters in `SaveGame`, which are
 * set elsewhere. When a step's goal is met, it clears the counters it used and starts the
 * `ChangeState` coroutine. `ChangeState` parks the machine in -2 and blocks controls, optionally
 * flashes a random compliment, then shows the next step's text and counter and unblocks controls.
 * `ResetTutorial` returns to step 0; it runs on enable, or through `StartTutorial` once the
 * tutorial has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Per-step settings found by matching `State`. If the current step has no entry, `Update` does
    /// nothing. If `ChangeState` finds no entry for the next step, the tutorial ends at -1.
    /// </summary>
    public List<TutorialRules> Rules;

    /// <summary>
    /// Indexed by `TutorialRules.TextId`. `ResetTutorial` always shows index 0.
    /// </summary>
    private static readonly string[] TutorialText = new string[]
    {
        "Welcome Pilot!",
        "Hop & Land on the next platform!",
        "Hop again, now Swipe in the air to make Side Hop!",
        "Wind makes landing difficult, use starting force and Side Hops accordingly.",
        "Now land three times to proceed!",
        "GOOD! Two more to go!",
        "One more and you're\nall set, Pilot!",
        "Tutorial is now completed!\nHappy landing!"
    };

    /// <summary>
    /// Serializable so that entries can be edited in the inspector inside `Rules`.
    /// </summary>
    [Serializable]
    public class TutorialRules
    {
        public int State;
        public int TextId;
        public int FailedTextId;
        /// <summary>
        /// Shown as the numerator of the "TUTORIAL: n/5" counter when this step starts.
        /// </summary>
        public int TutoCountOnUi;
        /// <summary>
        /// Seconds copied into `_tutoTimer` when the step starts. Only steps 0 and 7 count it down.
        /// </summary>
        public float BreakByTime;
        public int AnimationIndex = -1;
    }

    /// <summary>
    /// `ChangeState` picks one of these at random; `Random.Range` with int bounds excludes the
    /// maximum, so any index from 0 to 5 can come up.
    /// </summary>
    private static readonly string[] TutorialComplement = new string[]
    {
        "GOOD!",
        "NICE!",
        "GOOD JOB!",
        "NICELY DONE!",
        "EXCELLENT!",
        "OUTSTANDING!"
    };

    /// <summary>
    /// Seconds a compliment stays on screen. `ClearTime` is the blank pause that follows before the
    /// next step's text appears.
    /// </summary>
    private const float ComplementTime = 1.8f;
    private const float ClearTime = 0.4f;

    /// <summary>
    /// -2 while `ChangeState` is running, -1 once finished, 0 to 7 for the steps handled in
    /// `Update`.
    /// </summary>
    private int _currentState;
    private CopterController _copter;
    private float _tutoTimer;

    private void Awake()
    {
        // `Awake` runs before `OnEnable`, so the copter is found before `ResetTutorial` uses it.
        _copter = FindObjectOfType<CopterController>();
    }

    private void OnEnable()
    {
        ResetTutorial();
    }

    private void Update()
    {
        if (GameModeController.Instance.CurrentMode != GameModeController.GameMode.Tutorial)
            return;

        // If several entries share a `State`, the first one wins.
        var curRule = Rules.FirstOrDefault(detail => detail.State == _currentState);

        if (curRule == null)
            return;

        switch (curRule.State)
        {
            // Reached only if `Rules` has entries for -2 or -1; otherwise the null check above has
            // already returned.
            case -2: //change state
                //wait
                break;
            case -1: //tutorial completed
                //wait
                break;
            case 0: //Welcome Information
                // Counts down the 2 seconds set by `ResetTutorial`, then moves to step 1 without a
                // compliment. `StartCoroutine` runs `ChangeState` up to its first yield, so the
                // state is already -2 before the next frame.
                if (_tutoTimer > 0)
                {
                    _tutoTimer -= Time.deltaTime;

                    if (_tutoTimer <= 0)
                    {
                        StartCoroutine(ChangeState(1, false));
                        // Landings made during the welcome pause must not count toward step 1.
                        SaveGame.Instance.TutorialScore = 0;
                    }
                }
                break;
            case 1: //tuto hop for landing
                if (SaveGame.Instance.TutorialScore > 0)
                {
                    AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
                    StartCoroutine(ChangeState(2, true));
                    SaveGame.Instance.TutorialScore = 0;
                    SaveGame.Instance.TutorialSwipe = 0;
                }
                break;
            case 2: //tuto side hops
                // Needs a landing and a swipe since step 1 cleared both counters.
                if (SaveGame.Instance.TutorialScore > 0 && SaveGame.Instance.TutorialSwipe > 0)
                {
                    AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
                    StartCoroutine(ChangeState(3, true));
                    SaveGame.Instance.TutorialScore = 0;
                }
                break;
            case 3: //tuto force & wind
                if (SaveGame.Instance.TutorialScore > 0)
                {
                    // Removes the -7 wind that `ChangeState` applies when entering step 3.
                    _copter.SetWindForce(0);
                    AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
                    StartCoroutine(ChangeState(4, true));
                    // Zeroed so that steps 4 to 6 count only landings made from here on. Each
                    // increment advances one step, so three landings finish the tutorial.
                    SaveGame.Instance.TutorialCombo = 0;
                    SaveGame.Instance.TutorialScore = 0;
                }
                break;
            case 4: //tuto finally 3 hops on ui
                if (SaveGame.Instance.TutorialCombo > 0)
                {
                    SaveGame.Instance.TutorialCombo = 0;
                    StartCoroutine(ChangeState(5, false));
                }
                break;
            case 5: //two more
                if (SaveGame.Instance.TutorialCombo > 0)
                {
                    SaveGame.Instance.TutorialCombo = 0;
                    StartCoroutine(ChangeState(6, false));
                }
                break;
            case 6: //last one
                if (SaveGame.Instance.TutorialCombo > 0)
                {
                    AudioController.Instance.Play(AudioTag.AudioTagEffect.LevelComplete);
                    StartCoroutine(ChangeState(7, false));

                    // Sets the persisted completion flag and grants the achievement in the same
                    // frame that step 7 begins.
                    AchievementController.Instance.GiveAchievement(AchievementController.AchievementTutorial);

                    SaveGame.Instance.TutorialCompleted = 1;
                }
                break;
            case 7:
                // Waits the step's `BreakByTime`, then hides both tutorial texts, restores the
                // button theme and marks the tutorial finished.
                if (_tutoTimer > 0)
                {
                    _tutoTimer -= Time.deltaTime;

                    if (_tutoTimer <= 0)
                    {
                        UIController.Instance.TutorialText.gameObject.SetActive(false);
                        UIController.Instance.TutorialCounterText.gameObject.SetActive(false);

                        UIController.Instance.ButtonTheme();

                        _currentState = -1;
                    }
                }
                break;
            default:
                // A step number that appears in `Rules` but has no case here.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Example timing: with a compliment the next step starts after about 1.8 + 0.4 = 2.2 seconds,
    /// and without one after about 0.4 seconds. Controls stay blocked the whole time.
    /// </summary>
    private IEnumerator ChangeState(int next, bool showCompliment)
    {
        // While the state is -2, `Update` cannot meet a step goal again and start a second
        // coroutine.
        _currentState = -2;
        var timer = 0f;
        SaveGame.Instance.TutorialControlBlocked = true;

        if (showCompliment)
        {
            UIController.Instance.TutorialCounterText.gameObject.SetActive(false);
            UIController.Instance.TutorialText.gameObject.SetActive(false);

            var complement = TutorialComplement[UnityEngine.Random.Range(0, TutorialComplement.Length)];
            UIController.Instance.TutorialText.text = complement.ToUpper();

            UIController.Instance.TutorialText.gameObject.SetActive(true);
            while (timer <= ComplementTime)
            {
                timer += Time.deltaTime;
                yield return null;
            }

            // Reset so that `ClearTime` is measured on its own rather than after the compliment.
            timer = 0f;
        }

        UIController.Instance.TutorialText.gameObject.SetActive(false);
        var rule = Rules.FirstOrDefault(detail => detail.State == next);

        // With no rule for the next step, the coroutine stops here at -1, before the counter is
        // shown or controls are unblocked.
        if (rule == null)
        {
            _currentState = -1;
            yield break;
        }

        while (timer <= ClearTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        UIController.Instance.TutorialCounterText.text = string.Format("TUTORIAL: {0}/5", rule.TutoCountOnUi);
        UIController.Instance.TutorialCounterText.gameObject.SetActive(true);
        UIController.Instance.TutorialText.text = TutorialText[rule.TextId].ToUpper();

        UIController.Instance.TutorialText.gameObject.SetActive(true);

        // Step 3 teaches wind; `Update` clears this force once step 3 succeeds.
        if (next == 3)
        {
            _copter.SetWindForce(-7);
        }
        _currentState = next;
        // Restarts the countdown used by steps 0 and 7.
        _tutoTimer = rule.BreakByTime;
        SaveGame.Instance.TutorialControlBlocked = false;
    }

    public void StartTutorial()
    {
        // Restarts only after completion; calling this during a run does nothing.
        if (_currentState == -1)
        {
            ResetTutorial();
        }
    }

    /// <summary>
    /// Puts the tutorial back at step 0 with a 2-second welcome and controls blocked; they are
    /// unblocked when `ChangeState` enters step 1.
    /// </summary>
    private void ResetTutorial()
    {
        _copter.SetWindForce(0);
        SaveGame.Instance.ClearTutorialValues();
        _currentState = 0;
        _tutoTimer = 2;
        UIController.Instance.TutorialText.text = TutorialText[0].ToUpper();
        UIController.Instance.TutorialText.gameObject.SetActive(true);
        UIController.Instance.TutorialCounterText.gameObject.SetActive(false);
        SaveGame.Instance.TutorialControlBlocked = true;
    }
}
