using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the tagged sound effects and the looping music through two AudioSources it adds to its own
/// GameObject. Runs early so Instance is set before other scripts' Awake and OnEnable use it.
/// </summary>
[DefaultExecutionOrder(-100)]
public class AudioController : MonoBehaviour
{
    /// <summary>
    /// One effect: its tag, the clip variants picked at random, and its own volume.
    /// </summary>
    [Serializable]
    public class AudioItem
    {
        public AudioTag.AudioTagEffect tag;
        public AudioClip[] clips;
        [Range(0f, 1f)]
        public float volume = 1f;
    }

    /// <summary>
    /// Every effect tag the game plays needs an entry here. GetAudioByTag returns null for a
    /// missing tag, and its callers do not check.
    /// </summary>
    public List<AudioItem> AudioItems;

    /// <summary>
    /// Music clips indexed by AudioTag.AudioTagMusic.
    /// </summary>
    public AudioClip[] MusicClips;

    public static AudioController Instance { get; private set; }

    private AudioSource _musicSource;
    private AudioSource _effectSource;
    private float _musicVolume = 1f;
    private float _sfxVolume = 1f;

    private void Awake()
    {
        Instance = this;

        _musicSource = gameObject.AddComponent<AudioSource>();
        _musicSource.loop = true;
        _effectSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays one clip of the tag. A negative volume uses the item's own volume; either is scaled by
    /// the effects volume, and nothing plays while that is 0.
    /// </summary>
    public void Play(AudioTag.AudioTagEffect tag, float volume = -1f)
    {
        if (_sfxVolume <= 0f)
            return;

        AudioItem item = GetAudioByTag(tag);
        if (item == null)
            return;

        AudioClip clip = GetClip(item);
        if (clip == null)
            return;

        _effectSource.PlayOneShot(clip, (volume < 0f ? item.volume : volume) * _sfxVolume);
    }

    public void PlayDelayed(AudioTag.AudioTagEffect tag, float delay, float volume)
    {
        StartCoroutine(PlayAfter(tag, delay, volume));
    }

    private IEnumerator PlayAfter(AudioTag.AudioTagEffect tag, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        Play(tag, volume);
    }

    /// <summary>
    /// Switches the looping music; the track already playing is left running.
    /// </summary>
    public void PlayMusic(AudioTag.AudioTagMusic track)
    {
        int index = (int)track;
        if (MusicClips == null || index >= MusicClips.Length)
            return;

        if (_musicSource.clip == MusicClips[index] && _musicSource.isPlaying)
            return;

        _musicSource.clip = MusicClips[index];
        _musicSource.volume = _musicVolume;
        _musicSource.Play();
    }

    public AudioItem GetAudioByTag(AudioTag.AudioTagEffect tag)
    {
        for (int i = 0; i < AudioItems.Count; i++)
        {
            if (AudioItems[i].tag == tag)
                return AudioItems[i];
        }
        return null;
    }

    /// <summary>
    /// One of the item's clips, picked at random; null when it has none.
    /// </summary>
    public AudioClip GetClip(AudioItem item)
    {
        if (item.clips == null || item.clips.Length == 0)
            return null;

        return item.clips[UnityEngine.Random.Range(0, item.clips.Length)];
    }

    public void SetMusicVolume(float volume)
    {
        _musicVolume = volume;
        _musicSource.volume = volume;
    }

    public void SetSFXVolume(float volume)
    {
        _sfxVolume = volume;
    }
}
