// Stand-in for InControl's InputManager, InputDevice, InputControlType and InControlManager (the InControl plug-in is not available here): no pad is attached here (the host has no pad command), so the active device is one named "None" on which nothing is pressed.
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
        public static InputDevice ActiveDevice { get; } = new InputDevice("None");
    }

    public class InputDevice
    {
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

        // No pad is attached (see the header): no control is pressed, now or in the previous frame.
        internal float GetValue(InputControlType type, bool lastFrame)
        {
            return 0f;
        }
    }

    /// <summary>
    /// Empty here: unlike InControl's manager, it sets up no input when enabled, and
    /// enableNativeInput is only stored.
    /// </summary>
    public class InControlManager : MonoBehaviour
    {
        public bool enableNativeInput;
    }
}
