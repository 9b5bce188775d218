// Stand-in for Unity's Input: reads what the host feeds for the current frame (touches, mouse button 0, keys).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        // What the host has set for this frame.
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static Touch[] touches => currentTouches.ToArray();
        public static int touchCount => currentTouches.Length;
        public static Touch GetTouch(int index) => currentTouches[index];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => keysDown.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => keysHeld.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => keysUp.Contains(KeyCode.Mouse0 + button);

        // Virtual buttons and axes come from the game's input settings file (InputManager.txt).
        public static bool GetButtonDown(string name) => InputSettings.Keys(name).Any(keysDown.Contains);
        /// <summary>
        /// A button name missing from the settings gives no keys and so false here, while Unity
        /// throws an ArgumentException for a button that is not set up.
        /// </summary>
        public static bool GetButton(string name) => InputSettings.Keys(name).Any(keysHeld.Contains);
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : InputSettings.Axis(name, keysHeld);
        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity, whose GetAxis eases keyboard
        /// input toward its target over several frames.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);

        internal static void Clear()
        {
            keysDown.Clear(); keysHeld.Clear(); keysUp.Clear(); axes.Clear();
            currentTouches = new Touch[0];
        }
    }
}
