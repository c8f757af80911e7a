// Stand-in for UnityEngine's RuntimeAnimatorController: an asset with its clips, one state per
// clip name (the first is the default state). The clips can be set (the host's view: there are no
// controller files to read them from).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
