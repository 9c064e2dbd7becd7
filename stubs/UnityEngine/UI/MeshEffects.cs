// Part of the stand-in for the Unity engine: UI vertices and mesh effects (UIVertex, VertexHelper, IMeshModifier, BaseMeshEffect, Shadow), working on real vertex lists.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0, uv1;

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero, normal = new Vector3(0f, 0f, -1f), tangent = new Vector4(1f, 0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255), uv0 = Vector2.zero, uv1 = Vector2.zero
        };
    }
}

namespace UnityEngine.UI
{
    /// <summary>A vertex list with triangle indices, as a Graphic's mesh is built.</summary>
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public VertexHelper() { }

        /// <summary>Starts from a mesh's vertices, colours, uvs, normals, tangents and triangles.</summary>
        public VertexHelper(Mesh m)
        {
            if (m == null) return;
            Vector3[] pos = m.vertices;
            Color32[] cols = m.colors32;
            Vector2[] uv = m.uv, uv2 = m.uv2;
            Vector3[] normals = m.normals;
            Vector4[] tangents = m.tangents;
            for (int i = 0; i < pos.Length; i++)
            {
                var v = UIVertex.simpleVert;
                v.position = pos[i];
                if (cols != null && i < cols.Length) v.color = cols[i];
                if (uv != null && i < uv.Length) v.uv0 = uv[i];
                if (uv2 != null && i < uv2.Length) v.uv1 = uv2[i];
                if (normals != null && i < normals.Length) v.normal = normals[i];
                if (tangents != null && i < tangents.Length) v.tangent = tangents[i];
                m_Verts.Add(v);
            }
            m_Indices.AddRange(m.triangles);
        }

        public int currentVertCount => m_Verts.Count;

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void Dispose() { Clear(); }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }

        public void AddVert(UIVertex v) { m_Verts.Add(v); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var v = UIVertex.simpleVert;
            v.position = position; v.color = color; v.uv0 = uv0;
            m_Verts.Add(v);
        }
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        /// <summary>Every three vertices of the stream are one triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            for (int i = 0; i + 2 < verts.Count; i += 3) AddTriangle(start + i, start + i + 1, start + i + 2);
        }

        /// <summary>Writes one vertex per index: the triangles as a plain stream, three vertices each.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void FillMesh(Mesh mesh)
        {
            int n = m_Verts.Count;
            var pos = new Vector3[n]; var cols = new Color32[n]; var uv = new Vector2[n]; var uv2 = new Vector2[n];
            var normals = new Vector3[n]; var tangents = new Vector4[n];
            for (int i = 0; i < n; i++)
            {
                var v = m_Verts[i];
                pos[i] = v.position; cols[i] = v.color; uv[i] = v.uv0; uv2[i] = v.uv1; normals[i] = v.normal; tangents[i] = v.tangent;
            }
            mesh.Clear();
            mesh.vertices = pos; mesh.colors32 = cols; mesh.uv = uv; mesh.uv2 = uv2; mesh.normals = normals; mesh.tangents = tangents;
            mesh.triangles = m_Indices.ToArray();
        }
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    /// <summary>Base of the effects that change a Graphic's vertices (Graphic.RebuildMesh calls them).</summary>
    [ExecuteInEditMode]
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        Graphic m_Graphic;
        protected Graphic graphic => m_Graphic != null ? m_Graphic : m_Graphic = GetComponent<Graphic>();

        /// <summary>Reads the mesh into a VertexHelper, runs ModifyMesh on it and writes it back.</summary>
        public virtual void ModifyMesh(Mesh mesh)
        {
            using (var vh = new VertexHelper(mesh))
            {
                ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>Draws a copy of the graphic's triangles behind it, offset by effectDistance, in effectColor.</summary>
    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] bool m_UseGraphicAlpha = true;

        protected Shadow() { }

        public Color effectColor { get => m_EffectColor; set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); } }
        public Vector2 effectDistance { get => m_EffectDistance; set { m_EffectDistance = value; if (graphic != null) graphic.SetVerticesDirty(); } }

        /// <summary>
        /// For the vertices in [start, end): appends an unchanged copy of each at the end of the list and turns the
        /// one in place into its shadow, moved by (x, y) and coloured (alpha times the vertex's own alpha when
        /// useGraphicAlpha). The shadows so come before the vertices they belong to and are drawn beneath them.
        /// </summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                verts.Add(v);
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                Color32 c = color;
                if (m_UseGraphicAlpha) c.a = (byte)(c.a * verts[i].color.a / 255);
                v.color = c;
                verts[i] = v;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }
}
