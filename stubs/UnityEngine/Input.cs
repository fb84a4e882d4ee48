// Stand-in for UnityEngine's Input, KeyCode and Touch (Unity is not available here): keys and mouse buttons hold what the host sets (its key command); nothing is pressed by default, and the host sets no touches, axes or mouse position, so there are no touches, axes read 0 and the mouse stays at (0, 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Return, Escape, Space, Tab, Home, End, A, C, D, E, F, G, N, P, Q, R, S, T, W, Z,
        Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, AltGr,
        RightCommand, RightApple, LeftCommand, LeftApple, LeftWindows, RightWindows,
        Mouse0, Mouse1, Mouse2
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), releasing = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // The key is held and down during the next frame, and released (up) in the frame after.
        internal static void PressForOneFrame(KeyCode key) { held.Add(key); down.Add(key); releasing.Add(key); }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode key in releasing) { held.Remove(key); up.Add(key); }
            releasing.Clear();
        }
    }
}
