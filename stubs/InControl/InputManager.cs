// Stand-in for InControl's InputManager, InputDevice, InputControlType and InControlManager (the InControl plug-in is not available here): the active device is a pad that the host attaches and sets (AttachPad, SetControlValue), else a device named "None" with nothing pressed.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        Action1, Action2, Action3, Action4,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger,
        Start, ButtonStart
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; private set; } = new InputDevice("None");

        // For the host: plugs in a pad by that name; it becomes the active device.
        public static InputDevice AttachPad(string name)
        {
            ActiveDevice = new InputDevice(name);
            return ActiveDevice;
        }
    }

    public class InputDevice
    {
        class Control { public float value, seen, last; public int frame = -1; }

        readonly Dictionary<InputControlType, Control> controls = new Dictionary<InputControlType, Control>();

        public string Name { get; }
        public TwoAxisInputControl Direction { get; }

        internal InputDevice(string name)
        {
            Name = name;
            Direction = new TwoAxisInputControl(last =>
            {
                float x = GetValue(InputControlType.DPadRight, last) - GetValue(InputControlType.DPadLeft, last);
                float y = GetValue(InputControlType.DPadUp, last) - GetValue(InputControlType.DPadDown, last);
                if (x == 0f && y == 0f)
                {
                    x = GetValue(InputControlType.LeftStickRight, last) - GetValue(InputControlType.LeftStickLeft, last);
                    y = GetValue(InputControlType.LeftStickUp, last) - GetValue(InputControlType.LeftStickDown, last);
                }
                return (x, y);
            });
        }

        // For the host: sets one control of this pad (0 = released, 1 = fully pressed or pushed); it holds until set again.
        public void SetControlValue(InputControlType control, float value)
        {
            Get(control).value = value;
        }

        // The value now, or as last seen in an earlier frame (so a change counts as new in the first frame that reads it).
        internal float GetValue(InputControlType type, bool lastFrame)
        {
            Control control = Get(type);
            if (control.frame != Time.frameCount)
            {
                control.last = control.seen;
                control.frame = Time.frameCount;
            }
            control.seen = control.value;
            return lastFrame ? control.last : control.value;
        }

        Control Get(InputControlType type)
        {
            if (!controls.TryGetValue(type, out Control control))
            {
                control = new Control();
                controls[type] = control;
            }
            return control;
        }
    }

    public class InControlManager : MonoBehaviour
    {
        public bool enableNativeInput;
    }
}
