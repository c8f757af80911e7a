// Stand-in for UnityEngine's AudioSource: keeps its settings and plays nothing. isPlaying is true
// from Play until Stop; a clip that does not loop ends after its length (game time). A source
// without a clip plays until Stop.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool _playing;
        float _startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float panStereo { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!_playing) return false;
                return loop || clip == null || Time.time < _startTime + clip.length;
            }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Stop() { _playing = false; }
    }
}
