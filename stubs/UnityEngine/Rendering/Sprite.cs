// Stand-in for UnityEngine's Sprite: an asset reference only; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
