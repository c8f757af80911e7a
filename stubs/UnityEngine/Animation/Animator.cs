// Stand-in for UnityEngine's Animator: animates nothing; it records the state it was last told to
// play, so a test or the player's `show` can read it (CurrentState). As in Unity, a state that the
// controller lacks is not entered and logs a warning; before any Play the state is the controller's
// default (its first clip).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string _state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // The host's view: the state last entered.
        public string CurrentState
        {
            get
            {
                if (_state != null || runtimeAnimatorController == null) return _state;
                AnimationClip[] clips = runtimeAnimatorController.animationClips;
                return clips.Length > 0 && clips[0] != null ? clips[0].name : null;
            }
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0)
            {
                bool found = false;
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                    if (clip != null && clip.name == stateName) found = true;
                if (!found)
                {
                    Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName + " (" + name + ")");
                    return;
                }
            }
            _state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(CurrentState); }
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;

        internal AnimatorStateInfo(string name) { _name = name; }

        public bool IsName(string name) { return _name == name; }
    }
}
