/*
 * Shows the tooltip while the pointer is over this image, only if hoverEnabled is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageWithTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject tooltip;
    public bool hoverEnabled = true;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (hoverEnabled)
        {
            tooltip.SetActive(true);
        }
    }

    /// <summary>
    /// Exit hides the tooltip even when hoverEnabled is false.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.SetActive(false);
    }
}
