using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the current language's strings into texts through SmartLocalization's LanguageManager.
/// Texts are set at once, so callers can read them back and append on the next line. Runs early so
/// Instance is set before other scripts' Awake and OnEnable use it.
/// </summary>
[DefaultExecutionOrder(-100)]
public class LocalizationLoader : MonoBehaviour
{
    /// <summary>
    /// Fonts for 3D TextMeshes, indexed like the supported language list
    /// (SettingsController.Locale). An empty or missing entry keeps the mesh's own font.
    /// </summary>
    public Font[] LanguageFonts;

    public static LocalizationLoader Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The string for key in the current language, or "" when the key is missing.
    /// </summary>
    public string GetText(string key)
    {
        string value = LanguageManager.Instance.GetTextValue(key);
        return value ?? string.Empty;
    }

    public void SetText(Text target, string key)
    {
        target.text = GetText(key);
    }

    public void SetText(TextMesh target, string key)
    {
        target.text = GetText(key);
        SetTextFont(target);
    }

    /// <summary>
    /// Gives the mesh the current language's font and its material; the text is kept.
    /// </summary>
    public void SetTextFont(TextMesh target)
    {
        int locale = SettingsController.Instance.Locale;
        if (locale < 0 || locale >= LanguageFonts.Length || LanguageFonts[locale] == null)
            return;

        target.font = LanguageFonts[locale];
        target.GetComponent<Renderer>().material = LanguageFonts[locale].material;
    }
}
