// Part of the stand-in for the Unity engine: coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        double until;
        int frame;
        bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop() { done = true; stack.Clear(); }

        internal bool Ready(bool endPhase)
        {
            if (done) return false;
            if (owner.destroyed || owner.go == null || !owner.go.Live) { Stop(); return false; }
            if (endOfFrame) return endPhase;
            if (endPhase || Time.frameCount <= frame) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.timeDouble >= until - 1e-6;
                case WaitForSecondsRealtime _: return Time.unscaledTimeDouble >= until - 1e-6;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Stop(); EngineLoop.Report(e); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                var y = top.Current;
                wait = y; frame = Time.frameCount; endOfFrame = false;
                switch (y)
                {
                    case WaitForSeconds w: until = Time.timeDouble + w.seconds; return;
                    case WaitForSecondsRealtime r: until = Time.unscaledTimeDouble + r.waitTime; return;
                    case WaitForEndOfFrame _: endOfFrame = true; return;
                    case CustomYieldInstruction _: return;
                    case IEnumerator e: stack.Push(e); wait = null; continue;
                    default: return;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    /// <summary>
    /// Unity's WaitForSecondsRealtime takes its wait in a constructor, but this stub has only a
    /// parameterless constructor, so waitTime must be set through the property.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double end = -1;
        public override bool keepWaiting
        {
            get
            {
                if (end < 0) end = Time.unscaledTimeDouble + waitTime;
                if (Time.unscaledTimeDouble < end - 1e-6) return true;
                end = -1; return false;
            }
        }
    }

    /// <summary>Something that completes over frames (a scene load, a web request); Tick is called once a frame until done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity offers completion as the public completed event. Here no member adds to this
        /// private field, so the invoke in Complete never has a listener.
        /// </summary>
        Action<AsyncOperation> onCompleted;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        internal virtual void Tick() { }
        internal void Complete()
        {
            if (isDone) return;
            progress = 1f; isDone = true;
            var c = onCompleted; onCompleted = null;
            try { c?.Invoke(this); } catch (Exception e) { EngineLoop.Report(e); }
        }
    }
}
