// Part of the stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and the lookup of the engine's messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => StartCo(routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Lifecycle.Find(GetType(), methodName, true);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
            return StartCo(r, methodName);
        }

        Coroutine StartCo(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in EngineLoop.coroutines) if (c.owner == this && c.methodName == methodName) c.Stop(); }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1);
    }

    /// <summary>Finds the engine's message methods (Awake, Update, ...) by name, also private and inherited ones.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A method without parameters, or (if oneArg) with at most one parameter.</summary>
        internal static MethodInfo Find(Type type, string name, bool oneArg)
        {
            var key = (type, name, oneArg);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var mi in t.GetMethods(Flags))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && (mi.GetParameters().Length == 0 || oneArg && mi.GetParameters().Length == 1)) { m = mi; if (mi.GetParameters().Length == 0) break; }
            cache[key] = m;
            return m;
        }
    }
}
