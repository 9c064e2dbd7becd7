// Part of the stand-in for the Unity engine: GameObject (components, activation, tags, layers, finding by name and tag, messages).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        internal int order;
        string tagValue = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            comps.Add(tr);
            EngineLoop.Register(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !destroyed && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        public bool isStatic { get; set; }
        public Scene scene => isAsset ? default : keepOnLoad ? new Scene("DontDestroyOnLoad", -1) : SceneManager.GetActiveScene();
        /// <summary>
        /// Any tag string is accepted here, unlike Unity, which rejects a tag not defined in the
        /// tag manager.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        public bool CompareTag(string t) => tagValue == t;
        internal bool Live => !destroyed && !isAsset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy) EngineLoop.HierarchyChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) { if (!(tr is RectTransform)) tr.ReplaceWith(new RectTransform()); return tr; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(type, true);
            SerializedDefaults(c);
            c.go = this;
            comps.Add(c);
            EngineLoop.Added(c);
            return c;
        }

        /// <summary>As the engine's serializer does, a serialized list or array field of a new component starts empty, not null.</summary>
        static void SerializedDefaults(Component c)
        {
            // Only array and List<T> fields are filled. A null field of a [Serializable] class
            // stays null, whereas Unity's serializer also gives it a new instance.
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && f.GetValue(c) == null
                        && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }

        void Collect<T>(bool includeInactive, List<T> result, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in comps) if (c is T t) { result.Add(t); if (firstOnly) return; }
            foreach (var ch in tr.kids.ToArray()) { ch.go.Collect(includeInactive, result, firstOnly); if (firstOnly && result.Count > 0) return; }
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(includeInactive, l, true); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(includeInactive, l, false); return l.ToArray(); }
        public T GetComponentInParent<T>() { for (var t = tr; t != null; t = t.parentT) if (t.go.activeInHierarchy) { var c = t.go.GetComponent<T>(); if (c != null) return c; } return default; }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (var t = tr; t != null; t = t.parentT) if (includeInactive || t.go.activeInHierarchy) l.AddRange(t.go.GetComponents<T>());
            return l.ToArray();
        }

        /// <summary>Finds an active object by name, or by a path "A/B/C" from a root object.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in EngineLoop.LiveObjects())
                    if (go.tr.parentT == null && go.name == parts[0]) { var t = go.tr.Find(parts[1]); if (t != null && t.go.activeInHierarchy) return t.go; }
                return null;
            }
            foreach (var go in EngineLoop.LiveObjects()) if (go.name == name) return go;
            return null;
        }
        /// <summary>
        /// An undefined tag simply finds nothing in these searches, unlike Unity, which throws for
        /// a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) { foreach (var go in EngineLoop.LiveObjects()) if (go.tagValue == tag) return go; return null; }
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) { var l = new List<GameObject>(); foreach (var go in EngineLoop.LiveObjects()) if (go.tagValue == tag) l.Add(go); return l.ToArray(); }
    }
}
