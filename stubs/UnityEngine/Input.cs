// Stand-in for the Unity engine, which is not rebuilt here: input, cursor, time and the log.
// The host sets the input for each frame (see Host).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Backspace, Return, Alpha1, Alpha2, Alpha3, Alpha4, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = "";

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Time
    {
        internal static double now;

        /// <summary>
        /// Fixed at 0.02 seconds per frame, where Unity reports the measured, time-scaled length of
        /// the last frame; unscaledDeltaTime below is fixed the same way.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float unscaledDeltaTime { get { return 0.02f; } }
        internal static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }

        // An editor aid: nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
