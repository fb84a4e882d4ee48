/*
 * Pairs two sliders: loadValue sets both to a baseline, loadNewValue moves only the value slider,
 * and resetValue copies the baseline back into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DRDubbleSlider : MonoBehaviour {

    public Slider valueSlider;
    public Slider initialValue;

    public void loadValue(int value) {
        valueSlider.value = value;
        initialValue.value = value;
    }

    public void loadNewValue(int value) {
        valueSlider.value = value;
    }

    public void resetValue() {
        valueSlider.value = initialValue.value;
    }
}
