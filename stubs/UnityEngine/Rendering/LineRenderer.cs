// Stand-in for UnityEngine's LineRenderer: keeps its points and width; draws nothing.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[2];

        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
    }
}
