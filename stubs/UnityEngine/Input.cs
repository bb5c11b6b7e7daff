// Stand-in for UnityEngine.Input: the keyboard and mouse, driven by the player's `key` lines; the gamepad's joystick buttons, pressed by InControl's `pad` line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33, Quote = 39,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<KeyCode> toPress = new List<KeyCode>(), toRelease = new List<KeyCode>();

        /// <summary>The player's `key` line: the key goes down in the next frame and up in the one after.</summary>
        public static void Press(KeyCode key) => toPress.Add(key);

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in toRelease) { held.Remove(k); up.Add(k); }
            toRelease.Clear();
            foreach (var k in toPress) { held.Add(k); down.Add(k); toRelease.Add(k); }
            toPress.Clear();
        }
        internal static void EndFrame() { }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); toPress.Clear(); toRelease.Clear(); mousePosition = Vector3.zero; }

        public static Vector3 mousePosition { get; set; }
        // the keyboard and mouse only: the gamepad's use is InControl's to tell
        public static bool anyKey => held.Any(k => k < KeyCode.JoystickButton0);
        public static bool anyKeyDown => down.Any(k => k < KeyCode.JoystickButton0);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// Button names are fixed here instead of being read from the Input Manager. Submit is
        /// Return or JoystickButton0, Cancel is Escape, and any other name returns false, where
        /// Unity throws an ArgumentException for a button that is not set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Submit" ? GetKeyDown(KeyCode.Return) || GetKeyDown(KeyCode.JoystickButton0) : buttonName == "Cancel" && GetKeyDown(KeyCode.Escape);
        public static int touchCount => 0;
    }
}
