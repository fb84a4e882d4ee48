// Stand-in for InControl's BindingSource, KeyBindingSource, the pad binding source and Key (the InControl plug-in is not available here): keys read UnityEngine.Input, pad controls read InputManager.ActiveDevice.
using System;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// Only these nine keys exist in this stub, so any other key, a letter for instance, can be
    /// neither bound nor parsed; InControl's own Key enum covers the whole keyboard.
    /// </summary>
    public enum Key
    {
        Escape = (int)KeyCode.Escape,
        PadEnter = (int)KeyCode.KeypadEnter,
        Tab = (int)KeyCode.Tab,
        Home = (int)KeyCode.Home,
        End = (int)KeyCode.End,
        LeftArrow = (int)KeyCode.LeftArrow,
        RightArrow = (int)KeyCode.RightArrow,
        UpArrow = (int)KeyCode.UpArrow,
        DownArrow = (int)KeyCode.DownArrow
    }

    public abstract class BindingSource
    {
        public abstract string Name { get; }
        public abstract string DeviceName { get; }

        internal abstract float GetValue(bool lastFrame);

        public static bool operator ==(BindingSource a, BindingSource b)
        {
            return a is null ? b is null : !(b is null) && a.DeviceName == b.DeviceName && a.Name == b.Name;
        }

        public static bool operator !=(BindingSource a, BindingSource b)
        {
            return !(a == b);
        }

        // Reads "device:control" as written by PlayerActionSet.Save; null for anything else.
        internal static BindingSource Parse(string text)
        {
            string[] parts = text.Split(':');
            if (parts.Length != 2)
            {
                return null;
            }
            if (parts[0] == KeyBindingSource.Keyboard && Enum.TryParse(parts[1], out Key key))
            {
                return new KeyBindingSource(key);
            }
            if (parts[0] == DeviceBindingSource.Controller && Enum.TryParse(parts[1], out InputControlType control))
            {
                return new DeviceBindingSource(control);
            }
            return null;
        }
    }

    public class KeyBindingSource : BindingSource
    {
        internal const string Keyboard = "Keyboard";
        readonly Key key;

        public KeyBindingSource(Key key)
        {
            this.key = key;
        }

        public override string Name => key.ToString();
        public override string DeviceName => Keyboard;

        internal override float GetValue(bool lastFrame)
        {
            KeyCode code = (KeyCode)key;
            bool down = lastFrame ? Input.GetKeyUp(code) || (Input.GetKey(code) && !Input.GetKeyDown(code)) : Input.GetKey(code);
            return down ? 1f : 0f;
        }
    }

    class DeviceBindingSource : BindingSource
    {
        internal const string Controller = "Controller";
        readonly InputControlType control;

        internal DeviceBindingSource(InputControlType control)
        {
            this.control = control;
        }

        public override string Name => control.ToString();
        public override string DeviceName => Controller;

        internal override float GetValue(bool lastFrame)
        {
            return InputManager.ActiveDevice.GetValue(control, lastFrame);
        }
    }
}
