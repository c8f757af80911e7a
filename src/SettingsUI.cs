/*
 * Drives a settings panel that copies SettingsController values into sliders, labels and ticks on
 * enable, writes the user's changes back and saves on disable. The volume sliders map 0–1 to whole
 * percent, language changes go through LanguageManager, and the cloud and haptics ticks toggle
 * stored flags. The social buttons open an app or a web page and set a flag, and the matching
 * achievement is granted when the app resumes from pause.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using TapticPlugin;

public class SettingsUI : MonoBehaviour
{
	public Text EffectsVolText;
	public Text MusicVolText;
	public Scrollbar EffectsScroller;
	public Scrollbar MusicScroller;
	public Text LanguageText;
	public Text CloudHeaderText;
	public GameObject CloudTick;
	public GameObject HapticsTick;
	public GameObject GoogleSavedGamesButton;

	/// <summary>
	/// Counts callbacks from both sliders together, so that only the first callback after OnEnable
	/// is ignored.
	/// </summary>
	private int _firstRun;
	/// <summary>
	/// Set when the effects slider moves, so that one click sound plays when the pointer is
	/// released, at the new volume.
	/// </summary>
	private bool _playEffect;

	private bool _giveTwitter, _giveFacebook;

	private LanguageManager _languageManager;

	void Start()
	{
		_languageManager = LanguageManager.Instance;

		var locales = _languageManager.GetSupportedLanguages();
		var current = SettingsController.Instance.Locale;
		// A stored locale index outside the supported list leaves the label unchanged.
		if(current > -1 && current < locales.Count)
		{
			LanguageText.text = locales[current].nativeName.ToUpper();
		}
	}

	/// <summary>
	/// On resume (pauseStatus false), any pending social achievements are granted and both flags
	/// are cleared, so each button press grants at most once.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
    {
        if(!pauseStatus)
        {
            if(_giveTwitter)
            {
                AchievementController.Instance.GiveAchievement(AchievementController.AchievementTwitter);
            }
            if(_giveFacebook)
            {
                AchievementController.Instance.GiveAchievement(AchievementController.AchievementFacebook);
            }
            _giveFacebook = _giveTwitter = false;
        }
    }

	void OnEnable()
	{
		if (SettingsController.Instance == null)
			return;

		if (GoogleSavedGamesButton != null)
			GoogleSavedGamesButton.SetActive(true);

		_playEffect = false;
		// Resetting the counter makes the first slider callback after enabling skip, so it does
		// not write a value back.
		_firstRun = 0;

		// Stored volumes are 0–100; 70 becomes 0.7 on the scrollbar.
		MusicScroller.value = SettingsController.Instance.MusicVolume * 0.01f;
		EffectsScroller.value = SettingsController.Instance.EffectsVolume * 0.01f;

		if (HapticsTick != null)
		{
			if (TapticManager.IsSupport())
			{
				HapticsTick.transform.parent.gameObject.SetActive(true);
				HapticsTick.SetActive(SettingsController.Instance.Haptics);
			}
			else
			{
				HapticsTick.transform.parent.gameObject.SetActive(false);
			}
		}

		if (CloudTick != null)
		{
			CloudTick.SetActive(SettingsController.Instance.CloudSave);
			CloudHeaderText.text = "Cloud Save";
			// After the tick is set, its row is hidden in every case.
			CloudTick.transform.parent.gameObject.SetActive(false);
		}
		UpdateTexts();
	}

	void OnDisable()
	{
		SettingsController.Instance.SaveSettings();
	}

	void Update()
	{
		if (_playEffect && Input.GetMouseButtonUp(0))
		{
			AudioController.Instance.Play(AudioTag.AudioTagEffect.Click);
			_playEffect = false;
		}
	}

	void UpdateTexts()
	{
		EffectsVolText.text = string.Format("{0} / 100", SettingsController.Instance.EffectsVolume);
		MusicVolText.text = string.Format("{0} / 100", SettingsController.Instance.MusicVolume);
	}

	public void ButtonCredits()
	{
		UIController.Instance.ShowCreditsPopUp();
	}

	public void SetMusicValue()
	{
		_firstRun++;
		// The first call after OnEnable returns early; from the second call on, values are stored.
		if (_firstRun < 2)
			return;

		// Floors to whole percent, so 0.756 becomes 75, while AudioController receives the raw 0–1
		// value.
		SettingsController.Instance.MusicVolume = Mathf.FloorToInt(MusicScroller.value * 100f);
		MusicVolText.text = string.Format("{0} / 100", SettingsController.Instance.MusicVolume);
		UpdateTexts();

		AudioController.Instance.SetMusicVolume(MusicScroller.value);
	}

	public void SetEffectsValue()
	{
		_firstRun++;
		if (_firstRun < 2)
			return;

		SettingsController.Instance.EffectsVolume = Mathf.FloorToInt(EffectsScroller.value * 100f);
		EffectsVolText.text = string.Format("{0} / 100", SettingsController.Instance.EffectsVolume);
		UpdateTexts();

		AudioController.Instance.SetSFXVolume(EffectsScroller.value);
		_playEffect = true;
	}

	public void LanguageButton()
	{
		UIController.Instance.ShowLanguagePopUp();
	}

	public void SetNewLanguage(int locale)
	{
		var locales = _languageManager.GetSupportedLanguages();

		// An index past the last supported language is ignored.
		if (locale > locales.Count - 1)
			return;

		SettingsController.Instance.Locale = locale;
		_languageManager.ChangeLanguage(locales[locale]);
		LanguageText.text = locales[locale].nativeName.ToUpper();

		SettingsController.Instance.SaveSettings();
	}

	public void SetICloud()
	{
		var cloud = SettingsController.Instance.CloudSave;
		// Flips the stored flag and the tick together and passes the new value to GPSSaveGame.
		CloudTick.SetActive(!cloud);
		SettingsController.Instance.CloudSave = !cloud;

		GPSSaveGame.Instance.SetICloud(SettingsController.Instance.CloudSave);
	}

	public void SetHaptics()
	{
		var haptics = SettingsController.Instance.Haptics;
		HapticsTick.SetActive(!haptics);
		SettingsController.Instance.Haptics = !haptics;

		// The medium impact plays only when haptics are being switched on, as feedback.
		if(!haptics)
			TapticManager.Impact(ImpactFeedback.Medium);
	}

	public void OpenSavedGames()
	{
		SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.ShowSavedGamesUI("Saved Games", 1, true, true);
	}

	public void RestorePurhcases()
	{
		UnityIAPManager.Instance.RestorePurchases();
	}

	public void TwitterButton()
	{
		OpenURL();
		_giveTwitter = true;
	}

	public void FacebookButton()
	{
		OpenURL(true);
		_giveFacebook = true;
	}

	public void SoundCloud()
	{
		Application.OpenURL("https://soundcloud.com/example-composer/");
	}

	/// <summary>
	/// Uses the app link when SettingsController reports the app present (FbExists or
	/// TwitterExists) and the web page otherwise; facebook false selects the Twitter target.
	/// </summary>
	void OpenURL(bool facebook = false)
	{
		if(facebook)
		{
			if(SettingsController.Instance.FbExists)
			{
				Debug.Log("opening fb app");
				Application.OpenURL("fb://page/000000000000000");
			}
			else
			{
				Debug.Log("opening fb in browser");
				Application.OpenURL("http://www.facebook.com/examplestudio");
			}
		}
		else
		{
			if(SettingsController.Instance.TwitterExists)
			{
				Debug.Log("opening twitter app");
				Application.OpenURL("twitter://user?screen_name=ExampleStudio");
			}
			else
			{
				Debug.Log("opening twitter in browser");
				Application.OpenURL("https://twitter.com/ExampleStudio");
			}
		}
	}
}
