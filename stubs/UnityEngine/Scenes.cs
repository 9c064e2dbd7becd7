// Part of the stand-in for the Unity engine: scenes, built in code by builders registered under a name and build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene : IEquatable<Scene>
    {
        readonly string sceneName;
        readonly int index;
        internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex; }
        public string name => sceneName;
        public int buildIndex => sceneName == null ? -1 : index;
        public bool IsValid() => sceneName != null;
        public bool Equals(Scene o) => sceneName == o.sceneName && index == o.index;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => HashCode.Combine(sceneName, index);
    }

    public static class SceneManager
    {
        sealed class Entry { public string name; public int index; public Action build; }
        static readonly List<Entry> scenes = new List<Entry>();
        static readonly List<Entry> queued = new List<Entry>();
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Registers the builder that creates a scene's objects (replacing one of the same name or index).</summary>
        public static void Register(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(e => e.name == name || e.index == buildIndex);
            scenes.Add(new Entry { name = name, index = buildIndex, build = build });
        }
        public static Scene GetActiveScene() => active;

        static Entry Lookup(string name)
        {
            var e = scenes.Find(s => s.name == name || s.name != null && name != null && name.EndsWith("/" + s.name));
            // An unknown scene throws here, whereas Unity logs an error instead of throwing, and
            // its LoadSceneAsync then returns null.
            if (e == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered (SceneManager.Register).");
            return e;
        }
        static Entry Lookup(int index)
        {
            var e = scenes.Find(s => s.index == index);
            if (e == null) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been registered (SceneManager.Register).");
            return e;
        }

        /// <summary>Loads at the start of the next frame, as the engine does.</summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => queued.Add(Lookup(name));
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) => Async(Lookup(name));

        static AsyncOperation Async(Entry e)
        {
            var op = new SceneLoad(e.name, e.index);
            EngineLoop.AddOperation(op);
            return op;
        }

        /// <summary>Progress goes up over a few frames, stops at 0.9 while allowSceneActivation is false, then the scene is switched.</summary>
        sealed class SceneLoad : AsyncOperation
        {
            readonly string sceneName; readonly int index;
            public SceneLoad(string n, int i) { sceneName = n; index = i; }
            internal override void Tick()
            {
                if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
                if (!allowSceneActivation) return;
                Switch(Lookup(index));
                Complete();
            }
        }

        internal static void RunQueuedLoads()
        {
            while (queued.Count > 0)
            {
                var e = queued[0]; queued.RemoveAt(0);
                if (queued.Count == 0) Switch(e);
            }
        }

        static void Switch(Entry e)
        {
            var old = active;
            EngineLoop.DestroySceneObjects();
            if (old.IsValid()) Raise(() => sceneUnloaded?.Invoke(old));
            active = new Scene(e.name, e.index);
            Time.levelLoadTime = Time.timeDouble;
            EngineLoop.Build(() => e.build?.Invoke());
            var now = active;
            Raise(() => activeSceneChanged?.Invoke(old, now));
            Raise(() => sceneLoaded?.Invoke(now, LoadSceneMode.Single));
        }

        static void Raise(Action a) { try { a(); } catch (Exception e) { EngineLoop.Report(e); } }

        internal static void ResetState()
        {
            queued.Clear();
            active = default;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
