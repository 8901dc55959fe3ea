// Stand-in for Unity's engine (textures, render textures, sprites, image conversion): written from the project's callers, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    /// <summary>Base of every texture: its size in pixels.</summary>
    public class Texture : Object
    {
        protected Texture() { }

        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    /// <summary>
    /// A texture that holds real pixels, kept as bytes (RGBA). Row 0 is the bottom row, as in Unity.
    /// Apply has nothing to upload: the pixels here are the texture.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        int texWidth;
        int texHeight;
        TextureFormat texFormat;
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>New pixels are transparent black.</summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Replace(width, height, textureFormat, new Color32[width * height]);
        }

        public override int width { get { return texWidth; } }
        public override int height { get { return texHeight; } }

        /// <summary>Takes new contents (LoadImage); formats without alpha keep it opaque.</summary>
        internal void Replace(int width, int height, TextureFormat format, Color32[] newPixels)
        {
            texWidth = width;
            texHeight = height;
            texFormat = format;
            pixels = newPixels;
            if (!HasAlpha) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 255;
        }

        internal Color32[] Pixels { get { return pixels; } }

        bool HasAlpha { get { return texFormat != TextureFormat.RGB24; } }

        Color32 Store(Color32 c)
        {
            if (!HasAlpha) c.a = 255;
            return c;
        }

        /// <summary>Coordinates outside the texture repeat, as with the default wrap mode.</summary>
        int Index(int x, int y)
        {
            x = ((x % texWidth) + texWidth) % texWidth;
            y = ((y % texHeight) + texHeight) % texHeight;
            return y * texWidth + x;
        }

        public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = Store(color); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                for (int col = 0; col < blockWidth; col++)
                    result[row * blockWidth + col] = pixels[(y + row) * texWidth + x + col];
            return result;
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, texWidth, texHeight, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int row = 0; row < blockHeight; row++)
                for (int col = 0; col < blockWidth; col++)
                    pixels[(y + row) * texWidth + x + col] = Store(colors[row * blockWidth + col]);
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(colors[i]);
        }

        void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > texWidth || y + blockHeight > texHeight)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + "," + blockWidth + "," + blockHeight + ") for a " + texWidth + "x" + texHeight + " texture");
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        /// <summary>
        /// Copies a block (origin bottom-left) of the active render texture or, with none active, of
        /// the screen, which this stand-in never draws on: it reads as opaque black. Pixels outside
        /// the source or this texture are skipped.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture from = RenderTexture.active;
            int fromWidth = from != null ? from.width : Screen.width;
            int fromHeight = from != null ? from.height : Screen.height;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            var black = new Color32(0, 0, 0, 255);
            for (int row = 0; row < h; row++)
            {
                int fy = sy + row, ty = destY + row;
                if (fy < 0 || fy >= fromHeight || ty < 0 || ty >= texHeight) continue;
                for (int col = 0; col < w; col++)
                {
                    int fx = sx + col, tx = destX + col;
                    if (fx < 0 || fx >= fromWidth || tx < 0 || tx >= texWidth) continue;
                    pixels[ty * texWidth + tx] = Store(from != null ? from.Pixels[fy * fromWidth + fx] : black);
                }
            }
        }
    }

    /// <summary>A render target: a pixel buffer the video player writes its frames into, read back by ReadPixels.</summary>
    public sealed class RenderTexture : Texture
    {
        static readonly List<RenderTexture> released = new List<RenderTexture>();
        readonly int rtWidth;
        readonly int rtHeight;
        readonly Color32[] pixels;

        RenderTexture(int width, int height)
        {
            rtWidth = width;
            rtHeight = height;
            pixels = new Color32[width * height];
        }

        /// <summary>The target ReadPixels reads; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        public override int width { get { return rtWidth; } }
        public override int height { get { return rtHeight; } }

        internal Color32[] Pixels { get { return pixels; } }

        internal void Fill(Color32 color)
        {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
        }

        /// <summary>Hands back a released texture of that size, or makes a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height)
        {
            RenderTexture reused = released.Find(rt => rt.rtWidth == width && rt.rtHeight == height && rt);
            if (reused != null)
            {
                released.Remove(reused);
                return reused;
            }
            return new RenderTexture(width, height) { name = "TempBuffer " + width + "x" + height };
        }

        /// <summary>Gives a temporary texture back, for a later GetTemporary of its size to reuse.</summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
            released.Add(temp);
        }
    }

    /// <summary>A part of a texture drawn as a 2D shape. Nothing here reads the shape, so OverrideGeometry keeps none.</summary>
    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }

        public void OverrideGeometry(Vector2[] vertices, ushort[] triangles)
        {
        }
    }

    /// <summary>PNG/JPG encoding through StbImageWriteSharp, PNG/JPG/BMP decoding through StbImageSharp.</summary>
    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(TopDownBytes(tex, 4), tex.width, tex.height, WriteComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public static byte[] EncodeToJPG(this Texture2D tex) { return EncodeToJPG(tex, 75); }

        public static byte[] EncodeToJPG(this Texture2D tex, int quality)
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(TopDownBytes(tex, 3), tex.width, tex.height, WriteComponents.RedGreenBlue, stream, quality);
                return stream.ToArray();
            }
        }

        public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }

        /// <summary>
        /// Replaces the texture with the decoded image (PNG as RGBA32, JPG and BMP as RGB24) and
        /// its size; data that is not a PNG, JPG or BMP image leaves it as it was and gives false.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (data == null || !(IsPng(data) || IsJpg(data) || IsBmp(data))) return false;
            ImageResult image;
            try { image = ImageResult.FromMemory(data, ReadComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (image == null) return false;
            int w = image.Width, h = image.Height;
            var pixels = new Color32[w * h];
            for (int row = 0; row < h; row++)
            {
                int from = (h - 1 - row) * w * 4;
                for (int x = 0; x < w; x++, from += 4)
                    pixels[row * w + x] = new Color32(image.Data[from], image.Data[from + 1], image.Data[from + 2], image.Data[from + 3]);
            }
            tex.Replace(w, h, IsPng(data) ? TextureFormat.RGBA32 : TextureFormat.RGB24, pixels);
            return true;
        }

        /// <summary>A texture made from downloaded bytes; undecodable data gives an 8x8 red texture, Unity's sign of a failed image.</summary>
        internal static Texture2D FromBytes(byte[] data)
        {
            var tex = new Texture2D(2, 2);
            if (tex.LoadImage(data)) return tex;
            tex = new Texture2D(8, 8);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++) tex.SetPixel(x, y, Color.red);
            return tex;
        }

        static bool IsPng(byte[] d) { return d.Length > 8 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G'; }
        static bool IsJpg(byte[] d) { return d.Length > 3 && d[0] == 0xFF && d[1] == 0xD8; }
        static bool IsBmp(byte[] d) { return d.Length > 14 && d[0] == 'B' && d[1] == 'M'; }

        /// <summary>The pixels as bytes, top row first, as image files store them.</summary>
        static byte[] TopDownBytes(Texture2D tex, int channels)
        {
            int w = tex.width, h = tex.height;
            Color32[] pixels = tex.Pixels;
            var bytes = new byte[w * h * channels];
            int to = 0;
            for (int row = h - 1; row >= 0; row--)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[row * w + x];
                    bytes[to++] = c.r;
                    bytes[to++] = c.g;
                    bytes[to++] = c.b;
                    if (channels == 4) bytes[to++] = c.a;
                }
            return bytes;
        }
    }
}
