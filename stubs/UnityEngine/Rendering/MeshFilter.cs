// Stand-in for UnityEngine's MeshFilter: marks an object as carrying a mesh; nothing reads it.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
    }
}
