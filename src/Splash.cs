/*
 * Loads scene 1 additively behind the splash and fades the copter sound in while it loads. Once
 * loading is done and the timer passes 3, it fades the sound out, starts the banner, the music and
 * saved-game loading, and destroys itself. The volume is changed only when the stored
 * EffectsVolume is missing or above zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
	public AudioSource CopterAudioSource;

	private AsyncOperation _aOperation;
	private bool _done, _deleted;
	private float _timer;
	private bool _effects;
	private float _vol;
	private bool _skipServiceConnection;

	void Awake()
	{
		CopterAudioSource.volume = 0f;
		_vol = 0.4f;
	}

	void Start()
	{
		_aOperation = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
		_effects = !GameDataController.Exists("EffectsVolume") || GameDataController.Load<int>("EffectsVolume") > 0;
		// Game Center authentication is skipped when the STORAGE_CONNECT key already exists.
		_skipServiceConnection = GameDataController.Exists(GameCenter.STORAGE_CONNECT);
	}

	void Update()
	{
		if (_deleted)
			return;

		// The timer grows 1.5 per second, so the threshold of 3 is 2 seconds, and the fade-in
		// reaches 0.4 at timer 0.5, about a third of a second.
		_timer += Time.deltaTime * 1.5f;
		if (_done)
		{
			// The fade-out gives 0.4 × (1 − timer), which falls below 0.01 after timer 0.975,
			// about 0.65 s.
			_vol = Mathf.Lerp(0.4f, 0, _timer);
			if (_effects)
			{
				CopterAudioSource.volume = _vol;
			}

			if (_vol < 0.01f)
			{
				_deleted = true;
				if (UnityAdsIntegration.Instance != null)
					UnityAdsIntegration.Instance.LoadBanner();

				if(AudioController.Instance != null)
					AudioController.Instance.PlayMusic(AudioTag.AudioTagMusic.ComboMode);

				if (GPSSaveGame.Instance != null)
					GPSSaveGame.Instance.LoadSavedGames();

				Destroy(gameObject);
			}
		}
		else
		{
			if (_effects)
			{
				CopterAudioSource.volume = Mathf.Lerp(0, 0.4f, _timer * 2);
			}

			// The argument to Authenticate is true only when this point is reached after timer 5,
			// over 3.3 s; the timer is then reset to drive the fade-out.
			if (_aOperation.isDone && _timer > 3f)
			{
				// scene loaded
				_done = true;

				// ensure that user is connected to the Game Center service
				if (!_skipServiceConnection && GameCenter.Instance != null)
				{
					// silent if forced play
					GameCenter.Instance.Authenticate(_timer > 5f);
				}

				_timer = 0f;
			}
		}
	}
}
