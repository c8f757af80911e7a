// Stand-in for the SmartLocalization plugin (LanguageManager, SmartCultureInfo): a fixed, ordered
// list of languages and one key/value text file per language, both read from Resources/.
//   Resources/Languages.txt        one language a line: code|englishName|nativeName (the order is the
//                                  index the game saves; English stands at index 2)
//   Resources/Language.<code>.txt  one text a line: key=value (split at the first '='; "\n" in a value
//                                  is a line break; blank lines and lines starting with '#' are skipped;
//                                  a later line overrides an earlier one with the same key)
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;
        public string nativeName;

        public SmartCultureInfo(string languageCode, string englishName, string nativeName)
        {
            this.languageCode = languageCode;
            this.englishName = englishName;
            this.nativeName = nativeName;
        }
    }

    public class LanguageManager : MonoBehaviour
    {
        const string LanguageListPath = "Languages";
        const string LanguageFilePrefix = "Language.";
        const string DefaultLanguage = "en";

        static LanguageManager _instance;

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<LanguageManager>();
                    if (_instance == null)
                    {
                        var go = new GameObject("LanguageManager");
                        _instance = go.AddComponent<LanguageManager>();
                        DontDestroyOnLoad(go);
                    }
                }
                return _instance;
            }
        }

        public ChangeLanguageEventHandler OnChangeLanguage;

        List<SmartCultureInfo> _languages;
        Dictionary<string, string> _texts;

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            if (_languages == null)
            {
                _languages = new List<SmartCultureInfo>();
                foreach (string line in ReadLines(LanguageListPath))
                {
                    string[] fields = line.Split('|');
                    _languages.Add(new SmartCultureInfo(fields[0].Trim(), fields[1].Trim(), fields[2].Trim()));
                }
            }
            return _languages;
        }

        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return GetSupportedLanguages().Find(x => x.languageCode == code);
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            LoadLanguage(culture.languageCode);

            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        /// <summary>
        /// The text for key in the current language, or null when the language has no such key.
        /// English (or the first language) is loaded at first use.
        /// </summary>
        public string GetTextValue(string key)
        {
            if (_texts == null)
            {
                var languages = GetSupportedLanguages();
                SmartCultureInfo english = languages.Find(x => x.languageCode == DefaultLanguage);
                LoadLanguage(english != null ? english.languageCode : languages[0].languageCode);
            }

            string value;
            return _texts.TryGetValue(key, out value) ? value : null;
        }

        void LoadLanguage(string languageCode)
        {
            _texts = new Dictionary<string, string>();
            foreach (string line in ReadLines(LanguageFilePrefix + languageCode))
            {
                int split = line.IndexOf('=');
                if (split < 0)
                    continue;
                _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
            }
        }

        static List<string> ReadLines(string resourcePath)
        {
            var lines = new List<string>();
            var asset = Resources.Load<TextAsset>(resourcePath);
            if (asset == null)
            {
                Debug.LogWarning("SmartLocalization: missing Resources/" + resourcePath + ".txt");
                return lines;
            }

            foreach (string raw in asset.text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                lines.Add(line);
            }
            return lines;
        }
    }
}
