// Stand-in for Unity's textures and small assets (engine stand-in): Texture, Texture2D (a real RGBA pixel
// buffer with Get/SetPixel(s), ReadPixels from the active RenderTexture, LoadImage and PNG/JPG encoding),
// RenderTexture (a pixel buffer that Graphics.Blit fills), Sprite (Create, rect, pivot, bounds), TextAsset, Font.
using System;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        BGRA32 = 14
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public enum RenderTextureReadWrite
    {
        Default,
        Linear,
        sRGB
    }

    public class Texture : Object
    {
        internal Color32[] m_Pixels = new Color32[0];
        int m_Width;
        int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        internal void Allocate(int w, int h)
        {
            m_Width = Math.Max(0, w);
            m_Height = Math.Max(0, h);
            m_Pixels = new Color32[m_Width * m_Height];
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipChain argument is ignored: Unity allocates mip levels when it is true, while this
        /// texture keeps a single level of pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            name = "";
            Allocate(width, height);
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0)
                return new Color(0f, 0f, 0f, 0f);
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                m_Pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            var r = new Color[m_Pixels.Length];
            for (int i = 0; i < r.Length; i++)
                r[i] = m_Pixels[i];
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < m_Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: array size is too small.");
            for (int i = 0; i < m_Pixels.Length; i++)
                m_Pixels[i] = colors[i];
        }

        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();

        /// <summary>
        /// Unity's Apply uploads changed pixels to the GPU; here the body is empty, since every
        /// read goes straight to the pixel buffer and changes show at once.
        /// </summary>
        public void Apply()
        {
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            // With no active RenderTexture, Unity reads from the screen; this stub has none, so
            // pixels read then, like those outside the source, are opaque black.
            var src = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int dx = destX + x, dy = destY + y;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height)
                        continue;
                    Color32 c = new Color32(0, 0, 0, 255);
                    int px = sx + x, py = sy + y;
                    if (src != null && px >= 0 && py >= 0 && px < src.width && py < src.height)
                        c = src.m_Pixels[py * src.width + px];
                    m_Pixels[dy * width + dx] = c;
                }
        }

        public bool LoadImage(byte[] data) => LoadImage(data, false);

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (ImageCodec.DecodePng(data, out int w, out int h, out var px))
            {
                Allocate(w, h);
                m_Pixels = px;
                format = TextureFormat.RGBA32;
                return true;
            }
            if (ImageCodec.JpegSize(data, out w, out h))
            {
                // The JPEG's size is read from its header; its pixels are not decoded.
                Allocate(w, h);
                format = TextureFormat.RGB24;
                return true;
            }
            return false;
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
            return ImageCodec.EncodePng(m_Pixels, width, height, alpha);
        }

        public byte[] EncodeToJPG() => EncodeToJPG(75);

        public byte[] EncodeToJPG(int quality) => ImageCodec.EncodeJpeg(m_Pixels, width, height, quality);
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth;
        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.depth = depth;
            this.format = format;
            name = "";
            Allocate(width, height);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            // Unity hands out textures from a pool and may return one released earlier; this
            // always builds a new one, and ReleaseTemporary only clears active when it pointed at
            // it.
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (active == temp)
                active = null;
        }

        /// <summary>
        /// Unity's Create and Release allocate and free the GPU copy; here they do no work, as the
        /// pixel buffer is made in the constructor.
        /// </summary>
        public bool Create() => true;

        public void Release()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public Sprite()
        {
            name = "";
        }

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                var center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
                throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite: the rect is outside the texture.");
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = texture.name
            };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset()
            : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
            name = "";
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? new byte[0];
            name = "";
        }

        public string text => Encoding.UTF8.GetString(m_Bytes);

        public byte[] bytes => (byte[])m_Bytes.Clone();
    }

    public class Font : Object
    {
        public Font()
        {
            name = "";
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
