// Stand-in for UnityEngine's Mesh: an asset reference only; nothing reads its geometry.
namespace UnityEngine
{
    public class Mesh : Object
    {
    }
}
