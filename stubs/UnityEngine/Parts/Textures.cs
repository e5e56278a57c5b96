// Stand-in for Unity's engine (UnityEngine.Texture, Texture2D, RenderTexture, Sprite): sizes kept as data, no pixels.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        // A blank texture (placeholder) is 64x64.
        public Texture()
        {
            width = 64;
            height = 64;
        }

        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        // A valid 1x1 grey baseline JPEG: the stand-in has no pixels to encode.
        private static readonly byte[] blankJpeg = BuildBlankJpeg();

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            return (byte[])blankJpeg.Clone();
        }

        private static byte[] BuildBlankJpeg()
        {
            var bytes = new System.Collections.Generic.List<byte>();
            bytes.AddRange(new byte[] { 0xFF, 0xD8 });                       // SOI
            bytes.AddRange(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 });     // DQT, table 0
            for (int i = 0; i < 64; i++)
            {
                bytes.Add(1);
            }
            bytes.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x01, 0x00, 0x01, 0x01, 0x01, 0x11, 0x00 }); // SOF0 1x1, 1 component
            foreach (byte tableClass in new byte[] { 0x00, 0x10 })          // DHT: DC 0 and AC 0, one 1-bit code for symbol 0
            {
                bytes.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, tableClass, 0x01 });
                bytes.AddRange(new byte[15]);
                bytes.Add(0x00);
            }
            bytes.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 }); // SOS
            bytes.Add(0x3F);                                                  // DC diff 0, EOB, padding
            bytes.AddRange(new byte[] { 0xFF, 0xD9 });                       // EOI
            return bytes.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        // A blank sprite (placeholder) covers a blank 64x64 texture.
        public Sprite()
        {
            textureRect = new Rect(0, 0, 64, 64);
        }

        public Rect textureRect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var sprite = new Sprite();
            sprite.textureRect = rect;
            return sprite;
        }
    }
}
