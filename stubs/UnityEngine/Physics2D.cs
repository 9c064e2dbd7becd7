// Part of the stand-in for the Unity engine: 2D colliders and ray casts against them, with real geometry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity fills a new PolygonCollider2D from the outline of the sprite's physics shape, not from
    /// the sprite's whole rectangle as this stub does.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        /// <summary>The shape's outline in world space (a circle answers through its own overrides).</summary>
        internal abstract Vector2[] WorldOutline();
        internal virtual bool ContainsWorld(Vector2 p) => Physics2D.InPolygon(WorldOutline(), p);
        protected Vector2[] ToWorld(Vector2[] local)
        {
            var w = new Vector2[local.Length];
            for (int i = 0; i < w.Length; i++) w[i] = transform.TransformPoint(local[i] + offset);
            return w;
        }
        /// <summary>The sprite's rectangle in local units, when the object has a SpriteRenderer with a sprite.</summary>
        internal Rect? SpriteRect()
        {
            var sr = GetComponent<SpriteRenderer>();
            if (sr == null || sr.sprite == null) return null;
            var b = sr.sprite.bounds; return new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        Vector2? boxSize;
        /// <summary>Defaults to the sprite's size when there is one, else 1 x 1.</summary>
        public Vector2 size { get => boxSize ?? SpriteRect()?.size ?? Vector2.one; set => boxSize = value; }
        internal override Vector2[] WorldOutline()
        {
            var s = size * 0.5f;
            var c = boxSize == null && SpriteRect() is Rect r ? r.center : Vector2.zero;
            return ToWorld(new[] { c + new Vector2(-s.x, -s.y), c + new Vector2(-s.x, s.y), c + new Vector2(s.x, s.y), c + new Vector2(s.x, -s.y) });
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]>();
        /// <summary>The first path; defaults to the sprite's rectangle when there is one, else a unit square.</summary>
        public Vector2[] points
        {
            get
            {
                if (paths.Count > 0) return (Vector2[])paths[0].Clone();
                var r = SpriteRect() ?? new Rect(-0.5f, -0.5f, 1, 1);
                return new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin) };
            }
            set { if (paths.Count == 0) paths.Add(value ?? new Vector2[0]); else paths[0] = value ?? new Vector2[0]; }
        }
        public int pathCount { get => Math.Max(1, paths.Count); set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); } }
        public Vector2[] GetPath(int index) => index == 0 ? points : (Vector2[])paths[index].Clone();
        public void SetPath(int index, Vector2[] path) { pathCount = Math.Max(pathCount, index + 1); paths[index] = path; }
        internal override Vector2[] WorldOutline() => ToWorld(points);
        internal override bool ContainsWorld(Vector2 p)
        {
            int inside = 0;
            for (int i = 0; i < pathCount; i++) if (Physics2D.InPolygon(ToWorld(GetPath(i)), p)) inside++;
            return inside % 2 == 1;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool queriesStartInColliders { get; set; } = true;
        public static bool queriesHitTriggers { get; set; } = true;

        internal static bool InPolygon(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        static IEnumerable<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
        {
            foreach (Collider2D c in EngineLoop.FindLive(typeof(Collider2D)))
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && !queriesHitTriggers) continue;
                // Positions come from the transforms at the moment of the query, whereas Unity
                // queries the physics world, which takes up transform changes only at its next
                // simulation step or Physics2D.SyncTransforms unless autoSyncTransforms is on.
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                yield return c;
            }
        }

        /// <summary>
        /// Casts from origin along direction up to distance. A zero direction (or distance) picks the colliders at the origin.
        /// Among equal distances the one nearest the camera (lowest z), then the first made, wins.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            var all = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            var hits = new List<(RaycastHit2D hit, float z, int order)>();
            var dir = direction.normalized;
            bool pointOnly = dir == Vector2.zero || distance <= 0;
            foreach (var c in Candidates(layerMask, minDepth, maxDepth))
            {
                float z = c.transform.position.z;
                if (queriesStartInColliders && c.ContainsWorld(origin))
                {
                    hits.Add((new RaycastHit2D { collider = c, point = origin, normal = -dir, distance = 0, fraction = 0, centroid = origin }, z, c.order));
                    continue;
                }
                if (pointOnly) continue;
                var poly = c.WorldOutline();
                float best = float.PositiveInfinity; Vector2 normal = Vector2.zero;
                for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                {
                    if (!Segment(origin, dir, poly[j], poly[i], out float t) || t > distance || t >= best) continue;
                    best = t; var e = poly[i] - poly[j]; normal = new Vector2(e.y, -e.x).normalized; if (Vector2.Dot(normal, dir) > 0) normal = -normal;
                }
                if (!float.IsPositiveInfinity(best))
                {
                    var pt = origin + dir * best;
                    hits.Add((new RaycastHit2D { collider = c, point = pt, normal = normal, distance = best, fraction = float.IsInfinity(distance) ? 0 : best / distance, centroid = pt }, z, c.order));
                }
            }
            hits.Sort((a, b) => a.hit.distance != b.hit.distance ? a.hit.distance.CompareTo(b.hit.distance) : a.z != b.z ? a.z.CompareTo(b.z) : a.order.CompareTo(b.order));
            return hits.ConvertAll(h => h.hit).ToArray();
        }

        static bool Segment(Vector2 o, Vector2 d, Vector2 a, Vector2 b, out float t)
        {
            t = 0; var e = b - a; float den = d.x * e.y - d.y * e.x;
            if (Math.Abs(den) < 1e-9f) return false;
            var ao = a - o;
            t = (ao.x * e.y - ao.y * e.x) / den;
            float u = (ao.x * d.y - ao.y * d.x) / den;
            return t >= 0 && u >= 0 && u <= 1;
        }

    }
}
