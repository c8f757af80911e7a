/*
 * Drives two looping audio sources from the copter's state each frame. Start and SetAudio give
 * both sources the same clip at zero volume. Update then follows the pointer's force with the
 * shoot source while the string is ready, pans both sources by the rotator's Y angle, and fades
 * the engine up or down when hull speed crosses thresholds. Kill mutes everything and halts
 * Update. Awake needs a CopterController on this object and a rotator and loader in the scene.
 */
using UnityEngine;

public class CopterAudio : MonoBehaviour
{
    /// <summary>
    /// The upper limit for both sources' volume.
    /// </summary>
    private const float MaxVolume = 0.6f;
    public AudioSource ShootAudio;
    public AudioSource CopterEngine;
    private CopterController _copter;
    private CopterRotator _copterRotator;
    private float _audioTimer;
    private float _audioOnTimer;
    /// <summary>
    /// The speed recorded at spin-up, with 0 meaning stopped. Only transitions across this latch
    /// start a fade, so each one fires once.
    /// </summary>
    private float _tempMagnitude;
    private float _randomPitch;

    private AudioController.AudioItem _copterAudioItem;
    private int _clipRandomCounter;
    private bool _killed;
    private CopterLoader _copterLoader;

    internal void Awake()
    {
        _copterRotator = FindObjectOfType<CopterRotator>();
        _copter = GetComponent<CopterController>();
        _copterLoader = FindObjectOfType<CopterLoader>();
    }

    internal void Start()
    {
        _copterAudioItem = AudioController.Instance.GetAudioByTag(AudioTag.AudioTagEffect.Copter);

        CopterEngine.clip = AudioController.Instance.GetClip(_copterAudioItem);
        CopterEngine.Play();
        CopterEngine.volume = 0;
        ShootAudio.clip = CopterEngine.clip;
        ShootAudio.volume = 0;
        ShootAudio.Play();
    }

    internal void Update()
    {
        if (_killed) return;

        if (UIController.Instance == null || UIController.Instance.Paused)
        {
            CopterEngine.volume = Mathf.Lerp(CopterEngine.volume, 0f, Time.deltaTime * 3f);
            return;
        }

        bool isStringReady = _copter.IsStringReady;

        // The shoot source follows forces above 0.5. For example, a force of 2.5 targets pitch 1
        // and volume min(0.6, 0.45) = 0.45. The engine pitch copies it, with ±0.2 jitter.
        if (isStringReady && _copter.pointer.forceMultiplier > 0.5f)
        {
            ShootAudio.pitch = Mathf.Lerp(ShootAudio.pitch, _copter.pointer.forceMultiplier / 2.5f, Time.deltaTime * 2f);
            ShootAudio.volume = Mathf.Lerp(ShootAudio.volume, Mathf.Min(MaxVolume, _copter.pointer.forceMultiplier / 5.5f), Time.deltaTime * 2f);
            CopterEngine.pitch = ShootAudio.pitch + Random.Range(-0.2f, 0.2f);
        }
        else if (!isStringReady)
        {
            ShootAudio.pitch = Mathf.Lerp(ShootAudio.pitch, CopterEngine.pitch, Time.deltaTime * 3f);
            ShootAudio.volume = Mathf.Lerp(ShootAudio.volume, 0f, Time.deltaTime * 3f);
        }


        // Maps Y rotation linearly onto pan: 0° gives -1, 180° gives 0, and 360° gives 1.
        float panStereoX = -1f + 0.0055555557f * _copterRotator.CopterRotation.y;
        CopterEngine.panStereo = ShootAudio.panStereo = panStereoX;

        // Speed must drop below 1 to start the wind-down and rise above 3 to start the spin-up, so
        // speeds between 1 and 3 switch neither. The wind-down target pitch depends on size:
        // 0.25–0.5 for size 1, 0.7–1.5 for size 0, and 0.01–0.1 for any other size.
        if (_copter.copterHull.velocity.magnitude < 1 && _tempMagnitude != 0)
        {
            _tempMagnitude = 0;
            _audioTimer = 1.25f;
            _audioOnTimer = -1;

            _randomPitch = _copterLoader.Size == 1 ? Random.Range(0.25f, 0.5f) : _copterLoader.Size == 0 ? Random.Range(0.7f, 1.5f) : Random.Range(0.01f, 0.1f);
            RandomClip();
        }
        else if (_copter.copterHull.velocity.magnitude > 3 && _tempMagnitude == 0)
        {
            _tempMagnitude = _copter.copterHull.velocity.magnitude;
            _audioOnTimer = 1;
            _audioTimer = -1;

        }

        // The wind-down timer falls 4 per second. For about 0.06 s only the pitch glides; then the
        // volume lerp factor grows from 0 to 1 over 0.25 s. This branch only runs while the engine
        // is audible.
        if (_audioTimer > 0 && CopterEngine.volume > 0)
        {
            if (_audioTimer <= 1)
            {
                CopterEngine.volume = Mathf.Lerp(CopterEngine.volume, 0.0f, 1f - _audioTimer);
            }
            CopterEngine.pitch = Mathf.Lerp(CopterEngine.pitch, _randomPitch, Time.deltaTime);

            _audioTimer -= Time.deltaTime * 4;
        }
        else if (_audioOnTimer > 0)
        {
            // The spin-up timer falls 3 per second, so the volume reaches 0.6 in about 0.33 s
            // while the pitch glides toward 1.2.
            CopterEngine.volume = Mathf.Lerp(CopterEngine.volume, MaxVolume, 1f - _audioOnTimer);
            CopterEngine.pitch = Mathf.Lerp(CopterEngine.pitch, 1.2f, Time.deltaTime * 1.25f);
            _audioOnTimer -= Time.deltaTime * 3;
        }
        else
        {
            // Once the timer passes -1, about a second after spin-up ends or straight after a
            // wind-down, the engine slowly fades even while the copter is moving.
            _audioOnTimer -= Time.deltaTime;
            if (_audioOnTimer < -1)
            {
                CopterEngine.volume = Mathf.Lerp(CopterEngine.volume, 0f, Time.deltaTime * 0.25f);
            }
        }
    }

    private void RandomClip()
    {
        // The clip is swapped only when the counter passes 1. The counter starts at 0, so the
        // second call swaps. After that it resets to -2 or -1, so a swap happens every 3 or 4
        // calls.
        _clipRandomCounter++;
        if (_clipRandomCounter <= 1)
        {
            return;
        }
        _clipRandomCounter = Random.Range(-2, 0);
        CopterEngine.clip = AudioController.Instance.GetClip(_copterAudioItem);
        CopterEngine.Play();
    }

    public void Kill(bool enable)
    {
        // Kill(false) resumes Update but leaves the volume at 0 until a spin-up raises it.
        CopterEngine.volume = 0;
        _killed = enable;
        if (enable)
        {
            AudioController.Instance.Play(AudioTag.AudioTagEffect.CopterExplode);
        }
    }

    public void SetAudio(AudioTag.AudioTagEffect sound)
    {
        _copterAudioItem = AudioController.Instance.GetAudioByTag(sound);
        CopterEngine.clip = AudioController.Instance.GetClip(_copterAudioItem);
        CopterEngine.Play();
        CopterEngine.volume = 0;
        ShootAudio.clip = CopterEngine.clip;
        ShootAudio.volume = 0;
        ShootAudio.Play();
        RandomClip();
    }
}
