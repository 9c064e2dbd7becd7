// Part of the stand-in for the Unity engine: textures, sprites, materials, meshes, fonts, renderers, canvases, animators and audio. Nothing is drawn or heard; the data is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum SpriteMeshType { Tight }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Pixels are kept as RGBA32 bytes; LoadImage reads the size from a PNG or JPEG header.</summary>
    public class Texture2D : Texture
    {
        byte[] pixels;
        public int AppliedCount { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// format and mipChain go unused: the pixels are always four bytes each and there are no
        /// mip levels, whereas Unity allocates the texture in the given format with a mip chain
        /// when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            base.width = Math.Max(0, width); base.height = Math.Max(0, height);
            pixels = new byte[base.width * base.height * 4];
        }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || !ReadImageSize(data, out int w, out int h)) { Resize(8, 8); return false; }
            // Only the size is read from the header; the pixels stay zero and markNonReadable is
            // ignored, whereas Unity decodes the image into the texture.
            Resize(w, h);
            return true;
        }

        internal static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19]; h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int marker = d[i + 1];
                    if (marker == 0xD8 || marker == 0x01 || marker >= 0xD0 && marker <= 0xD7) { i += 2; continue; }
                    int len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        public bool Resize(int w, int h) { base.width = w; base.height = h; pixels = new byte[w * h * 4]; return true; }
        /// <summary>
        /// Nothing is uploaded; the calls are only counted in AppliedCount, which Unity's Texture2D
        /// does not have.
        /// </summary>
        public void Apply() => AppliedCount++;
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) => Apply();
        public byte[] GetRawTextureData() => (byte[])pixels.Clone();
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Color32 p = c; int i = (y * width + x) * 4;
            pixels[i] = p.r; pixels[i + 1] = p.g; pixels[i + 2] = p.b; pixels[i + 3] = p.a;
        }
        public Color GetPixel(int x, int y)
        {
            // Coordinates are always clamped, whereas Unity clamps them only when the texture's
            // wrapMode is Clamp and wraps them under its default Repeat mode.
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            if (width == 0 || height == 0) return Color.clear;
            int i = (y * width + x) * 4;
            return new Color32(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]);
        }
        public Color[] GetPixels() { var a = new Color[width * height]; for (int i = 0; i < a.Length; i++) a[i] = GetPixel(i % width, i / width); return a; }
        /// <summary>
        /// An array of the wrong length is used as far as it goes, whereas Unity rejects an array
        /// whose length is not width times height.
        /// </summary>
        public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < width * height; i++) SetPixel(i % width, i / width, colors[i]); }
        /// <summary>Fills a block; throws UnityException when the block leaves the texture, as the engine does.</summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height) throw new UnityException("Texture rectangle is out of bounds");
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new UnityException("SetPixels called with invalid number of pixels in the array");
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
    }

    /// <summary>A region of a texture. Missing art is a blank placeholder made with Sprite.Create(new Texture2D(w, h), ...).</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        /// <summary>pivot is given relative to the rect (0..1), as in the engine; the pivot property is in pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border, name = texture.name };
        }
        /// <summary>A blank placeholder sprite of the given size in pixels.</summary>
        public static Sprite Placeholder(string name, int width = 64, int height = 64)
        {
            var s = Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, whereas Unity's Shader.Find returns null for a name it does
        /// not know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; props["_Color"] = Color.white; }
        public void SetInt(string n, int i) => props[n] = (float)i;
    }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// The arrays are stored and handed back as they are, without the checks Unity makes when
        /// they are set, and Unity's getters return a fresh copy on each call.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; colors = new Color[0]; colors32 = new Color32[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; triangles = new int[0]; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }
        public int sortingLayerID { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite spr;
        public Sprite sprite { get => spr; set => spr = value; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float planeDistance { get; set; } = 100f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    /// <summary>
    /// Keeps the parameters and triggers; no animation is evaluated. The clip events the scene registers fire as the
    /// engine fires a clip's events: when an integer parameter changes to the clip's value, each event's function is
    /// called after its time (game time) on every script of this object that has it.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<(string parameter, int value, float time, string function)> clipEvents = new List<(string, int, float, string)>();

        /// <summary>An event of the clip played when parameter becomes value: function is called time seconds into it.</summary>
        public void AddClipEvent(string parameter, int value, float time, string function) => clipEvents.Add((parameter, value, time, function));

        public void SetTrigger(string name) => parameters[name] = true;
        /// <summary>True while the trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value)
        {
            if (parameters.TryGetValue(name, out var old) && old is int o && o == value) return;
            parameters[name] = value;
            foreach (var e in clipEvents)
                if (e.parameter == name && e.value == value)
                    foreach (var mb in GetComponents<MonoBehaviour>())
                        if (Lifecycle.Find(mb.GetType(), e.function, false) != null) mb.Invoke(e.function, e.time);
        }
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Keeps its state; nothing is heard. isPlaying lasts the clip's length of game time when the clip has one.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing; double endsAt = double.MaxValue;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool IsPaused { get; private set; }
        public int OneShotCount { get; private set; }
        public AudioClip LastOneShot { get; private set; }
        public bool isPlaying => playing && !IsPaused && (loop || Time.timeDouble < endsAt);
        public void Play() { playing = true; IsPaused = false; endsAt = clip != null && clip.length > 0 ? Time.timeDouble + clip.length : double.MaxValue; }
        public void Stop() { playing = false; IsPaused = false; }
        /// <summary>
        /// isPlaying stays false for a one-shot, whereas Unity reports true while one is playing.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { OneShotCount++; LastOneShot = c; }
    }
}
