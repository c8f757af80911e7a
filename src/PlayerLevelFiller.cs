/*
 * Animates the experience bar after a game. SetStartValues places the front fill at the experience
 * before the gain and the back fill at the saved total. It then returns the gap between them.
 * UpdateFill is driven with a value falling from 1 to 0, sliding the front fill and a shine marker
 * toward the back fill while pitching a looping sound up. At 0 it settles the bar and either plays
 * a bonus sound or, when the bar is full, runs the level-up effect. That effect counts the levels
 * gained, relabels the bar and asks UIController to show the level-up screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelFiller : MonoBehaviour
{
    public Text LevelText;
    public Text LevelTargetText;
    public Text GainedExperienceText;
    public Text PlayerLevelText;
    public Text PlayerNextLevelText;
    public Image BgFill;
    public Image FgFill;
    public RectTransform ShineObject;
    public Animator LevelUpEffectAnimator;
    public AnimationClip LevelUpAnim;
    public AudioSource FillAudio;

    /// <summary>
    /// Fill fraction the animation starts from; ShowLevelUpEffect replaces it with the leftover
    /// fraction after levelling.
    /// </summary>
    private float _startFill;
    private bool _closing;

    /// <summary>
    /// Scale the shine marker is reset to on each SetStartValues, since HideShine shrinks it toward
    /// zero.
    /// </summary>
    private readonly Vector3 _shineSize = new Vector3(2.61f, 2.15f, 2.15f);

    /// <summary>
    /// True once a finished fill reaches the end of the bar; reset by SetStartValues.
    /// </summary>
    public bool LevelingUp { get; private set; }

    private void Start()
    {
        // Takes the clip and volume from the tagged audio entry so the fill sound follows the
        // shared audio settings.
        var audioItem = AudioController.Instance.GetAudioByTag(AudioTag.AudioTagEffect.Rullutus);
        FillAudio.clip = AudioController.Instance.GetClip(audioItem);
        FillAudio.volume = audioItem.volume;
    }

    /// <summary>
    /// E.g. a threshold of 1000, currentExp 400 and a saved total of 1000 give a front fill of 0.4,
    /// a back fill of 1.0 and a return of 0.6.
    /// </summary>
    public float SetStartValues(int currentExp, int gotExp)
    {
        ShineObject.transform.localScale = _shineSize;

        // Levels are stored zero-based and shown one-based, so this label shows the next two
        // levels as current and next.
        PlayerLevelText.text = string.Format("{0}", SaveGame.Instance.PlayerLevel + 1);
        PlayerNextLevelText.text = string.Format("{0}", SaveGame.Instance.PlayerLevel + 2);

        _startFill = currentExp/(float) MissionController.Instance.GetNextPlayerLevel();

        UpdateShine(_startFill);

        UpdateLevelText((int)(MissionController.Instance.GetNextPlayerLevel() * _startFill));
        GainedExperienceText.transform.localScale = Vector3.one*0.6f;
        GainedExperienceText.text = string.Format("+{0}", gotExp);

        // The gain label is placed above the shine marker's current x position.
        GainedExperienceText.transform.localPosition = new Vector3(ShineObject.transform.localPosition.x, 80, GainedExperienceText.transform.localPosition.z);

        LevelTargetText.text = string.Format("/ {0}", MissionController.Instance.GetNextPlayerLevel());
        FgFill.fillAmount = _startFill;
        // Image.fillAmount is clamped to 0..1, so a total above the threshold still shows a full
        // back bar.
        BgFill.fillAmount = SaveGame.Instance.PlayerExperiense/(float) MissionController.Instance.GetNextPlayerLevel();
        LevelingUp = false;

        return BgFill.fillAmount - FgFill.fillAmount;
    }

    public void UpdateFill(float value)
    {
        if (!FillAudio.isPlaying)
        {
            FillAudio.Play();
        }

        // A value of 1 leaves the front fill at its start and 0 puts it at the back fill.
        FgFill.fillAmount = Mathf.Lerp(_startFill, BgFill.fillAmount, 1f - value);

        UpdateShine(FgFill.fillAmount);

        UpdateLevelText((int)(MissionController.Instance.GetNextPlayerLevel() * FgFill.fillAmount));

        // Pitch rises from 0.7 at value 1 to 1.3 at value 0.
        FillAudio.pitch = 0.7f + 0.6f * (1f-value);

        // Every call with a value above zero stops here; the steps below run once the value
        // reaches zero or less.
        if (value > 0f)
        {
            return;
        }


        FgFill.fillAmount = BgFill.fillAmount;

        StartCoroutine(HideShine());
        UpdateLevelText(Mathf.FloorToInt(MissionController.Instance.GetNextPlayerLevel() * BgFill.fillAmount));

        FillAudio.Stop();

        // A bar within 0.01 of full counts as a level-up.
        if (Mathf.Abs(FgFill.fillAmount - 1f) < 0.01f)
        {
            LevelingUp = true;
            StartCoroutine(ShowLevelUpEffect());
        }
        else
        {
            AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
        }
    }

    private void UpdateLevelText(int value)
    {
        // Negative values are shown as 0.
        LevelText.text = string.Format("{0}", Mathf.Max(0, value));
    }

    private void UpdateShine(float fgFillFillAmount)
    {
        var pos = ShineObject.localPosition;
        // Maps the fill fraction onto x from -316 at empty to 316 at full.
        pos.x = -316 + fgFillFillAmount*632;
        ShineObject.localPosition = pos;

        // The gain label grows a little each frame the shine moves.
        GainedExperienceText.transform.localScale = Vector3.Lerp(GainedExperienceText.transform.localScale, GainedExperienceText.transform.localScale*3f, 0.2f*Time.deltaTime);
    }

    private IEnumerator HideShine()
    {
        var timer = 0f;

        while (timer <= 2f)
        {
            // The lerp factor is the elapsed time, so once a second has passed both objects sit at
            // zero scale.
            ShineObject.transform.localScale = Vector3.Lerp(ShineObject.transform.localScale, Vector3.zero, timer);
            GainedExperienceText.transform.localScale = Vector3.Lerp(GainedExperienceText.transform.localScale, Vector3.zero, timer);
            timer += Time.deltaTime;
            yield return null;
        }
    }

    private IEnumerator ShowLevelUpEffect()
    {
        LevelUpEffectAnimator.gameObject.SetActive(true);
        LevelUpEffectAnimator.Play(LevelUpAnim.name, -1, 0f);
        AudioController.Instance.Play(AudioTag.AudioTagEffect.LevelUp);

        var timer = 0f;

        // Waits for the level-up clip's length before updating the labels.
        while (timer <= LevelUpAnim.length)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        var exp = SaveGame.Instance.PlayerExperiense;
        var level = SaveGame.Instance.PlayerLevel;

        var levelsGained = 0;

        var gained = true;
        
        // Subtracts each level's threshold until the remainder is below the next one, so at least
        // one level is counted. E.g. total 1500 with thresholds 1000 then 1200 gives one level and
        // 500 left over.
        while (gained)
        {
            exp -= MissionController.Instance.GetNextPlayerLevel(level);
            level += 1;
            levelsGained += 1;

            if (exp < MissionController.Instance.GetNextPlayerLevel(level))
            {
                gained = false;
            }
        }

        PlayerLevelText.text = string.Format("{0}", SaveGame.Instance.PlayerLevel + 1 + levelsGained);
        PlayerNextLevelText.text = string.Format("{0}", SaveGame.Instance.PlayerLevel + 2 + levelsGained);

        var next = MissionController.Instance.GetNextPlayerLevel(SaveGame.Instance.PlayerLevel + levelsGained);
        // The leftover experience becomes the new fill, e.g. 500 of a 1200 threshold gives about
        // 0.42.
        _startFill = exp / (float)next;

        GainedExperienceText.text = string.Empty;

        LevelTargetText.text = string.Format("/ {0}", next);

        UpdateLevelText((int)(next * _startFill));

        FgFill.fillAmount = _startFill;
        BgFill.fillAmount = _startFill;

        // Both bars are set to the leftover before the level-up screen is requested.
        UIController.Instance.ShowPlayerLevelUp();

        LevelUpEffectAnimator.gameObject.SetActive(false);
    }
}
