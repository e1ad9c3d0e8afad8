// Stand-in for Unity's Input, Touch, KeyCode, Screen; fed by the host through UnityEngine.StandIn.HostInput.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool held, down, up;
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        /// <summary>
        /// Fixed true here; Unity reports whether a mouse is actually present.
        /// </summary>
        public static bool mousePresent => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// Only button 0 ever answers here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int i) => touchList[i];
        public static Touch[] touches => touchList.ToArray();
        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetKeyUp(KeyCode k) => keysUp.Contains(k);
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        /// <summary>
        /// Fixed value here; Unity reports the device's own dpi, or 0 when it is unknown.
        /// </summary>
        public static float dpi => 420;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>Not part of Unity: the host's handle on Input. Down/Up flags last until EndFrame (call it after each frame).</summary>
    public static class HostInput
    {
        /// <summary>Moves the pointer (mouse and finger 0) to a screen point, pressed or not.</summary>
        public static void SetPointer(Vector2 screenPos, bool pressed)
        {
            var last = (Vector2)Input.pointer;
            Input.pointer = screenPos;
            if (pressed && !Input.held) Input.down = true;
            if (!pressed && Input.held) Input.up = true;
            Input.touchList.Clear();
            if (pressed || Input.up)
                Input.touchList.Add(new Touch { position = screenPos, deltaPosition = Input.down ? Vector2.zero : screenPos - last, deltaTime = Time.deltaTime,
                    phase = Input.down ? TouchPhase.Began : Input.up ? TouchPhase.Ended : screenPos == last ? TouchPhase.Stationary : TouchPhase.Moved });
            Input.held = pressed;
        }
        /// <summary>The key is down for one frame (pressed now, released at the end of the next EndFrame).</summary>
        public static void PressKey(KeyCode k) { Input.keys.Add(k); Input.keysDown.Add(k); }
        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void EndFrame()
        {
            Input.down = Input.up = false;
            Input.keysUp.Clear();
            foreach (var k in Input.keysDown) { Input.keys.Remove(k); Input.keysUp.Add(k); }
            Input.keysDown.Clear();
            for (int i = Input.touchList.Count - 1; i >= 0; i--)
            {
                var t = Input.touchList[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) Input.touchList.RemoveAt(i);
                else { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; Input.touchList[i] = t; }
            }
        }
    }
}
