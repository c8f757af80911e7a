// Stand-in for UnityEngine.UI's RawImage: shows a texture (kept, not drawn).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
