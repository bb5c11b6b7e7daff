// Stand-in for InControl's player actions: actions bound to keys and gamepad controls, read from them once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// Only these fifteen keys can be bound in this stub; InControl's own Key enum has many more.
    /// </summary>
    public enum Key { A, D, E, Q, S, W, Tab, Space, Return, Escape, Control, UpArrow, DownArrow, LeftArrow, RightArrow }

    // Why a binding listened for is turned down; no binding is listened for here.
    public enum BindingSourceRejectionType { }

    public abstract class BindingSource
    {
        public abstract string Name { get; }
        public abstract string DeviceName { get; }

        internal abstract float GetValue(InputDevice device);

        public override bool Equals(object other) => other is BindingSource source && source.GetType() == GetType() && source.Name == Name;

        public override int GetHashCode() => Name.GetHashCode();

        public static bool operator ==(BindingSource a, BindingSource b) => Equals(a, b);

        public static bool operator !=(BindingSource a, BindingSource b) => !Equals(a, b);
    }

    public class KeyBindingSource : BindingSource
    {
        readonly Key key;

        public KeyBindingSource(Key key)
        {
            this.key = key;
        }

        public override string Name => key.ToString();
        public override string DeviceName => "Keyboard";

        internal override float GetValue(InputDevice device)
        {
            bool down = key == Key.Control
                ? Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)
                : Input.GetKey((KeyCode)Enum.Parse(typeof(KeyCode), key.ToString()));
            return down ? 1f : 0f;
        }
    }

    public class DeviceBindingSource : BindingSource
    {
        readonly InputControlType control;

        public DeviceBindingSource(InputControlType control)
        {
            this.control = control;
        }

        public override string Name => control.ToString();
        public override string DeviceName => "Controller";

        internal override float GetValue(InputDevice device) => device.GetValue(control);
    }

    public class BindingListenOptions
    {
        public bool IncludeUnknownControllers;
        public int MaxAllowedBindings;
        public bool UnsetDuplicateBindingsOnSet;
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        public Action<PlayerAction, BindingSource> OnBindingAdded;
        public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
    }

    public class PlayerAction
    {
        const float FirstRepeatDelay = 0.8f;
        const float RepeatDelay = 0.1f;

        readonly PlayerActionSet owner;
        readonly List<BindingSource> bindings = new List<BindingSource>();
        bool state;
        bool lastState;
        float nextRepeatTime;

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            this.owner = owner;
        }

        public string Name { get; }
        public float Value { get; private set; }
        /// <summary>
        /// RawValue is just Value in this stub, whereas InControl's RawValue is the reading before
        /// its own processing.
        /// </summary>
        public float RawValue => Value;
        public bool IsPressed => state;
        public bool WasPressed => state && !lastState;
        public bool WasReleased => !state && lastState;
        public bool WasRepeated { get; private set; }

        public void AddDefaultBinding(Key key) => bindings.Add(new KeyBindingSource(key));

        public void AddDefaultBinding(InputControlType control) => bindings.Add(new DeviceBindingSource(control));

        // Listening for a new binding never starts here, so there is none to stop.
        public void StopListeningForBinding()
        {
        }

        internal void Update(InputDevice device)
        {
            float value = 0f;
            foreach (var binding in bindings)
            {
                // Each binding here gives only 0 or 1, so Value is always 0 or 1, unlike
                // InControl, where analog sticks and triggers give values in between.
                float bound = binding.GetValue(device);
                if (bound > 0f && binding is DeviceBindingSource)
                {
                    owner.LastDeviceStyle = device.DeviceStyle;
                }
                value = Mathf.Max(value, bound);
            }
            Value = value;
            lastState = state;
            state = value > 0f;
            WasRepeated = false;
            float now = Time.realtimeSinceStartup;
            if (WasPressed)
            {
                nextRepeatTime = now + FirstRepeatDelay;
            }
            else if (state && now >= nextRepeatTime)
            {
                WasRepeated = true;
                nextRepeatTime = now + RepeatDelay;
            }
        }
    }

    public class PlayerTwoAxisAction
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;
        bool state;
        bool lastState;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        public float StateThreshold { get; set; }
        public float X { get; private set; }
        public float Y { get; private set; }
        public Vector2 Value => new Vector2(X, Y);
        public bool IsPressed => state;
        public bool WasPressed => state && !lastState;

        internal void Update()
        {
            X = positiveX.Value - negativeX.Value;
            Y = positiveY.Value - negativeY.Value;
            lastState = state;
            state = Value.magnitude > StateThreshold;
        }
    }

    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();
        readonly List<PlayerTwoAxisAction> twoAxisActions = new List<PlayerTwoAxisAction>();

        protected PlayerActionSet()
        {
            InputManager.Attach(this);
        }

        public BindingListenOptions ListenOptions { get; } = new BindingListenOptions();
        public InputDeviceStyle LastDeviceStyle { get; internal set; }
        public InputDevice ActiveDevice => InputManager.ActiveDevice;

        protected PlayerAction CreatePlayerAction(string name)
        {
            var action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            var action = new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
            twoAxisActions.Add(action);
            return action;
        }

        public void Destroy() => InputManager.Detach(this);

        internal void Update(InputDevice device)
        {
            foreach (var action in actions)
            {
                action.Update(device);
            }
            foreach (var action in twoAxisActions)
            {
                action.Update();
            }
        }
    }
}
