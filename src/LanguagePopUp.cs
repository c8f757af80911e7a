/*
 * Builds one button per supported language by cloning a template button, adding a flag by matching
 * the locale code and wiring each click to ButtonChange with that language's index. ButtonChange
 * applies the language through SettingsUI and moves the selected marker. While open, the popup
 * also hides the shared UI layout.
 */
using System.Collections.Generic;
using Ricimi;
using SmartLocalization;
using UnityEngine;

public class LanguagePopUp : MonoBehaviour
{
    [System.Serializable]
    public class LanguageDetails
    {
        public string Locale;
        public Sprite Flag;
    }

    public LanguageButton LocaleButton;
    public List<LanguageDetails> FlagDetails;

    private List<LanguageButton> _buttons;
    
    private void OnEnable()
    {
        if (UIController.Instance != null)
        {
            UIController.Instance.CommonLayout.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (UIController.Instance != null)
        {
            UIController.Instance.CommonLayout.SetActive(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        var locales = LanguageManager.Instance.GetSupportedLanguages();
        _buttons = new List<LanguageButton>(locales.Count);

        // The clones are created while their container is hidden, then shown together at the end.
        LocaleButton.transform.parent.gameObject.SetActive(false);

        for (int i = 0; i < locales.Count; i++)
        {
            SmartCultureInfo culture = locales[i];

            GameObject go = Instantiate(LocaleButton.gameObject, LocaleButton.transform.parent);
            LanguageButton btn = go.GetComponent<LanguageButton>();
            // A copy is needed because a lambda that captured the shared loop variable would see
            // its final value on every button.
            int cachedI = i;
            Sprite sprite = null;

            // Set flag
            for (int j = 0; j < FlagDetails.Count; j++)
            {
                if (FlagDetails[j].Locale.Equals(culture.languageCode))
                {
                    sprite = FlagDetails[j].Flag;
                    break;
                }
            }

            go.GetComponent<AnimatedButton>().onClick.AddListener(() => ButtonChange(cachedI));
            // SettingsController.Instance.Locale is compared with the position in the
            // supported-language list, so it is used as an index.
            btn.SetTextAndSelection(culture.nativeName, sprite, i == SettingsController.Instance.Locale);

            _buttons.Add(btn);
        }

        // Only the template is hidden, so only the clones are visible.
        LocaleButton.gameObject.SetActive(false);
        LocaleButton.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// locale is the index into the supported-language list, the same value each button's listener
    /// passes.
    /// </summary>
    public void ButtonChange(int locale)
    {
        AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
        FindObjectOfType<SettingsUI>().SetNewLanguage(locale);

        for (int i = 0; i < _buttons.Count; i++)
        {
            _buttons[i].SetSelected(i == locale);
        }
    }
}
