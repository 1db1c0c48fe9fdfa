// Stand-in for Unity's Texture2D, Sprite, Material, Resources, ScriptableObject and WWW: real RGBA32 pixels, decode/encode via StbImageSharp/StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, RGB24 = 3, RGBA32 = 4, R8 = 63
    }

    public enum FilterMode { Point = 0, Bilinear = 1 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2 }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;
        public virtual int width { get => m_width; set => m_width = value; }
        public virtual int height { get => m_height; set => m_height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public virtual bool isReadable => true;
    }

    public sealed class Texture2D : Texture
    {
        byte[] m_data;
        bool m_readable = true;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            Reinitialize(width, height);
        }

        public TextureFormat format { get; private set; }
        public override bool isReadable => m_readable;
        public override int width { get => m_width; set => Reinitialize(value, m_height); }
        public override int height { get => m_height; set => Reinitialize(m_width, value); }

        static Texture2D Solid(Color32 c)
        {
            var t = new Texture2D(4, 4);
            t.SetPixels32(Enumerable.Repeat(c, 16).ToArray());
            return t;
        }

        public static Texture2D blackTexture => Solid(new Color32(0, 0, 0, 255));
        internal override void AfterClone() => m_data = (byte[])m_data.Clone();

        public bool Reinitialize(int width, int height)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            m_data = new byte[m_width * m_height * 4];
            return true;
        }

        public bool Resize(int width, int height) => Reinitialize(width, height);
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Apply uploads pixel changes to the GPU;
        /// here the pixel array is read and written directly, so changes take effect at once.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            // This stub only clears the readable flag, unlike Unity, which also frees the CPU copy
            // so that later pixel reads fail; here GetPixel and GetPixels32 keep working.
            if (makeNoLongerReadable) m_readable = false;
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % m_width) + m_width) % m_width;
                y = ((y % m_height) + m_height) % m_height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, m_width - 1);
                y = Mathf.Clamp(y, 0, m_height - 1);
            }
            return (y * m_width + x) * 4;
        }

        public Color32 GetPixel32(int x, int y)
        {
            if (m_width == 0 || m_height == 0) return new Color32();
            int i = Index(x, y);
            return new Color32(m_data[i], m_data[i + 1], m_data[i + 2], m_data[i + 3]);
        }

        public Color GetPixel(int x, int y) => GetPixel32(x, y);

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
            Color32 c = color;
            int i = (y * m_width + x) * 4;
            m_data[i] = c.r;
            m_data[i + 1] = c.g;
            m_data[i + 2] = c.b;
            m_data[i + 3] = c.a;
        }

        public Color32[] GetPixels32()
        {
            var r = new Color32[m_width * m_height];
            for (int i = 0; i < r.Length; i++) r[i] = new Color32(m_data[i * 4], m_data[i * 4 + 1], m_data[i * 4 + 2], m_data[i * 4 + 3]);
            return r;
        }

        public Color[] GetPixels() => Array.ConvertAll(GetPixels32(), c => (Color)c);
        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < colors.Length && i < m_width * m_height; i++) SetPixel(i % m_width, i / m_width, colors[i]);
        }

        public void SetPixels(Color[] colors) => SetPixels32(Array.ConvertAll(colors, c => (Color32)c));

        /// <summary>
        /// If the data holds fewer than width × height pixels, this stub loads only as much as
        /// there is, unlike Unity, which throws when not enough data is provided; every format is
        /// stored here as 4-byte RGBA.
        /// </summary>
        public void LoadRawTextureData(byte[] data)
        {
            int bpp = format == TextureFormat.RGB24 ? 3 : format == TextureFormat.Alpha8 || format == TextureFormat.R8 ? 1 : 4;
            for (int p = 0; p < m_width * m_height && (p + 1) * bpp <= data.Length; p++)
            {
                int s = p * bpp, d = p * 4;
                m_data[d] = bpp == 1 && format == TextureFormat.Alpha8 ? (byte)255 : data[s];
                m_data[d + 1] = bpp == 1 ? m_data[d] : data[s + 1];
                m_data[d + 2] = bpp == 1 ? m_data[d] : data[s + 2];
                m_data[d + 3] = bpp == 4 ? data[s + 3] : format == TextureFormat.Alpha8 ? data[s] : (byte)255;
            }
        }

        /// <summary>
        /// This stub ignores mipLevel, unlike Unity, which writes the data into that mip level.
        /// </summary>
        public void SetPixelData<T>(T[] data, int mipLevel, int sourceDataStartIndex = 0) where T : struct => LoadRawTextureData(MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data, sourceDataStartIndex, data.Length - sourceDataStartIndex)).ToArray());

        /// <summary>
        /// This stub fills the destination area with black, unlike Unity, which copies pixels from
        /// the active render target; it ignores the source position and recalculateMipMaps.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, Color.black);
        }

        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            try
            {
                ImageResult img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                m_width = img.Width;
                m_height = img.Height;
                m_data = Flip(img.Data, img.Width, img.Height, 4);
                format = img.SourceComp == StbImageSharp.ColorComponents.RedGreenBlue ? TextureFormat.RGB24 : TextureFormat.RGBA32;
                m_readable = !markNonReadable;
                return true;
            }
            catch (Exception)
            {
                Reinitialize(8, 8);
                for (int i = 0; i < 64; i++) SetPixel(i % 8, i / 8, Color.red);
                return false;
            }
        }

        static byte[] Flip(byte[] src, int w, int h, int bpp)
        {
            var dst = new byte[src.Length];
            int row = w * bpp;
            for (int y = 0; y < h; y++) Buffer.BlockCopy(src, y * row, dst, (h - 1 - y) * row, row);
            return dst;
        }

        byte[] Encode(Action<ImageWriter, byte[], MemoryStream> write, bool rgb)
        {
            byte[] top = Flip(m_data, m_width, m_height, 4);
            if (rgb)
            {
                var t = new byte[m_width * m_height * 3];
                for (int p = 0; p < m_width * m_height; p++)
                {
                    t[p * 3] = top[p * 4];
                    t[p * 3 + 1] = top[p * 4 + 1];
                    t[p * 3 + 2] = top[p * 4 + 2];
                }
                top = t;
            }
            using (var ms = new MemoryStream())
            {
                write(new ImageWriter(), top, ms);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToPNG() => Encode((w, d, s) => w.WritePng(d, m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s), false);
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality) => Encode((w, d, s) => w.WriteJpg(d, m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlue, s, quality), true);
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }
        /// <summary>
        /// This stub ignores extrude and meshType; Unity uses them to build the sprite mesh.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
    }

    public enum SpriteMeshType { Tight = 1 }

    public class Material : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Lifecycle.Call(so, "Awake");
            Lifecycle.Call(so, "OnEnable");
            return so;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        public static void Register(string path, Object asset) => s_assets[path] = asset;
        public static string Folder => Path.Combine(Application.dataPath, "Resources");

        static string FindFile(string path, params string[] exts)
        {
            foreach (string e in exts)
            {
                string f = Path.Combine(Folder, path + e);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// This stub reads image and audio files from disk under Folder and caches each result by
        /// path, ignoring case. Any non-abstract ScriptableObject type gets a fresh instance named
        /// after the path, whereas Unity returns null when no asset exists there.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (s_assets.TryGetValue(path, out Object a) && type.IsInstanceOfType(a) && a) return a;
            Object loaded = null;
            string f;
            if ((type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite)) && (f = FindFile(path, ".png", ".jpg", ".jpeg", ".tga", ".bmp")) != null)
            {
                var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(f) };
                tex.LoadImage(File.ReadAllBytes(f));
                loaded = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (type == typeof(AudioClip) && (f = FindFile(path, ".wav", ".ogg", ".mp3")) != null)
            {
                loaded = AudioClip.FromBytes(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f), AudioType.UNKNOWN);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                loaded = ScriptableObject.CreateInstance(type);
                loaded.name = Path.GetFileName(path);
            }
            if (loaded != null) s_assets[path] = loaded;
            return loaded;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly Task<byte[]> m_task;

        public WWW(string url)
        {
            this.url = url;
            m_task = Task.Run(async () =>
            {
                var uri = new Uri(url, UriKind.RelativeOrAbsolute);
                if (!uri.IsAbsoluteUri || uri.IsFile) return File.ReadAllBytes(uri.IsAbsoluteUri ? uri.LocalPath : url);
                return await s_http.GetByteArrayAsync(uri);
            });
        }

        public string url { get; }
        public bool isDone => m_task.IsCompleted;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => m_task.IsCompletedSuccessfully ? m_task.Result : new byte[0];

        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        public void Dispose() { }
    }
}
