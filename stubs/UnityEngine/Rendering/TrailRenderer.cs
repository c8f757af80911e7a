// Stand-in for UnityEngine's TrailRenderer: a Renderer that draws nothing.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
    }
}
