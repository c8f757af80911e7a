// Stand-in for UnityEngine.Audio's AudioMixer and AudioMixerSnapshot: asset references; a
// snapshot transition changes nothing that can be heard.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
