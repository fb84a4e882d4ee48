// Stand-in for UnityEngine.UI's controls (Unity is not available here): Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, InputField, Dropdown (nothing is drawn: an option's image is not kept, and selecting a control has nothing to do, no keyboard focus is shown).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { ColorTint }
        public bool interactable { get; set; } = true;
        public Transition transition { get; set; }
        public ColorBlock colors { get; set; }
        public Image image { get { return GetComponent<Image>(); } }
        public void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        readonly ButtonClickedEvent clicked = new ButtonClickedEvent();
        /// <summary>
        /// Unity's Button invokes this event when it is clicked or submitted, but nothing in this
        /// stub ever invokes it, so its listeners run only when a caller calls onClick.Invoke()
        /// itself.
        /// </summary>
        public ButtonClickedEvent onClick { get { return clicked; } }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        readonly ToggleEvent changed = new ToggleEvent();
        bool on;
        public ToggleEvent onValueChanged { get { return changed; } }
        public ToggleGroup group { get; set; }

        // Turning a toggle on turns the other active toggles of its group off.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (on && group != null)
                    foreach (Toggle t in FindObjectsOfType<Toggle>())
                        if (t != this && t.group == group) t.isOn = false;
                changed.Invoke(on);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        readonly SliderEvent changed = new SliderEvent();
        float min, max = 1, current;
        public SliderEvent onValueChanged { get { return changed; } }
        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }

        void Set(float v)
        {
            if (v < min) v = min;
            else if (v > max) v = max;
            if (v == current) return;
            current = v;
            changed.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        float position;
        public float value { get { return position; } set { position = value < 0 ? 0 : value > 1 ? 1 : value; } }
    }

    public class InputField : Selectable
    {
        string content = "";
        public string text { get { return content; } set { content = value ?? ""; } }
        public void ActivateInputField() { Select(); }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            internal readonly string text;
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) : this(text) { }
        }
        public class DropdownEvent : UnityEvent<int> { }
        readonly DropdownEvent changed = new DropdownEvent();
        List<OptionData> list = new List<OptionData>();
        int selected;
        public DropdownEvent onValueChanged { get { return changed; } }
        public List<OptionData> options { get { return list; } }

        public int value
        {
            get { return selected; }
            set
            {
                if (value == selected || list.Count == 0) return;
                selected = value < 0 ? 0 : value >= list.Count ? list.Count - 1 : value;
                RefreshShownValue();
                changed.Invoke(selected);
            }
        }

        // Shows the chosen option in the caption (the first Text under the dropdown).
        public void RefreshShownValue()
        {
            Text caption = GetComponentInChildren<Text>();
            if (caption == null) return;
            caption.text = list.Count == 0 ? "" : list[selected < list.Count ? selected : list.Count - 1].text ?? "";
        }
    }
}
