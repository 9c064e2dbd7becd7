// Part of the stand-in for the Unity engine: the frame loop that runs the scripts as the engine does, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Drives the scripts: one Step is one frame (tracked tasks awaited, async operations advanced, queued scene loads,
    /// Start for new components, Update, Invoke and coroutines, LateUpdate, end-of-frame coroutines, then the destroys of the frame).
    /// Time advances by a fixed step of 1/30 s. Update order is creation order.
    /// </summary>
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Exceptions thrown by scripts during engine calls (logged and kept, as the engine carries on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>When set, an exception thrown by a script is thrown out of Step instead of only being logged.</summary>
        public static bool ThrowOnError;
        /// <summary>Seconds Step waits at most for each tracked task (web requests) before the frame runs.</summary>
        public static int PendingTimeoutMs = 5000;
        public static bool InFrame { get; private set; }
        /// <summary>The thread that runs the frames; the engine's object lookups refuse other threads.</summary>
        internal static int MainThread = Environment.CurrentManagedThreadId;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly List<Task> pending = new List<Task>();
        static int deferDepth, deferStart, assetDepth, order;
        static readonly List<Action> posted = new List<Action>();

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double at; public float repeat; }
        public static void Track(Task t) { if (t != null) lock (pending) pending.Add(t); }
        /// <summary>Runs an action at the start of the next frame (callbacks the engine delivers later).</summary>
        internal static void Post(Action a) { lock (posted) posted.Add(a); }
        internal static void AddOperation(AsyncOperation op) { if (!operations.Contains(op)) operations.Add(op); }

        /// <summary>Destroys every object (kept ones too), clears time, input, coroutines and invokes. Registered scenes and PlayerPrefs stay.</summary>
        public static void Reset()
        {
            MainThread = Environment.CurrentManagedThreadId;
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.tr.parentT == null) DestroyNow(go);
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); operations.Clear(); destroyQueue.Clear();
            lock (pending) pending.Clear();
            lock (posted) posted.Clear();
            Exceptions.Clear();
            deferDepth = assetDepth = 0;
            Time.ResetClock();
            // Every Reset seeds Random with the same fixed value, so random sequences repeat from
            // run to run; Unity seeds it differently at each start.
            Random.InitState(12345);
            Input.ResetAll();
            SceneManager.ResetState();
            Application.ResetState();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (done()) return true; Step(); }
            return done();
        }

        /// <summary>One frame.</summary>
        public static void Step()
        {
            MainThread = Environment.CurrentManagedThreadId;
            WaitPending();
            InFrame = true;
            try
            {
                Time.Advance();
                RunPosted();
                SceneManager.RunQueuedLoads();
                for (int i = 0; i < operations.Count; i++) { var op = operations[i]; if (!op.isDone) op.Tick(); }
                operations.RemoveAll(o => o.isDone);
                RunStarts();
                SendMouseEvents();
                // Only Update and LateUpdate are sent each frame. No FixedUpdate is called and no
                // physics step runs, while Unity calls FixedUpdate at the fixedDeltaTime rate.
                CallAll("Update");
                RunInvokes();
                RunCoroutines(false);
                CallAll("LateUpdate");
                RunCoroutines(true);
                RunDestroys();
                Input.EndFrame();
                coroutines.RemoveAll(c => c.done);
                components.RemoveAll(c => c.destroyed);
                objects.RemoveAll(o => o.destroyed);
            }
            finally { InFrame = false; }
        }

        static void RunPosted()
        {
            Action[] acts;
            lock (posted) { acts = posted.ToArray(); posted.Clear(); }
            foreach (var a in acts) { try { a(); } catch (Exception e) { Report(e); } }
        }

        static void WaitPending()
        {
            Task[] tasks;
            lock (pending) { tasks = pending.ToArray(); pending.Clear(); }
            foreach (var t in tasks)
            {
                // Each tracked task can block the frame for up to PendingTimeoutMs milliseconds
                // (5000 by default), whereas Unity never waits and a request may span many frames.
                // A task still running after the timeout is kept for the next Step, and a faulted
                // task's exception is swallowed here.
                try { if (!t.Wait(PendingTimeoutMs)) lock (pending) pending.Add(t); }
                catch (Exception) { }
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); if (paused) PlayerPrefs.Save(); }
        public static void Focus(bool focused) => Broadcast("OnApplicationFocus", focused);
        public static void Quit() { Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }

        static Collider2D mouseDownOn;
        /// <summary>OnMouseUpAsButton goes to the scripts of the collider under the mouse when the button is released over the collider it was pressed on.</summary>
        static void SendMouseEvents()
        {
            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0) || Camera.main == null) return;
            Collider2D under = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
            if (Input.GetMouseButtonDown(0)) mouseDownOn = under;
            if (!Input.GetMouseButtonUp(0)) return;
            if (under != null && under == mouseDownOn)
                foreach (var mb in under.GetComponents<MonoBehaviour>())
                {
                    // Only OnMouseUpAsButton is delivered, for the left button and a 2D collider
                    // hit under Camera.main. Unity also sends OnMouseDown, OnMouseUp, OnMouseDrag,
                    // OnMouseEnter, OnMouseOver and OnMouseExit, and handles 3D colliders as well.
                    var m = Lifecycle.Find(mb.GetType(), "OnMouseUpAsButton", false);
                    if (m != null && mb.live) Invoke(mb, m, null);
                }
            mouseDownOn = null;
        }

        static void Broadcast(string message, object arg)
        {
            for (int i = 0, n = components.Count; i < n; i++)
                if (components[i] is MonoBehaviour mb && mb.live && !mb.destroyed)
                {
                    var m = Lifecycle.Find(mb.GetType(), message, arg != null);
                    if (m != null) Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
        }

        /// <summary>Runs build with Awake/OnEnable held back until it returns, as when a scene is loaded: fields set by the builder are there in Awake.</summary>
        public static void Build(Action build)
        {
            BeginClone();
            try { build(); }
            finally { EndClone(); }
        }

        internal static void BeginClone() { if (deferDepth++ == 0) deferStart = components.Count; }
        internal static void EndClone() { if (--deferDepth == 0) ActivatePending(); }

        /// <summary>Builds an asset object (a prefab): its scripts never run, it survives scene loads, Instantiate makes live copies of it.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        internal static void Register(GameObject go)
        {
            go.order = ++order;
            if (assetDepth > 0) go.isAsset = true;
            objects.Add(go);
            components.Add(go.tr);
        }

        internal static void Added(Component c)
        {
            c.order = ++order;
            components.Add(c);
            if (c.go.Live) Activate(c);
        }

        static void ActivatePending()
        {
            for (int i = deferStart; i < components.Count; i++)
            {
                var c = components[i];
                if (!c.awoken && !c.destroyed && c.go.Live) Activate(c);
            }
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            go.isAsset = asset;
            foreach (var k in go.tr.kids) SetAsset(k.go, asset);
        }

        static void Activate(Component c)
        {
            if (deferDepth > 0 && !c.awoken) return;
            if (!(c is Behaviour b)) { c.awoken = true; return; }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (b.enabledFlag && !b.live && !b.destroyed && b.go.Live)
            {
                b.live = true;
                if (c is MonoBehaviour) Call(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (c is MonoBehaviour mb) foreach (var co in coroutines) if (co.owner == mb) co.Stop();
            if (c is Behaviour b && b.live)
            {
                b.live = false;
                if (c is MonoBehaviour) Call(c, "OnDisable");
            }
        }

        internal static void Refresh(Behaviour b)
        {
            if (!b.go.Live) return;
            if (b.enabledFlag) Activate(b);
            else if (b.live) { b.live = false; if (b is MonoBehaviour) Call(b, "OnDisable"); }
        }

        internal static void HierarchyChanged(GameObject go, bool on)
        {
            if (go.isAsset) return;
            foreach (var c in go.comps.ToArray())
            {
                if (c.destroyed) continue;
                if (on) { if (!go.Live) return; Activate(c); }
                else Deactivate(c);
            }
            foreach (var k in go.tr.kids.ToArray()) if (k.go.activeFlag) HierarchyChanged(k.go, on);
        }

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, t > 0 ? Time.timeDouble + t : double.MinValue));

        static void RunDestroys()
        {
            var now = Time.timeDouble;
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                var (o, at) = destroyQueue[i];
                if (at > now + 1e-6) continue;
                destroyQueue.RemoveAt(i--);
                if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject go:
                    if (go.Live) HierarchyChanged(go, false);
                    DestroyTree(go);
                    go.tr.parentT?.kids.Remove(go.tr);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    Deactivate(c);
                    DestroyComponent(c);
                    c.go.comps.Remove(c);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) DestroyComponent(c);
            foreach (var k in go.tr.kids.ToArray()) DestroyTree(k.go);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                foreach (var co in coroutines) if (co.owner == mb) co.Stop();
                invokes.RemoveAll(i => i.owner == mb);
                if (mb.awoken && !mb.go.isAsset) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                for (int i = 0; i < components.Count; i++)
                    if (components[i] is MonoBehaviour mb && !mb.started && mb.live && !mb.destroyed)
                    {
                        mb.started = true; any = true;
                        var m = Lifecycle.Find(mb.GetType(), "Start", false);
                        if (m == null) continue;
                        var r = Invoke(mb, m, null);
                        if (r is IEnumerator e && mb.go.Live) mb.StartCoroutine(e);
                    }
                if (!any) break;
            }
        }

        static void CallAll(string message)
        {
            for (int i = 0, n = components.Count; i < n; i++)
                if (components[i] is MonoBehaviour mb && mb.live && mb.started && !mb.destroyed) Call(mb, message);
        }

        static void RunInvokes()
        {
            var now = Time.timeDouble;
            foreach (var e in invokes.ToArray())
            {
                if (e.at > now + 1e-6 || !invokes.Contains(e)) continue;
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (e.repeat > 0) e.at += e.repeat; else invokes.Remove(e);
                var m = Lifecycle.Find(e.owner.GetType(), e.method, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Invoke(e.owner, m, null);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
            => invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.timeDouble + Math.Max(0, delay), repeat = repeat });

        static void RunCoroutines(bool endPhase)
        {
            for (int i = 0, n = coroutines.Count; i < n; i++)
            {
                var c = coroutines[i];
                if (c.Ready(endPhase)) c.Advance();
            }
        }

        static void Call(Component c, string message)
        {
            var m = Lifecycle.Find(c.GetType(), message, false);
            if (m != null) Invoke(c, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
            if (ThrowOnError) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (objects[i].Live) yield return objects[i];
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            if (type == typeof(GameObject)) { foreach (var g in LiveObjects()) yield return g; yield break; }
            for (int i = 0; i < components.Count; i++)
            {
                var c = components[i];
                if (!c.destroyed && type.IsInstanceOfType(c) && c.go.Live) yield return c;
            }
        }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (var go in objects) { if (go == t.go) return i; if (!go.destroyed && go.tr.parentT == null) i++; }
            return -1;
        }

        /// <summary>Destroys every live object not kept by DontDestroyOnLoad (a scene change).</summary>
        internal static void DestroySceneObjects()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.isAsset && go.tr.parentT == null && !go.keepOnLoad) DestroyNow(go);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Both clocks grow only by FrameTime per Step, never with the wall clock, so
        /// WaitForSecondsRealtime counts game frames (30 per second). In Unity the unscaled clock
        /// follows real elapsed time.
        /// </summary>
        internal static double timeDouble, unscaledTimeDouble;
        static float scale = 1f;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        public static float unscaledDeltaTime => EngineLoop.FrameTime;
        public static float deltaTime => EngineLoop.FrameTime * scale;
        public static float time => (float)timeDouble;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static int frameCount { get; private set; }
        internal static double levelLoadTime;

        internal static void Advance() { frameCount++; timeDouble += deltaTime; unscaledTimeDouble += unscaledDeltaTime; }
        internal static void ResetClock() { timeDouble = unscaledTimeDouble = levelLoadTime = 0; frameCount = 0; scale = 1; fixedDeltaTime = 0.02f; }
    }
}
