// Stand-in for UnityEngine's Renderer: its switch and material; the renderer is not rebuilt, so
// nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        public Material material
        {
            get
            {
                if (sharedMaterial == null) sharedMaterial = new Material();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }
}
