// Stand-in for UnityEngine's AudioClip: a name and a length in seconds. The length can be set
// (the host's view: there are no sound files to read it from).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }
}
