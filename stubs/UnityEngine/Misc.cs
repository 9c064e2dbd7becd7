// Part of the stand-in for the Unity engine: Debug, Gizmos, LayerMask, UnityException and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Logs to the console: Log and LogWarning to standard output, LogError and LogException to standard error.</summary>
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        public static int BreakCount { get; private set; }

        static void Write(string level, object message, Object context)
        {
            if (!unityLogger.logEnabled) return;
            var text = "[" + level + "] " + (message ?? "Null") + (ReferenceEquals(context, null) ? "" : " (" + context.name + ")");
            if (level == "Error" || level == "Exception") Console.Error.WriteLine(text); else Console.Out.WriteLine(text);
        }
        public static void Log(object message) => Write("Log", message, null);
        public static void Log(object message, Object context) => Write("Log", message, context);
        public static void LogWarning(object message) => Write("Warning", message, null);
        public static void LogWarning(object message, Object context) => Write("Warning", message, context);
        public static void LogError(object message) => Write("Error", message, null);
        public static void LogError(object message, Object context) => Write("Error", message, context);
        public static void LogException(Exception e) => Write("Exception", e, null);
        /// <summary>
        /// Both methods draw nothing and ignore all their arguments here, whereas Unity draws the
        /// line or ray in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
        /// <summary>Would pause the editor; here it is only counted.</summary>
        public static void Break() => BreakCount++;
    }

    public interface ILogger { bool logEnabled { get; set; } }
    sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    /// <summary>Nothing is drawn; the colour is kept and lines are counted.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static int LinesDrawn { get; private set; }
        public static void DrawLine(Vector3 from, Vector3 to) => LinesDrawn++;
    }

    /// <summary>Layers by a fixed name table: the engine's built-in ones and the ones the game uses.</summary>
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI"; names[8] = "BuyFor";
        }
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default", "FrontUI" };
        /// <summary>
        /// IDs here are positions in this two-name list, while Unity's sorting layer IDs are
        /// separate unique numbers rather than list positions.
        /// </summary>
        public static int NameToID(string name) { int i = names.IndexOf(name); return i < 0 ? 0 : i; }
        public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    /// <summary>
    /// These three constructors drop their argument. Unity's HeaderAttribute, TooltipAttribute and
    /// RangeAttribute keep it in public readonly fields (header, tooltip, min and max).
    /// </summary>
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
