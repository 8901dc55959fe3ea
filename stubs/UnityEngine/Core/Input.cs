// Stand-in for Unity's engine (Input, KeyCode, Time): written from the project's callers, not Unity's code.
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Keys, mouse buttons, axes and the mouse position; the start sets them, the scripts read them.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releasedThisFrame = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return releasedThisFrame.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return pressedThisFrame.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return releasedThisFrame.Contains(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        // ---- set by the start ----

        /// <summary>Presses or releases a key (mouse buttons are Mouse0..Mouse2) from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressedThisFrame.Add(key);
            else if (!down && held.Remove(key)) releasedThisFrame.Add(key);
        }

        /// <summary>Sets an axis ("Mouse X", "Mouse Y", "Mouse ScrollWheel") for the next frame.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            pressedThisFrame.Clear();
            releasedThisFrame.Clear();
            axes.Clear();
        }
    }

    /// <summary>Time follows the real clock, scaled by timeScale.</summary>
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static float lastReal;
        static float frameDelta;
        internal static bool inFixedStep;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame()
        {
            float now = realtimeSinceStartup;
            unscaledDeltaTime = Mathf.Min(now - lastReal, 0.3333333f);
            lastReal = now;
            frameDelta = unscaledDeltaTime * timeScale;
            time += frameDelta;
            unscaledTime += unscaledDeltaTime;
            frameCount++;
        }
    }
}
