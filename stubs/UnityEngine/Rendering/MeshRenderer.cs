// Stand-in for UnityEngine's MeshRenderer: a Renderer that draws nothing.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
