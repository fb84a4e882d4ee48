/*
 * Shows one PreviewAvailableEnum option as an image and a toggle. When the toggle turns on, it
 * passes that value to the stored callback; turning it off reports nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PreviewSelectorPrefab : MonoBehaviour
{

    public Toggle toggle;
    public Image image;
    Action<PreviewAvailableEnum> delegateAction;
    PreviewAvailableEnum previewValue;

    public void LoadPreview(PreviewAvailableEnum enumValue, Action<PreviewAvailableEnum> onPreviewChangedAction)
    {
        this.delegateAction = onPreviewChangedAction;
        this.previewValue = enumValue;
        image.sprite = Resources.Load<Sprite>(PreviewWorkshopUtils.getLocalPathForPreview(enumValue));
        toggle.isOn = false;
        // The toggle is reset to off while the old listener is still attached. That listener
        // ignores false, so no stale callback runs, and clearing it here stops handlers from
        // piling up when the prefab is reloaded.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener((isOn) => { OnValueChange(toggle.isOn); });
    }

    public void OnValueChange(bool value)
    {
        if (value) delegateAction(previewValue);
    }
}
