// Stand-in for UnityEngine's Font: an asset reference with its material.
namespace UnityEngine
{
    public class Font : Object
    {
        public Material material { get; set; }
    }
}
