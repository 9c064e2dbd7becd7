// Part of the stand-in for the Unity engine: Input holds what the caller (host or test) sets; Down/Up last for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The keys the game reads: Escape is the device's back key.</summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly List<Touch> touchList = new List<Touch>();
        static Vector3 mouse;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get => mouse; set => mouse = value; }
        public static Vector2 mouseScrollDelta { get; set; }

        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];

        /// <summary>Moves the mouse to position and presses or releases the button (Down/Up hold for the next frame only).</summary>
        public static void SetMouse(Vector3 position, bool pressed, int button = 0)
        {
            mouse = position;
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>Presses key: GetKeyDown is true for the next frame only.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }
        /// <summary>Sets the touches of the next frame. After the frame, Began/Moved touches become Stationary and Ended/Canceled ones go.</summary>
        public static void SetTouches(params Touch[] t) { touchList.Clear(); touchList.AddRange(t); }
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase, Vector2 delta = default)
        {
            touchList.RemoveAll(x => x.fingerId == fingerId);
            touchList.Add(new Touch { fingerId = fingerId, position = position, rawPosition = position, deltaPosition = delta, phase = phase, tapCount = 1, deltaTime = Time.unscaledDeltaTime });
        }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
            keysDown.Clear();
            mouseScrollDelta = Vector2.zero;
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++) { var t = touchList[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touchList[i] = t; }
        }

        internal static void ResetAll()
        {
            Array.Clear(held, 0, 3); touchList.Clear(); mouse = Vector3.zero;
            EndFrame();
        }
    }
}
