// Stand-in for UnityEngine's ImageConversion: EncodeToPNG writes a real PNG (8-bit RGBA, zlib
// data, CRC32) of the texture's pixels; LoadImage takes the size from a PNG's IHDR (the pixels
// are not decoded).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// LoadImage here checks only the PNG signature and the IHDR tag, then sizes the texture from
    /// the header's width and height, while Unity also decodes JPG data and the pixels themselves.
    /// </summary>
    public static class ImageConversion
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            byte[] raw = new byte[h * (1 + w * 4)];
            int i = 0;
            // PNG rows run top to bottom; texture rows bottom to top.
            for (int y = h - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < w; x++)
                {
                    Color c = tex.GetPixel(x, y);
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    raw[i++] = tex.format == TextureFormat.RGB24 ? (byte)255 : ToByte(c.a);
                }
            }
            MemoryStream data = new MemoryStream();
            using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            byte[] header = new byte[13];
            WriteInt(header, 0, w);
            WriteInt(header, 4, h);
            header[8] = 8; // bit depth
            header[9] = 6; // colour type RGBA
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", data.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < Signature.Length; i++)
                if (data[i] != Signature[i]) return false;
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            // Resize allocates a fresh pixel array, so after a load every pixel is the default
            // Color, transparent black, where Unity would hold the decoded image.
            tex.Resize(ReadInt(data, 16), ReadInt(data, 20));
            return true;
        }

        static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static int ReadInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        static void WriteChunk(Stream s, string type, byte[] body)
        {
            byte[] chunk = new byte[8 + body.Length + 4];
            WriteInt(chunk, 0, body.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            System.Array.Copy(body, 0, chunk, 8, body.Length);
            WriteInt(chunk, 8 + body.Length, (int)Crc32(chunk, 4, 4 + body.Length));
            s.Write(chunk, 0, chunk.Length);
        }

        static uint[] _crcTable;

        static uint Crc32(byte[] b, int start, int count)
        {
            if (_crcTable == null)
            {
                _crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    _crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) crc = _crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
