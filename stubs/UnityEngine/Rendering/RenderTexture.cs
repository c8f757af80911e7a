// Stand-in for UnityEngine's RenderTexture: a render target with a size; nothing renders into it.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public enum RenderTextureReadWrite
    {
        Default = 0
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int antiAliasing { get; set; } = 1;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create() { return true; }
    }
}
