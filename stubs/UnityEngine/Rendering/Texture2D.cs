// Stand-in for UnityEngine's Texture2D: keeps its size and pixels. ReadPixels draws nothing (the
// renderer is not rebuilt); ImageConversion writes and reads real PNG files.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Color[] _pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        internal void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { _pixels[y * width + x] = color; }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }
}
