// Stand-in for UnityEngine's TextMesh: 3-D text that keeps its string and font; draws nothing.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }
}
