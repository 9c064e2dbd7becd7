// Part of the stand-in for the Unity engine: Transform (hierarchy, local and world values through the parent chain) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Space also has World; with only Self here, Translate and Rotate always take their
    /// Self branch.
    /// </summary>
    public enum Space { Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> kids = new List<Transform>();
        internal Vector3 lpos;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;

        protected internal Transform() { }

        public virtual Vector3 localPosition { get => lpos; set => lpos = value; }
        public Vector3 localScale { get => LScale; set => lscale = value; }
        internal virtual Quaternion LRot => lrot;
        internal virtual Vector3 LScale => lscale;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? LRot : parentT.rotation * LRot;
            set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? LScale : Vector3.Scale(parentT.lossyScale, LScale);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + LRot * Vector3.Scale(LScale, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            var v = Quaternion.Inverse(LRot) * (p - localPosition);
            var sc = LScale;
            return new Vector3(Div(v.x, sc.x), Div(v.y, sc.y), Div(v.z, sc.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);

        public void Translate(Vector3 v, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(v) : v;
        public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) lrot = lrot * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || p == parentT) return;
            for (var t = p; t != null; t = t.parentT) if (t == this) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            parentT?.kids.Remove(this);
            parentT = p;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            if (p != null && p.go.isAsset != go.isAsset) EngineLoop.SetAsset(go, p.go.isAsset);
            if (was != go.activeInHierarchy) EngineLoop.HierarchyChanged(go, !was);
        }

        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => kids.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => kids[index];
        /// <summary>Finds a child by name, or by a path "A/B" below this transform (inactive children included).</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var k in t.kids) if (k.go.name == part) { next = k; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public int GetSiblingIndex() => parentT == null ? EngineLoop.RootIndex(this) : parentT.kids.IndexOf(this);
        /// <summary>
        /// Enumerates a copy of the child list taken at the call, so children added or removed
        /// during the loop are not seen; Unity's enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        /// <summary>Puts another transform of the same object in this one's place (AddComponent&lt;RectTransform&gt;).</summary>
        internal void ReplaceWith(Transform n)
        {
            n.go = go; n.parentT = parentT; n.kids = kids; n.lrot = lrot; n.lscale = lscale; n.instanceId = instanceId;
            n.localPosition = lpos;
            if (parentT != null) parentT.kids[parentT.kids.IndexOf(this)] = n;
            foreach (var k in kids) k.parentT = n;
            go.comps[go.comps.IndexOf(this)] = n;
            go.tr = n;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {

        Vector2 amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), apos, size = new Vector2(100, 100), piv = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get => IsRootCanvas ? RootSize : size; set => size = value; }

        Canvas RootCanvasComp { get { var c = go?.GetComponent<Canvas>(); return c != null && c.renderMode != RenderMode.WorldSpace && (parentT == null || parentT.go.GetComponentInParent<Canvas>() == null) ? c : null; } }
        bool IsRootCanvas => RootCanvasComp != null;
        Vector2 RootSize { get { float s = RootCanvasComp.scaleFactor; if (s <= 0) s = 1; return new Vector2(Screen.width / s, Screen.height / s); } }
        /// <summary>A root canvas in front of a camera: placed at planeDistance, turned and scaled so that it fills the view.</summary>
        Canvas CameraCanvas { get { var c = RootCanvasComp; return c != null && c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera != null ? c : null; } }
        internal override Quaternion LRot => CameraCanvas is Canvas c ? c.worldCamera.transform.rotation : lrot;
        internal override Vector3 LScale
        {
            get
            {
                var rc = RootCanvasComp;
                if (rc == null) return lscale;
                float s = rc.scaleFactor <= 0 ? 1 : rc.scaleFactor;
                if (CameraCanvas is Canvas c)
                {
                    var cam = c.worldCamera;
                    float h = cam.orthographic ? 2 * cam.orthographicSize : 2 * c.planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                    s *= Screen.height == 0 ? 1 : h / Screen.height;
                }
                return new Vector3(s, s, s);
            }
        }

        Rect ParentRect => parentT is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
        Vector2 AnchorRef { get { var pr = ParentRect; return new Vector2(pr.x + pr.width * (amin.x + (amax.x - amin.x) * piv.x), pr.y + pr.height * (amin.y + (amax.y - amin.y) * piv.y)); } }

        public override Vector3 localPosition
        {
            get
            {
                if (CameraCanvas is Canvas cc) { var ct = cc.worldCamera.transform; return ct.position + ct.forward * cc.planeDistance; }
                if (IsRootCanvas) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                var r = AnchorRef; return new Vector3(r.x + apos.x, r.y + apos.y, lpos.z);
            }
            set { var r = AnchorRef; apos = new Vector2(value.x - r.x, value.y - r.y); lpos = value; }
        }

        public Rect rect
        {
            get
            {
                Vector2 s;
                if (IsRootCanvas) s = RootSize;
                else { var pr = ParentRect; s = new Vector2(size.x + pr.width * (amax.x - amin.x), size.y + pr.height * (amax.y - amin.y)); }
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }

        /// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
    }
}
