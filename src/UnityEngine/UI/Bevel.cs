using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Bevel", 1)]
    public class Bevel : Shadow
    {
        [SerializeField]
        public Color highlightColor;

        protected Bevel() { }
    #if UNITY_EDITOR
        protected override void Reset()
        {
            graphic = GetComponent<Graphic>();
        }
    #endif

        public override void ModifyMesh(VertexHelper helper)
        {
            if (!IsActive())
                return;

            var verts = new List<UIVertex>();

            helper.GetUIVertexStream(verts);

            ModifyVertices(verts);
            helper.Clear();
            helper.AddUIVertexTriangleStream(verts);
        }

        public void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            var start = 0;
            var end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, -effectDistance.x, effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, highlightColor, start, end, effectDistance.x, effectDistance.y);
        }
    }
}
