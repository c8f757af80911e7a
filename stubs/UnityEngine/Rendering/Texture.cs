// Stand-in for UnityEngine's Texture: the base of the texture types, with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
