// Part of the stand-in for the Unity engine: Camera with real orthographic (and simple perspective) screen/world maths.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// A new camera is orthographic here, with size 5; in Unity a newly added camera starts
        /// with perspective projection.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>Normalized viewport rect on the screen.</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect { get => aspectSet ?? (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); set => aspectSet = value; }
        float? aspectSet;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get { foreach (Camera c in EngineLoop.FindLive(typeof(Camera))) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; }
        }

        float HalfHeight(float distance) => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>x,y in 0..1 over the camera's rect, z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            var local = transform.InverseTransformPoint(world);
            var s = transform.lossyScale; local = Vector3.Scale(local, s);
            float hh = HalfHeight(local.z), hw = hh * aspect;
            if (hh == 0 || hw == 0) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2 * hw) + 0.5f, local.y / (2 * hh) + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 vp)
        {
            float hh = HalfHeight(vp.z), hw = hh * aspect;
            var local = new Vector3((vp.x - 0.5f) * 2 * hw, (vp.y - 0.5f) * 2 * hh, vp.z);
            var s = transform.lossyScale;
            local = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            return transform.TransformPoint(local);
        }
        public Vector3 ViewportToScreenPoint(Vector3 vp) { var r = pixelRect; return new Vector3(r.x + vp.x * r.width, r.y + vp.y * r.height, vp.z); }
        public Vector3 ScreenToViewportPoint(Vector3 sp) { var r = pixelRect; return new Vector3(r.width == 0 ? 0 : (sp.x - r.x) / r.width, r.height == 0 ? 0 : (sp.y - r.y) / r.height, sp.z); }
        public Vector3 WorldToScreenPoint(Vector3 world) => ViewportToScreenPoint(WorldToViewportPoint(world));
        public Vector3 ScreenToWorldPoint(Vector3 screen) => ViewportToWorldPoint(ScreenToViewportPoint(screen));
    }
}
