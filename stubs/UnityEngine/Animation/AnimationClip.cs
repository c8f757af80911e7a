// Stand-in for UnityEngine's AnimationClip: a name and a length in seconds. The length can be set
// (the host's view: there are no clip files to read it from).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
