/*
 * Lets the gamepad bumpers move a single selection through a list of selector objects, each placed
 * under a CustomButton parent. While a focused popup is open or no gamepad is present, LateUpdate
 * returns without touching anything. If any listed button's parent is inactive or locked, it hides
 * the LB/RB hints and stops there. Otherwise it shows the hints and moves the selection when a
 * bumper is pressed. selectPrevious and selectNext wrap selectedIndex around the list, then call
 * refreshSelection to mark the matching entry active and selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class CampaignButtonsForGamePad : MonoBehaviour
{
    public GameObject buttonLB, buttonRB;
    public int selectedIndex;
    public List<GameObject> buttonSelectorList;

    private void Start()
    {

    }

    void LateUpdate()
    {
        if (RaycastDetector.isAnyPopupWithFocusOpened(this.gameObject) || !DevUtils.hasAGamePad()) return;

        for (int i = 0; i < buttonSelectorList.Count; i++)
        {

            // One inactive or locked parent is enough to disable bumper navigation for the whole
            // set.
            if (!buttonSelectorList[i].transform.parent.gameObject.activeInHierarchy)
            {
                buttonLB.SetActive(false);
                buttonRB.SetActive(false);
                return;
            }else
            {
                if(buttonSelectorList[i].transform.parent.GetComponent<CustomButton>().isLocked)
                {
                    buttonLB.SetActive(false);
                    buttonRB.SetActive(false);
                    return;
                }
            }
        }

        buttonLB.SetActive(true);
        buttonRB.SetActive(true);

        if (PlayerBindings.Instance.bindings.leftBumper.WasPressed)
        {
            selectPrevious();


        }

        if (PlayerBindings.Instance.bindings.rightBumper.WasPressed)
        {
            selectNext();

        }

    }

    public void selectPrevious()
    {

        Debug.Log("Select previous");
        selectedIndex--;
        // Wraps backwards: with 4 entries, index 0 becomes -1 and is then set to 3.
        if (selectedIndex < 0)
        {
            selectedIndex = buttonSelectorList.Count - 1;
        }

        refreshSelection();
    }

    public void selectNext()
    {
        Debug.Log("Select next");
        selectedIndex++;
        // Wraps forwards: with 4 entries, index 3 becomes 4, which is above 3, so it resets to 0.
        if (selectedIndex > (buttonSelectorList.Count - 1))
        {
            selectedIndex = 0;
        }

        refreshSelection();
    }

    public void refreshSelection()
    {
        Debug.Log("Refresh selection");

        for (int i = 0; i < buttonSelectorList.Count; i++)
        {
            // If selectedIndex lies outside 0..Count-1, for example an out-of-range value set in
            // the inspector, no entry matches and every entry ends up deselected.
            if (i == selectedIndex)
            {
                buttonSelectorList[i].SetActive(true);
                buttonSelectorList[i].transform.parent.GetComponent<CustomButton>().isSelected = true;
            }
            else
            {
                buttonSelectorList[i].SetActive(false);
                buttonSelectorList[i].transform.parent.GetComponent<CustomButton>().isSelected = false;
            }

        }
        
    }


}
