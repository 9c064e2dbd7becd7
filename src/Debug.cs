/*
 * A thin wrapper over UnityEngine.Debug whose calls forward only while isDebugBuild is true.
 * isDebugBuild always returns false, so Log, LogWarning, DrawLine, DrawRay, Assert and Break do
 * nothing, while both LogError overloads always forward.
 */
using UnityEngine;
using System;

/// <summary>
/// Plain Debug.Log calls elsewhere resolve to this global-namespace class rather than
/// UnityEngine.Debug, because a type in the global namespace is found before types imported by
/// using directives. Code that must always print writes UnityEngine.Debug in full.
/// </summary>
public static class Debug
{
    public static bool isDebugBuild
    {
        // Hard-wired to false, so every guarded member below is silent.
        get
        {
            return false;
        }
    }

    public static void Log(object message)
    {

        if (isDebugBuild)
        {
            UnityEngine.Debug.Log(message);
        }

    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.Log(message, context);
        }

    }

    /// <summary>
    /// Unlike the other members, this has no isDebugBuild check, so errors reach the Unity console
    /// in every build.
    /// </summary>
    public static void LogError(object message)
    {
        {
            UnityEngine.Debug.LogError(message);
        }
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        {
            UnityEngine.Debug.LogError(message, context);
        }

    }

    public static void LogWarning(object message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message.ToString());
        }

    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message.ToString(), context);
        }
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0.0f, bool depthTest = true)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
        }
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration = 0.0f, bool depthTest = true)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
        }

    }

    /// <summary>
    /// Raises a plain Exception on a false condition, but only while isDebugBuild is true, so it
    /// never fires as written.
    /// </summary>
    public static void Assert(bool condition)
    {
        if (isDebugBuild)
        {
            if (!condition)
                throw new Exception();
        }
    }

    public static void Break()
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.Break();
        }
    }
}
