/*
 * Shows timed praise popups for bonus types. ShowBonus fills in a popup's text and either shows it
 * at once or sets a delay. ShowBonuses staggers several popups by 0.2 s each. Update counts
 * pending delays down to Show, and counts showing popups down to a fade after 4 s, or at once when
 * the copter's IsStringReady is false. HideBonuses fades every showing popup and cancels pending
 * ones; the entry points return early in Tutorial mode.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class BonusController : MonoBehaviour
{
    public Bonus[] Bonuses;

    /// <summary>
    /// timer is a pending delay before showing; showTimer is the time left on screen while showing
    /// is true.
    /// </summary>
    [System.Serializable]
    public class Bonus
    {
        public BonusType type;
        public string praiseText;
        public Text TextObject;
        public GameObject ImageObject;

        [HideInInspector]
        public float timer;

        [HideInInspector]
        public bool showing;
        [HideInInspector]
        public float showTimer;
    }

    private CopterController copter;
    private void Start()
    {
        copter = FindObjectOfType<CopterController>();
    }
    private void Update()
    {
        for (int i = 0; i < Bonuses.Length; i++)
        {
            if (Bonuses[i].showing)
            {
                Bonuses[i].showTimer -= Time.deltaTime;
                // A showing popup fades early as soon as the copter's IsStringReady is false.
                if (Bonuses[i].showTimer < 0 || !copter.IsStringReady)
                {
                    Bonuses[i].timer = 0;
                    Bonuses[i].showing = false;
                    Bonuses[i].TextObject.GetComponent<Animator>().Play("BonusFade");
                }
            } else
            if (Bonuses[i].timer > 0)
            {
                Bonuses[i].timer -= Time.deltaTime;

                // Show runs once, on the frame the delay drops below zero.
                if (Bonuses[i].timer < 0)
                {
                    Show(i);
                }
            }
        }
    }
    
    public void HideBonuses()
    {
        for (int i =0; i< Bonuses.Length; i++)
        {
            if (!Bonuses[i].showing)
            {
                Bonuses[i].timer = 0;
                continue;
            }
            Bonuses[i].timer = Bonuses[i].showTimer = 0;
            Bonuses[i].showing = false;
            Bonuses[i].TextObject.GetComponent<Animator>().Play("BonusFade");
        }
    }

    public void ShowBonuses(BonusType[] types, int[] counts)
    {   
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Tutorial)
        {
            return;
        }

        int total = 0;
        for (int i =0; i < types.Length; i++)
        {
            total += counts[i];
            // Each popup is delayed 0.2 s more than the last: three types get delays of 0, 0.2 and
            // 0.4, and y offsets of 0, -50 and -100.
            ShowBonus(types[i], counts[i], 0.2f*i);
        }

        // Counts are summed across all types: counts {2, 2} give 4, which plays the cheer.
        if (total > 3)
        {
            AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
        }
    }

    public void ShowBonus(BonusType type, int count, float timer = 0f)
    {
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Tutorial)
        {
            return;
        }
        for (int i =0; i < Bonuses.Length; i++)
        {
            if (Bonuses[i].type == type)
            {
                Vector2 anchoredPosition = Bonuses[i].TextObject.transform.parent.GetComponent<RectTransform>().anchoredPosition;
                anchoredPosition.y = timer * -250;
                Bonuses[i].TextObject.transform.parent.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
                // The localized text is set again before "+count" is appended, so repeated calls
                // don't stack suffixes.
                LocalizationLoader.Instance.SetText(Bonuses[i].TextObject, Bonuses[i].praiseText);

                Bonuses[i].TextObject.text = $"{Bonuses[i].TextObject.text} +{count}";


                Bonuses[i].ImageObject.SetActive(SettingsController.Instance.Locale == 2);
                Bonuses[i].timer = timer;

                // A zero delay shows the popup immediately; any other value waits for Update.
                if (timer == 0)
                {
                    Show(i);
                }
                // Only the first entry of the matching type is used.
                return;
            }
        }
    }

    private void Show(int bonusId)
    {
        Bonuses[bonusId].TextObject.transform.parent.gameObject.SetActive(true);
        Bonuses[bonusId].showing = true;
        Bonuses[bonusId].showTimer = 4;
        Bonuses[bonusId].TextObject.GetComponent<Animator>().Play("BonusOn");
    }
}
