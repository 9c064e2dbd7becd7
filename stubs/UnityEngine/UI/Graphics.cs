// Part of the stand-in for the Unity engine: UI graphics (Graphic, Image, RawImage, Text). They keep their data; the
// mesh is built for real into a VertexHelper by RebuildMesh(), which then runs the object's mesh effects. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultGraphicMaterial;
        public static Material defaultGraphicMaterial => s_DefaultGraphicMaterial != null ? s_DefaultGraphicMaterial : s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set { if (m_Material != value) { m_Material = value; SetMaterialDirty(); } } }
        /// <summary>
        /// Unity runs the object's material modifiers, such as a Mask, on this material; here the
        /// material comes back unchanged.
        /// </summary>
        public virtual Material materialForRendering => material;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas
        {
            get
            {
                foreach (var c in GetComponentsInParent<Canvas>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        /// <summary>
        /// Unity's dirty calls queue the graphic for a rebuild at the next canvas update; these do
        /// nothing, so the mesh changes only when RebuildMesh is called.
        /// </summary>
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetLayoutDirty() { }

        /// <summary>
        /// Unity rounds the rect to pixels on a pixel-perfect screen-space canvas; this always
        /// gives the rect as it is.
        /// </summary>
        public Rect GetPixelAdjustedRect() => rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);

        /// <summary>
        /// Builds the mesh as the engine's canvas update does: OnPopulateMesh fills a VertexHelper, then every mesh
        /// modifier on this object (BaseMeshEffect and others) gets ModifyMesh on the same vertices, in component order.
        /// </summary>
        public VertexHelper RebuildMesh()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var modifier in GetComponents<IMeshModifier>()) modifier.ModifyMesh(vh);
            return vh;
        }

        /// <summary>One quad over the rect, in the graphic's colour: bottom-left, top-left, top-right, bottom-right.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, GetPixelAdjustedRect(), color, new Rect(0, 0, 1, 1));
        }

        protected static void AddQuad(VertexHelper vh, Rect r, Color32 c, Rect uv)
        {
            int i = vh.currentVertCount;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.xMin, uv.yMin));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.xMin, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.xMax, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.xMax, uv.yMin));
            vh.AddTriangle(i, i + 1, i + 2);
            vh.AddTriangle(i + 2, i + 3, i);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        /// <summary>
        /// Unity's Image also has the Sliced and Tiled types and the Radial90 and Radial180 fill
        /// methods; none of these exist here.
        /// </summary>
        public enum Type { Simple, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial360 }

        [SerializeField] Sprite m_Sprite;
        Sprite m_OverrideSprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set { m_OverrideSprite = value; SetAllDirty(); } }
        public Type type { get => m_Type; set { m_Type = value; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        /// <summary>For horizontal fill 0 = from the left, 1 = from the right; for vertical 0 = from the bottom, 1 = from the top.</summary>
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }

        /// <summary>The rect (shrunk to the sprite's aspect if preserveAspect), cut by fillAmount for a linear fill; nothing when the fill is empty.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = GetPixelAdjustedRect();
            Sprite s = overrideSprite;
            if (preserveAspect && s != null && s.rect.height > 0 && r.height > 0)
            {
                float aspect = s.rect.width / s.rect.height;
                if (r.width / r.height > aspect) { float w = r.height * aspect; r.x += (r.width - w) * 0.5f; r.width = w; }
                else { float h = r.width / aspect; r.y += (r.height - h) * 0.5f; r.height = h; }
            }
            Rect uv = new Rect(0, 0, 1, 1);
            if (type == Type.Filled)
            {
                if (fillAmount <= 0f) return;
                // Radial360, the default fillMethod, has no branch, so a radial fill draws the
                // whole quad for any fillAmount above 0, where Unity would cut a pie slice.
                if (fillMethod == FillMethod.Horizontal)
                {
                    float w = r.width * fillAmount;
                    if (fillOrigin == 1) { r.x += r.width - w; uv.x = 1 - fillAmount; }
                    r.width = w; uv.width = fillAmount;
                }
                else if (fillMethod == FillMethod.Vertical)
                {
                    float h = r.height * fillAmount;
                    if (fillOrigin == 1) { r.y += r.height - h; uv.y = 1 - fillAmount; }
                    r.height = h; uv.height = fillAmount;
                }
            }
            AddQuad(vh, r, color, uv);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get => m_Texture; set { if (m_Texture != value) { m_Texture = value; SetAllDirty(); } } }
        public Rect uvRect { get => m_UVRect; set { m_UVRect = value; SetVerticesDirty(); } }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, GetPixelAdjustedRect(), color, uvRect);
        }
    }

    /// <summary>
    /// UI text. The mesh is one quad per visible character (top-left, top-right, bottom-right, bottom-left), laid
    /// out with a plain fixed metric: each character is half the font size wide, a line is the font size times
    /// lineSpacing high. Word wrapping, alignment and best fit use the same metric.
    /// </summary>
    public class Text : MaskableGraphic
    {
        internal const float CharWidth = 0.5f;
        static readonly Regex RichTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        [SerializeField] string m_Text = "";
        Font m_Font;
        int m_FontSize = 14;
        TextGenerator m_Generator;

        public virtual string text { get => m_Text; set { string v = value ?? ""; if (m_Text != v) { m_Text = v; SetVerticesDirty(); SetLayoutDirty(); } } }
        public Font font { get => m_Font; set { if (m_Font != value) { m_Font = value; SetAllDirty(); } } }
        public int fontSize { get => m_FontSize; set { m_FontSize = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
        public float lineSpacing { get; set; } = 1f;

        /// <summary>The layout of the current text in the current rect (refreshed on every read).</summary>
        public TextGenerator cachedTextGenerator { get { (m_Generator ??= new TextGenerator()).Populate(this); return m_Generator; } }

        internal string Visible() => supportRichText ? RichTag.Replace(m_Text ?? "", "") : (m_Text ?? "");

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            TextGenerator gen = cachedTextGenerator;
            foreach (UIVertex v in gen.verts) vh.AddVert(v);
            for (int i = 0; i + 3 < vh.currentVertCount; i += 4) { vh.AddTriangle(i, i + 1, i + 2); vh.AddTriangle(i + 2, i + 3, i); }
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Unity's TextAnchor has nine values and both wrap modes have an Overflow value; with only
    /// these, TextGenerator.Populate always lays out from the top left, wraps and truncates.
    /// </summary>
    public enum TextAnchor { UpperLeft }
    public enum HorizontalWrapMode { Wrap }
    public enum VerticalWrapMode { Truncate }

    /// <summary>Lays out a UI Text with the Text's fixed metric (see UnityEngine.UI.Text); keeps the result.</summary>
    public sealed class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; private set; }
        public int characterCountVisible { get; private set; }
        public readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<string> lines = new List<string>();

        internal void Populate(UI.Text t)
        {
            string s = t.Visible();
            Rect r = t.GetPixelAdjustedRect();
            bool wrap = t.horizontalOverflow == HorizontalWrapMode.Wrap;
            int size = t.fontSize;
            if (t.resizeTextForBestFit)
            {
                size = Math.Max(t.resizeTextMinSize, 1);
                for (int k = t.resizeTextMaxSize; k >= t.resizeTextMinSize && k > 0; k--)
                    if (Fits(s, k, r, t)) { size = k; break; }
            }
            fontSizeUsedForBestFit = size;
            Layout(s, size, r.width, wrap, lines);
            float adv = size * UI.Text.CharWidth, lineH = size * t.lineSpacing;
            if (t.verticalOverflow == VerticalWrapMode.Truncate && lineH > 0)
                while (lines.Count > 0 && lines.Count * lineH > r.height + 0.001f) lines.RemoveAt(lines.Count - 1);
            verts.Clear();
            characterCountVisible = 0;
            int col = (int)t.alignment % 3, row = (int)t.alignment / 3;
            float blockH = lines.Count * lineH;
            float top = row == 0 ? r.yMax : row == 1 ? r.center.y + blockH / 2 : r.yMin + blockH;
            Color32 c = t.color;
            for (int li = 0; li < lines.Count; li++)
            {
                string line = lines[li];
                float w = line.Length * adv;
                float x = col == 0 ? r.xMin : col == 1 ? r.center.x - w / 2 : r.xMax - w;
                float yTop = top - li * lineH, yBottom = yTop - size;
                for (int ci = 0; ci < line.Length; ci++, x += adv)
                {
                    if (char.IsWhiteSpace(line[ci])) continue;
                    characterCountVisible++;
                    verts.Add(V(x, yTop, c, 0, 1));
                    verts.Add(V(x + adv, yTop, c, 1, 1));
                    verts.Add(V(x + adv, yBottom, c, 1, 0));
                    verts.Add(V(x, yBottom, c, 0, 0));
                }
            }
        }

        static UIVertex V(float x, float y, Color32 c, float u, float v)
        {
            var vert = UIVertex.simpleVert;
            vert.position = new Vector3(x, y);
            vert.color = c;
            vert.uv0 = new Vector2(u, v);
            return vert;
        }

        static bool Fits(string s, int size, Rect r, UI.Text t)
        {
            var ls = new List<string>();
            bool wrap = t.horizontalOverflow == HorizontalWrapMode.Wrap;
            Layout(s, size, r.width, wrap, ls);
            if (t.verticalOverflow == VerticalWrapMode.Truncate && ls.Count * size * t.lineSpacing > r.height + 0.001f) return false;
            foreach (var l in ls) if (l.Length * size * UI.Text.CharWidth > r.width + 0.001f) return false;
            return true;
        }

        static void Layout(string s, int size, float width, bool wrap, List<string> lines)
        {
            lines.Clear();
            int maxChars = Math.Max(1, (int)Math.Floor(width / Math.Max(size * UI.Text.CharWidth, 1e-3f) + 1e-4f));
            foreach (string para in s.Replace("\r", "").Split('\n'))
            {
                if (!wrap) { lines.Add(para); continue; }
                string line = "";
                foreach (string word in para.Split(' '))
                {
                    string cand = line.Length == 0 ? word : line + " " + word;
                    if (cand.Length <= maxChars || line.Length == 0) line = cand;
                    else { lines.Add(line); line = word; }
                }
                lines.Add(line);
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Depth/stencil comparison, as set on UI materials (the _StencilComp property).</summary>
    public enum CompareFunction { Equal = 3, NotEqual = 6 }
}
