using UnityEngine;

namespace InControl
{
    // The game's helpers over Unity's Input: the keyboard and mouse, and which of them or the gamepad is in use.
    public static class InputUtils
    {
        /// <summary>
        /// Each value is Unity's mouse button number and is cast straight to int. LEFT and
        /// LeftButton are other names for Left, so all three read button 0.
        /// </summary>
        public enum MouseButton
        {
            Left = 0,
            Right = 1,
            LEFT = Left,
            LeftButton = Left,
        }

        public static bool anyKey => Input.anyKey;

        public static bool anyKeyDown => Input.anyKeyDown;

        public static bool GetMouseButton(MouseButton button)
        {
            return Input.GetMouseButton((int)button);
        }

        public static bool GetMouseButtonDown(MouseButton button)
        {
            return Input.GetMouseButtonDown((int)button);
        }

        public static bool GetMouseButtonUp(MouseButton button)
        {
            return Input.GetMouseButtonUp((int)button);
        }

        public static Vector2 GetMousePosition()
        {
            // Input.mousePosition is a Vector3, and its z is dropped in the conversion to Vector2.
            return Input.mousePosition;
        }

        public static bool GetKeyLegacy(KeyCode key)
        {
            return Input.GetKey(key);
        }

        public static bool GetKeyDownLegacy(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        // The keyboard or mouse is in use: a key or mouse button went down this frame.
        public static bool IsMouseControl()
        {
            // A press counts as keyboard or mouse only when the gamepad did not also press this
            // frame. When both press, the gamepad wins.
            return Input.anyKeyDown && !IsNotMouseControl();
        }

        // The gamepad is in use: it is the active device and one of its controls went down this frame.
        public static bool IsNotMouseControl()
        {
            return InputManager.ActiveDevice.DeviceClass == InputDeviceClass.Controller && InputManager.ActiveDevice.AnyButtonWasPressed;
        }

        // Wakes touch input; the stand-in engine has no touch screen (Input.touchCount stays 0), so there is none to wake.
        public static void AwalkTouch()
        {
        }
    }
}
