// Part of the stand-in for the Unity engine: Object.Instantiate, copying an object with its components and children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    /// <summary>
    /// Copies a hierarchy as the engine does: scripts get their serialized fields (public or [SerializeField]) copied,
    /// the engine's own components all their data; references to objects inside the copied hierarchy point to the copies.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)original.ShallowCopy();
                copy.instanceId = new Object().instanceId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            EngineLoop.BeginClone();
            try
            {
                clone = CreateTree(srcGo, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                clone.name = srcGo.name + "(Clone)";
                var t = clone.tr;
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            finally { EngineLoop.EndClone(); }
            return (Object)map[original];
        }

        static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.tr is RectTransform);
            map[src] = go;
            map[src.tr] = go.tr;
            go.tag = src.tag; go.layer = src.layer; go.activeFlag = src.activeFlag; go.isStatic = src.isStatic;
            CopyTransform(src.tr, go.tr);
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                go.comps.Add(n);
                EngineLoop.Added(n);
                map[c] = n;
            }
            foreach (var k in src.tr.kids)
            {
                var kc = CreateTree(k.go, map);
                kc.tr.parentT = go.tr;
                go.tr.kids.Add(kc.tr);
            }
            return go;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            d.lpos = s.lpos; d.lrot = s.lrot; d.lscale = s.lscale;
            if (s is RectTransform) foreach (var f in typeof(RectTransform).GetFields(Fields)) f.SetValue(d, f.GetValue(s));
        }

        static FieldInfo[] GetFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var l = new List<FieldInfo>();
            for (var bt = t; bt != null && bt != typeof(MonoBehaviour) && bt != typeof(Behaviour) && bt != typeof(Component) && bt != typeof(Object) && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly && bt.Assembly != engine) continue;
                    if (bt.Assembly == engine || IsSerialized(f)) l.Add(f);
                }
            return fieldCache[t] = l.ToArray();
        }

        static bool IsSerialized(FieldInfo f)
            => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && Serializable(f.FieldType);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Unlike Unity, whose serializer skips nested collections such as int[][] or
            // List<int[]>, these two checks accept a collection of collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsValueType) return t.Assembly == engine || t.IsSerializable;
            return t.IsSerializable && !(typeof(IDictionary).IsAssignableFrom(t)) || t.Assembly == engine;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in GetFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static bool IsClosure(object target) => target != null && !(target is Object) && target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false);

        /// <summary>A lambda's captured variables, with the objects of the copied hierarchy (and the enclosing lambdas' variables) copied.</summary>
        static object CopyClosure(object c, Dictionary<object, object> map)
        {
            if (map.TryGetValue(c, out var done)) return done;
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType());
            map[c] = n;
            foreach (var f in c.GetType().GetFields(Fields))
            {
                var x = f.GetValue(c);
                f.SetValue(n, x is Object ? CopyValue(x, map, 0) : IsClosure(x) ? CopyClosure(x, map) : x);
            }
            return n;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // A listener wired to a script inside the copied hierarchy calls the copy's script, as a scene-wired button does.
            if (v is Delegate d && d.Target is Object to && map.TryGetValue(to, out var nt)) return Delegate.CreateDelegate(d.GetType(), nt, d.Method);
            // So does one that calls it through a lambda (passing an argument, or dropping a result).
            if (v is Delegate l && IsClosure(l.Target)) return Delegate.CreateDelegate(l.GetType(), CopyClosure(l.Target, map), l.Method);
            var t = v.GetType();
            // A struct is kept as it is, so object references inside it still point to the
            // originals, unlike Unity, which remaps them in copied structs.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || t.IsValueType) return v;
            if (map.TryGetValue(v, out var done)) return done;
            // Past this depth the original is shared rather than copied. Unity's serializer
            // instead stops at ten levels.
            if (depth > 8) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            // An engine class such as UnityEvent is copied field by field here, with its runtime
            // listeners. Unity copies only an event's persistent calls and drops listeners added
            // by AddListener.
            if (t.IsSerializable && !(v is IDictionary) || t.Assembly == engine)
            {
                object n;
                try { n = Activator.CreateInstance(t, true); } catch (MissingMethodException) { return v; }
                map[v] = n;
                // Every field except NonSerialized ones is copied here, private and readonly ones
                // included. Unity copies only public or [SerializeField] fields of such a class.
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(Fields))
                        if (!f.IsLiteral && !f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
