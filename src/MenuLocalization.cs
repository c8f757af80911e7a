/*
 * Localizes the UI under this object: child Text and TextMesh elements whose names start with
 * StartsWithString get the string keyed by their own name. Instances that are not pop-ups also
 * pick the language on Start, from the saved locale or, when none is saved, from the device
 * culture. They then refresh their texts whenever the language changes.
 */
using System.Collections.Generic;

using SmartLocalization;

using UnityEngine;
using UnityEngine.UI;

public class MenuLocalization : MonoBehaviour
{
    public string StartsWithString;
    public bool IsPopUp;

    void Start()
    {
        // Pop-ups only refresh their texts; they neither select a language nor subscribe to
        // language changes.
        if (IsPopUp)
        {
            UpdateTexts();
            return;
        }

        List<SmartCultureInfo> languages = LanguageManager.Instance.GetSupportedLanguages();

        if (SettingsController.Instance.Locale < 0)
        {
            int localeIndex = 2;
            SmartCultureInfo systemLanguage = LanguageManager.Instance.GetDeviceCultureIfSupported();
            if (systemLanguage != null)
            {
                localeIndex = languages.FindIndex(x => x.languageCode.Equals(systemLanguage.languageCode));
            }
            else
            {
                localeIndex = languages.FindIndex(x => x.languageCode.Equals("en"));
            }
            // A culture missing from the list gives -1, which falls back to index 2; the chosen
            // index is then saved as the locale.
            if (localeIndex < 0 || localeIndex > languages.Count - 1)
            {
                localeIndex = 2;
            }
            SettingsController.Instance.Locale = localeIndex;
        }

        // A saved locale beyond the end of the current language list is not applied.
        if (languages.Count > SettingsController.Instance.Locale)
        {
            LanguageManager.Instance.ChangeLanguage(languages[SettingsController.Instance.Locale]);
        }
       
        UpdateTexts();
        LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
    }

    private void OnLanguageChanged(LanguageManager languagemanager)
    {
        UpdateTexts();
    }

    private void UpdateTexts()
    {
        Text[] texts = GetComponentsInChildren<Text>(true);
        foreach (Text text in texts)
        {
            if (text.gameObject.name.StartsWith(StartsWithString))
            {
                LocalizationLoader.Instance.SetText(text, text.gameObject.name);
            }
        }

        TextMesh[] textsMesh = GetComponentsInChildren<TextMesh>(true);
        foreach (TextMesh text in textsMesh)
        {
            if (text.gameObject.name.StartsWith(StartsWithString))
            {
                LocalizationLoader.Instance.SetText(text, text.gameObject.name);
            }
            else
            {
                // TextMeshes without the prefix keep their text but still receive the localized
                // font.
                LocalizationLoader.Instance.SetTextFont(text);
            }
        }
    }
}
