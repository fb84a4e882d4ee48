using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DisplayTooltipWithY : MonoBehaviour
{
    public ImageWithTooltip imageWithTooltip;
    public GameObject buttonY;
    public GameObject fightSceneSpellInfo; // Special case of info during combat

    // Update is called once per frame
    void LateUpdate()
    {
        if (!DevUtils.hasAGamePad())
        {
            // Without a gamepad, the Y hint is hidden and the tooltip is left to pointer hover.
            buttonY.SetActive(false);
            return;
        }
        // Always enable and disabled based on tooltip state
        buttonY.SetActive(imageWithTooltip.gameObject.activeInHierarchy);
        // Disabled the y button if spell info during combat is open because it cause issues
        if (fightSceneSpellInfo != null && fightSceneSpellInfo.activeInHierarchy)
        {
            // The tooltip is also forced closed, so it cannot stay open behind the spell info.
            buttonY.SetActive(false);
            imageWithTooltip.tooltip.SetActive(false);
            return;
        }

        // Y toggles the tooltip. Because this comes after the returns above, a Y press is ignored
        // while spell info is open.
        if (PlayerBindings.Instance.bindings.Y.WasPressed)
        {
            if (imageWithTooltip.tooltip.activeSelf)
            {
                imageWithTooltip.tooltip.SetActive(false);
            }
            else
            {
                imageWithTooltip.tooltip.SetActive(true);
            }
        }
    }
}
