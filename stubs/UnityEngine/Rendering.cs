// Part of the stand-in for the Unity engine: textures, sprites, materials, meshes, fonts, renderers, canvases, animators and audio. Nothing is drawn or heard; the data is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>Pixels are kept as RGBA32 bytes; LoadImage reads the size from a PNG or JPEG header and keeps the file bytes.</summary>
    public class Texture2D : Texture
    {
        byte[] pixels;
        public TextureFormat format { get; private set; }
        /// <summary>The encoded file given to LoadImage, if any.</summary>
        public byte[] EncodedData { get; private set; }
        public int AppliedCount { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            base.width = Math.Max(0, width); base.height = Math.Max(0, height); this.format = format;
            pixels = new byte[base.width * base.height * 4];
        }

        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || !ReadImageSize(data, out int w, out int h)) { Resize(8, 8); EncodedData = null; return false; }
            Resize(w, h); EncodedData = (byte[])data.Clone();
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
        public void Apply() => AppliedCount++;
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) => Apply();
        public byte[] GetRawTextureData() => (byte[])pixels.Clone();
        public void LoadRawTextureData(byte[] data) { if (data != null && data.Length == pixels.Length) pixels = (byte[])data.Clone(); }
        public byte[] EncodeToPNG() => EncodedData;
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Color32 p = c; int i = (y * width + x) * 4;
            pixels[i] = p.r; pixels[i + 1] = p.g; pixels[i + 2] = p.b; pixels[i + 3] = p.a;
        }
        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            if (width == 0 || height == 0) return Color.clear;
            int i = (y * width + x) * 4;
            return new Color32(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]);
        }
        public Color[] GetPixels() { var a = new Color[width * height]; for (int i = 0; i < a.Length; i++) a[i] = GetPixel(i % width, i / width); return a; }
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
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public Vector2[] vertices { get { var b = bounds; return new[] { new Vector2(b.min.x, b.min.y), new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y), new Vector2(b.max.x, b.min.y) }; } }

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
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public int renderQueue { get; set; } = -1;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; props["_Color"] = Color.white; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        public bool HasProperty(string n) => props.ContainsKey(n);
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : default;
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public void SetInt(string n, int i) => props[n] = (float)i;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; colors = new Color[0]; colors32 = new Color32[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; triangles = new int[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b;
        }
        public void RecalculateNormals() { var n = new Vector3[vertices.Length]; for (int i = 0; i < n.Length; i++) n[i] = Vector3.back; normals = n; }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
        public int fontSize { get; set; } = 14;
        public bool dynamic => true;
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public class Renderer : Component
    {
        bool on = true;
        Material[] mats = new Material[0];
        public bool enabled { get => on; set => on = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }
        public int sortingLayerID { get; set; }
        public Material material { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
        public Material[] sharedMaterials { get => mats; set => materials = value; }
        /// <summary>True while enabled on an active object whose bounds meet the main camera's view.</summary>
        public bool isVisible { get { var c = Camera.main; return on && gameObject.activeInHierarchy && (c == null || c.ViewBounds.Intersects(bounds)); } }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class SpriteRenderer : Renderer
    {
        Sprite spr;
        Vector2 drawSize = Vector2.one;
        public Sprite sprite { get => spr; set { spr = value; if (value != null) drawSize = new Vector2(value.rect.width / value.pixelsPerUnit, value.rect.height / value.pixelsPerUnit); } }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get => drawSize; set => drawSize = value; }
        /// <summary>The sprite's bounds placed by the transform (scale and position; rotation is ignored).</summary>
        public override Bounds bounds
        {
            get
            {
                if (spr == null) return new Bounds(transform.position, Vector3.zero);
                var b = spr.bounds; var s = transform.lossyScale;
                if (drawMode != SpriteDrawMode.Simple) b = new Bounds(b.center, new Vector3(drawSize.x, drawSize.y, 0));
                var c = b.center; if (flipX) c.x = -c.x; if (flipY) c.y = -c.y;
                return new Bounds(transform.TransformPoint(c), new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), 0));
            }
        }
    }


    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float planeDistance { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { Canvas r = this; foreach (var c in GetComponentsInParent<Canvas>(true)) r = c; return r; } }
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string stateName; internal float time;
        public bool IsName(string name) => stateName == name || stateName != null && stateName.EndsWith("." + name);
        public int shortNameHash => Animator.StringToHash(stateName ?? "");
        public int fullPathHash => shortNameHash;
        public float normalizedTime => time;
        public float length => 1f;
    }

    /// <summary>Keeps the parameters, triggers and the last state played; no animation is evaluated.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public string CurrentState { get; private set; }
        public float CurrentStateTime { get; private set; }
        public int PlayCount { get; private set; }

        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }

        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        /// <summary>True while the trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public bool HasParameter(string name) => parameters.ContainsKey(name);
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { CurrentState = stateName; CurrentStateTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime; PlayCount++; }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(stateNameHash.ToString(), layer, normalizedTime);
        public void CrossFade(string stateName, float duration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { stateName = CurrentState, time = CurrentStateTime };
        public void Rebind() { parameters.Clear(); CurrentState = null; }
        public void Update(float deltaTime) { CurrentStateTime += deltaTime * speed; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;
    }

    /// <summary>Keeps its state; nothing is heard. isPlaying lasts the clip's length of game time when the clip has one.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing; double endsAt = double.MaxValue;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool IsPaused { get; private set; }
        public int OneShotCount { get; private set; }
        public AudioClip LastOneShot { get; private set; }
        public bool isPlaying => playing && !IsPaused && (loop || Time.timeDouble < endsAt);
        public void Play() { playing = true; IsPaused = false; endsAt = clip != null && clip.length > 0 ? Time.timeDouble + clip.length : double.MaxValue; }
        public void Play(ulong delay) => Play();
        public void Stop() { playing = false; IsPaused = false; }
        public void Pause() { if (playing) IsPaused = true; }
        public void UnPause() => IsPaused = false;
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { OneShotCount++; LastOneShot = c; }
    }
}
