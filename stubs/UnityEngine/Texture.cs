// Stand-in for the Unity engine: Texture2D with real pixels and PNG, Sprite, Material, Renderer, Font.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32, ARGB32 }
    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    // Pixels are kept as RGBA bytes, row 0 at the bottom as in Unity.
    public sealed class Texture2D : Texture
    {
        int _w, _h;
        byte[] _px;
        bool _mipChain;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _w = width;
            _h = height;
            format = textureFormat;
            _mipChain = mipChain;
            _px = new byte[width * height * 4];
        }

        public int width { get { return _w; } }
        public int height { get { return _h; } }
        public int mipmapCount { get { return _mipChain ? (int)Math.Floor(Math.Log(Math.Max(_w, _h), 2)) + 1 : 1; } }

        internal override Object CloneAsset()
        {
            var t = (Texture2D)MemberwiseClone();
            t._px = (byte[])_px.Clone();
            return t;
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, _w - 1); y = Mathf.Clamp(y, 0, _h - 1); }
            else { x = ((x % _w) + _w) % _w; y = ((y % _h) + _h) % _h; }
            return (y * _w + x) * 4;
        }

        static byte B(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        public Color GetPixel(int x, int y)
        {
            int i = Index(x, y);
            return new Color(_px[i] / 255f, _px[i + 1] / 255f, _px[i + 2] / 255f, _px[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color c)
        {
            int i = Index(x, y);
            _px[i] = B(c.r); _px[i + 1] = B(c.g); _px[i + 2] = B(c.b); _px[i + 3] = B(c.a);
        }

        public Color[] GetPixels() { return GetPixels(0, 0, _w, _h); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            for (int j = 0; j < _h; j++)
                for (int i = 0; i < _w; i++) SetPixel(i, j, colors[j * _w + i]);
        }

        /// <summary>
        /// Does nothing, as reads and writes share one byte array; Unity uploads changes to the GPU
        /// here.
        /// </summary>
        public void Apply() { }

        public void Resize(int width, int height)
        {
            _w = width;
            _h = height;
            _px = new byte[width * height * 4];
        }

        // Raw data of mip level 0 in the texture's own byte order.
        public byte[] GetRawTextureData()
        {
            var r = (byte[])_px.Clone();
            if (format == TextureFormat.ARGB32)
                for (int i = 0; i < r.Length; i += 4) { r[i] = _px[i + 3]; r[i + 1] = _px[i]; r[i + 2] = _px[i + 1]; r[i + 3] = _px[i + 2]; }
            return r;
        }

        public void LoadRawTextureData(byte[] data)
        {
            Array.Copy(data, _px, Math.Min(data.Length, _px.Length));
            if (format == TextureFormat.ARGB32)
                for (int i = 0; i < _px.Length; i += 4) { byte a = _px[i]; _px[i] = _px[i + 1]; _px[i + 1] = _px[i + 2]; _px[i + 2] = _px[i + 3]; _px[i + 3] = a; }
        }

        // PNG rows run top-down, texture rows bottom-up.
        static byte[] Flip(byte[] src, int w, int h)
        {
            var r = new byte[src.Length];
            for (int y = 0; y < h; y++) Array.Copy(src, y * w * 4, r, (h - 1 - y) * w * 4, w * 4);
            return r;
        }

        public byte[] EncodeToPNG()
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WritePng(Flip(_px, _w, _h), _w, _h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            _w = img.Width;
            _h = img.Height;
            _px = Flip(img.Data, _w, _h);
            format = TextureFormat.ARGB32;
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // pivot and pixelsPerUnit are dropped; Unity's sprite keeps both.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader; Unity returns null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        /// <summary>
        /// The shader is ignored; in Unity it becomes the material's shader.
        /// </summary>
        public Material(Shader shader) { }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public sealed class Font : Object
    {
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font { name = fontname }; }
    }
}
