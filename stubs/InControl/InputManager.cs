// Stand-in for InControl's InputManager and InputDevice: the keyboard/mouse and one gamepad, updated on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using InControl.UnityDeviceProfiles;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Back, Start, Select, Menu, Pause, Options, View, Plus, Minus, LeftSL,
    }

    public enum InputDeviceClass { Unknown, Keyboard, Controller }

    public enum InputDeviceStyle { Unknown, XboxOne }

    public class InputDevice
    {
        HashSet<InputControlType> pressed = new HashSet<InputControlType>();
        HashSet<InputControlType> lastPressed = new HashSet<InputControlType>();
        float vibration;

        internal InputDevice(string name, InputDeviceClass deviceClass, InputDeviceStyle deviceStyle)
        {
            Name = name;
            DeviceClass = deviceClass;
            DeviceStyle = deviceStyle;
        }

        public string Name { get; }
        public InputDeviceClass DeviceClass { get; }
        public InputDeviceStyle DeviceStyle { get; }

        public bool AnyButtonWasPressed => pressed.Any(control => !lastPressed.Contains(control));

        public void Vibrate(float intensity)
        {
            vibration = intensity;
        }

        public void StopVibration()
        {
            vibration = 0f;
        }

        internal float GetValue(InputControlType control) => pressed.Contains(control) ? 1f : 0f;

        // Takes the controls held from now to the next update.
        internal void Update(HashSet<InputControlType> held)
        {
            lastPressed = pressed;
            pressed = new HashSet<InputControlType>(held);
        }
    }

    public static class InputManager
    {
        static readonly InputDevice keyboard = new InputDevice("Keyboard/Mouse", InputDeviceClass.Keyboard, InputDeviceStyle.Unknown);
        static InputDevice gamepad = new InputDevice(GamepadProfile.Name, InputDeviceClass.Controller, GamepadProfile.DeviceStyle);
        static readonly HashSet<InputControlType> gamepadPresses = new HashSet<InputControlType>();
        static readonly List<PlayerActionSet> playerActionSets = new List<PlayerActionSet>();
        static bool gamepadAttached;

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;
        public static event Action<InputDevice> OnActiveDeviceChanged;

        public static InputDevice ActiveDevice { get; private set; } = keyboard;

        /// <summary>The player's `pad CONTROL` line: the gamepad's control is pressed on the next frame and released on the one after;
        /// the gamepad is then attached (the first time) and the active device.</summary>
        public static void PressGamepadControl(InputControlType control)
        {
            gamepadPresses.Add(control);
            // Unity's own input sees the gamepad's A as joystick button 0
            if (control == InputControlType.Action1) Input.Press(KeyCode.JoystickButton0);
        }

        internal static void Attach(PlayerActionSet playerActionSet) => playerActionSets.Add(playerActionSet);

        internal static void Detach(PlayerActionSet playerActionSet) => playerActionSets.Remove(playerActionSet);

        // With the engine's reset: no device attached, no action set, no listener, as at a fresh start.
        internal static void Reset()
        {
            gamepad = new InputDevice(GamepadProfile.Name, InputDeviceClass.Controller, GamepadProfile.DeviceStyle);
            gamepadPresses.Clear();
            playerActionSets.Clear();
            gamepadAttached = false;
            ActiveDevice = keyboard;
            OnDeviceAttached = OnDeviceDetached = OnActiveDeviceChanged = null;
        }

        // Each frame, with Unity's input, before any script's Update.
        internal static void Update()
        {
            gamepad.Update(gamepadPresses);
            gamepadPresses.Clear();
            if (gamepad.AnyButtonWasPressed)
            {
                if (!gamepadAttached)
                {
                    gamepadAttached = true;
                    OnDeviceAttached?.Invoke(gamepad);
                }
                SetActiveDevice(gamepad);
            }
            else if (Input.anyKeyDown)
            {
                SetActiveDevice(keyboard);
            }
            foreach (var playerActionSet in playerActionSets.ToList())
            {
                playerActionSet.Update(ActiveDevice);
            }
        }

        static void SetActiveDevice(InputDevice device)
        {
            if (ActiveDevice == device) return;
            ActiveDevice = device;
            OnActiveDeviceChanged?.Invoke(device);
        }
    }
}

namespace InControl.UnityDeviceProfiles
{
    // The profile the one gamepad is made from.
    public static class GamepadProfile
    {
        public const string Name = "Gamepad";
        public const InputDeviceStyle DeviceStyle = InputDeviceStyle.XboxOne;
    }
}
