// Stand-in for InControl's OneAxisInputControl and TwoAxisInputControl (the InControl plug-in is not available here): pressed = value over the state threshold, now and in the previous frame.
using System;

namespace InControl
{
    public class OneAxisInputControl
    {
        internal Func<bool, float> read;
        internal Func<float> threshold = () => 0f;

        public bool IsPressed => IsOver(false);
        public bool WasPressed => IsOver(false) && !IsOver(true);
        public bool WasReleased => !IsOver(false) && IsOver(true);

        bool IsOver(bool lastFrame) => Math.Abs(read(lastFrame)) > threshold();

        public static implicit operator bool(OneAxisInputControl control) => control.IsPressed;
    }

    public class TwoAxisInputControl
    {
        readonly Func<bool, (float x, float y)> read;
        (float x, float y) value, lastValue;

        public float StateThreshold;
        public OneAxisInputControl Up { get; }
        public OneAxisInputControl Down { get; }
        public OneAxisInputControl Left { get; }
        public OneAxisInputControl Right { get; }

        public TwoAxisInputControl() : this(null) { }

        internal TwoAxisInputControl(Func<bool, (float x, float y)> source)
        {
            read = source ?? (last => last ? lastValue : value);
            Up = Side(v => v.y);
            Down = Side(v => -v.y);
            Left = Side(v => -v.x);
            Right = Side(v => v.x);
        }

        OneAxisInputControl Side(Func<(float x, float y), float> pick)
        {
            return new OneAxisInputControl { read = last => Math.Max(0f, pick(read(last))), threshold = () => StateThreshold };
        }

        // Takes the other control's direction as this frame's value (no smoothing over deltaTime here).
        public void Filter(TwoAxisInputControl control, float deltaTime)
        {
            lastValue = value;
            value = control.read(false);
        }
    }
}
