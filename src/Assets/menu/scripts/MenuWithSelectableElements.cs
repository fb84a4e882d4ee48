/*
 * Moves a selection through menu entries with the bound move controls. ReloadNumberOfElements
 * collects active ButtonMenuSelectable entries found directly under gameObjectWithList or one
 * level deeper. Unless the menu is inactive or a focused popup is open, LateUpdate either steps an
 * index through that list with wraparound or jumps to the nearest button in the pressed direction
 * by anchored position. refreshSelectedElement then writes isSelected so that only the entry at
 * currentSelectedItem is on. The index, numberOfElements and childrenList must stay in step, so
 * the list should be reloaded after entries are added, removed or toggled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MenuWithSelectableElements : MonoBehaviour
{
    public GameObject gameObjectWithList;
    public GameObject gameObjectToIgnoreInRaycastDetector;
    /// <summary>
    /// Position of the selected entry among active entries, from 0 to numberOfElements - 1.
    /// </summary>
    public int currentSelectedItem;
    public int numberOfElements;
    public bool isActive = true;
    public bool leftAndRightEnabled;
    public bool bottomAndTopEnabled = true;
    /// <summary>
    /// Step used for left and right moves when moving by index.
    /// </summary>
    public int leftAndRightValue = 1;
    /// <summary>
    /// When true, moves pick the nearest button on screen instead of stepping the index.
    /// </summary>
    public bool moveByGeometry;
    public List<Transform> childrenList = new List<Transform> ();


    public void Start ()
    {
        // The menu's own object is used as the list root when none is assigned.
        if (gameObjectWithList == null) {
            gameObjectWithList = this.gameObject;
        }
        ReloadNumberOfElements ();
    }

    public void LateUpdate ()
    {
        if (!isActive) {
            return;
        }

        if (RaycastDetector.isAnyPopupWithFocusOpened (gameObjectToIgnoreInRaycastDetector)) {
            Debug.Log ("can't move, a popup is open " + this.gameObject.name);
            return;
        }

        if (moveByGeometry) {
            handleMoveWithGeometry ();
        } else {
            handleMoveInList ();
        }

        // A destroyed first entry compares equal to null in Unity, which triggers a rebuild of the
        // list.
        if (childrenList.Count > 0) {
           if (childrenList.ElementAt (0) == null || childrenList.ElementAt (0).transform == null) {
                ReloadNumberOfElements ();
            }
        }
    }

    public void SetAsActive ()
    {
        isActive = true;
        refreshSelectedElement ();
    }

    public void SetAsUnactive ()
    {
        isActive = false;
        refreshSelectedElement ();
    }

    public void handleMoveInList ()
    {
        // Up and down step by one entry, left and right by leftAndRightValue. Every check runs, so
        // pressing two directions in one frame applies both steps.
        if (bottomAndTopEnabled) {
            if (PlayerBindings.Instance.bindings.move.Up.WasPressed) {
                SelectPrevious (1);
            }
            if (PlayerBindings.Instance.bindings.move.Down.WasPressed) {
                SelectNext (1);
            }
        }


        if (leftAndRightEnabled) {

            if (PlayerBindings.Instance.bindings.move.Left.WasPressed) {
                SelectPrevious (leftAndRightValue);
            }
            if (PlayerBindings.Instance.bindings.move.Right.WasPressed) {
                SelectNext (leftAndRightValue);
            }
        }
    }

    public void handleMoveWithGeometry ()
    {
        ButtonMenuSelectable currentSelectedButtonMenu = GetCurrentSelectedItem ();
        ButtonMenuSelectable buttonMenuToSelect = null;
        if (currentSelectedButtonMenu == null) {
            return;
        }
        // Positions come from each button's parent RectTransform, so buttons are expected to sit
        // inside a positioned parent.
        Vector2 selectedPos = currentSelectedButtonMenu.transform.parent.GetComponent<RectTransform> ().anchoredPosition;
        if (bottomAndTopEnabled) {

            // Each direction argument is the sign that the offset of the selection minus the
            // candidate must have: Up passes y = -1, which keeps buttons with a higher anchored y.
            // When several directions are pressed together, the last check wins.
            if (PlayerBindings.Instance.bindings.move.Up.WasPressed) {
                buttonMenuToSelect = GetNearestButton (0, -1, selectedPos);
            }
            if (PlayerBindings.Instance.bindings.move.Down.WasPressed) {
                buttonMenuToSelect = GetNearestButton (0, 1, selectedPos);
            }
        }

        if (leftAndRightEnabled) {
            if (PlayerBindings.Instance.bindings.move.Left.WasPressed) {
                buttonMenuToSelect = GetNearestButton (1, 0, selectedPos);
            }
            if (PlayerBindings.Instance.bindings.move.Right.WasPressed) {
                buttonMenuToSelect = GetNearestButton (-1, 0, selectedPos);
            }
        }

        if (buttonMenuToSelect != null) {
            // The new index is the button's position in GetListOfButtonMenuItems, which counts
            // inactive buttons too.
            currentSelectedButtonMenu.isSelected = false;
            buttonMenuToSelect.isSelected = true;
            int currentIndex = 0;
            foreach (var buttonMenu in GetListOfButtonMenuItems()) {
                if (buttonMenu.isSelected) {
                    currentSelectedItem = currentIndex;
                }
                currentIndex++;
            }
            Debug.Log ("new currentSelectedItem = " + currentSelectedItem);
        }
    }

    public ButtonMenuSelectable GetCurrentSelectedItem ()
    {
        foreach (ButtonMenuSelectable button in GetListOfButtonMenuItems()) {
            if (button.isSelected) {
                return button;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps unselected buttons on the requested side and drops those level with the selection on
    /// the moving axis. It triples the offset on the other axis and returns the button with the
    /// lowest sum of absolute offsets, or null. Moving right (x = -1) from (0,0), a button at
    /// (100,0) scores 100 and one at (50,80) scores 50 + 240 = 290, so the first is chosen.
    /// </summary>
    public ButtonMenuSelectable GetNearestButton (int x, int y, Vector2 selectedPos)
    {
        // Candidates scoring 99999 or more are never chosen.
        float lowestDistance = 99999;
        ButtonMenuSelectable buttonGoTo = null;
        foreach (ButtonMenuSelectable button in GetListOfButtonMenuItems()) {
            if (!button.isSelected) {

                float posXButton = selectedPos.x - button.transform.parent.GetComponent<RectTransform> ().anchoredPosition.x;
                // A zero direction disables the side check on that axis.
                if (!haveSameSign (posXButton, x) && x != 0) {
                    continue;
                }
                float posYButton = selectedPos.y - button.transform.parent.GetComponent<RectTransform> ().anchoredPosition.y;
                if (!haveSameSign (posYButton, y) && y != 0) {
                    continue;
                }

                if (x != 0) {
                    if (posXButton == 0) {
                        continue;
                    }
                    //If ,for example, x = 1 and y = 0, we increase strongly the y distance if the button is at the same height
                    posYButton = posYButton * 3;
                }
                if (y != 0) {
                    if (posYButton == 0) {
                        continue;
                    }
                    //If ,for example, x = 0 and y = 1, we increase strongly the x distance
                    posXButton = posXButton * 3;
                }

                float distance = Math.Abs (posXButton) + Math.Abs (posYButton);
                Debug.Log ("distance calculated : " + distance);
                if (distance < lowestDistance) {
                    buttonGoTo = button;
                    lowestDistance = distance;
                }
            }
        }
        return buttonGoTo;
    }

    /// <summary>
    /// Returns false only for strictly opposite signs; zero matches either sign.
    /// </summary>
    private bool haveSameSign (float num1, float num2)
    {
        if (num1 > 0) {
            if (num2 < 0) {
                return false;
            }
        }
        if (num1 < 0) {
            if (num2 > 0) {
                return false;
            }
        }
        return true;
    }

    public int GetCurrentSelectedElement ()
    {
        return currentSelectedItem;
    }


    /// <summary>
    /// A direct child is taken if it has an active ButtonMenuSelectable; otherwise its own children
    /// are scanned one level down for active buttons. Each collected button receives this menu's
    /// raycast ignore object.
    /// </summary>
    public void ReloadNumberOfElements ()
    {
        childrenList = new List<Transform> ();
        if (gameObjectWithList == null) {
            gameObjectWithList = this.gameObject;
        }
        numberOfElements = 0;
        foreach (Transform child in gameObjectWithList.transform) {
            if (child.GetComponent<ButtonMenuSelectable>() != null && child.gameObject.activeSelf) {
                child.GetComponent<ButtonMenuSelectable> ().gameObjectToIgnoreInRaycastDetector = gameObjectToIgnoreInRaycastDetector;
                childrenList.Add (child);
                numberOfElements++;
            } else {
                foreach (Transform child2 in child.transform) {
                    if (child2.GetComponent<ButtonMenuSelectable>() != null) {
                        if (child2.gameObject.activeSelf) {
                            child2.GetComponent<ButtonMenuSelectable> ().gameObjectToIgnoreInRaycastDetector = gameObjectToIgnoreInRaycastDetector;
                            childrenList.Add (child2);
                            numberOfElements++;
                        }
                    }
                }
            }
        }
        // The highlight is redrawn here only when a gamepad is present.
        if (DevUtils.hasAGamePad ()) {
            refreshSelectedElement ();
        }
    }

    public void SelectPrevious (int value)
    {
        // An empty list leaves the index unchanged.
        if (childrenList.Count == 0) {
            return;
        }
        DecreaseCurrentSelectedItem (value);

        int count = 0; 
        // Skips entries that are inactive in the hierarchy or locked, taking at most 16 extra
        // steps, so when every entry is locked the index still lands on a locked one.
        while (count <= 15
            && (childrenList.ElementAt (currentSelectedItem).gameObject.activeInHierarchy == false
            || childrenList.ElementAt (currentSelectedItem).GetComponent<ButtonMenuSelectable> () != null
            && childrenList.ElementAt (currentSelectedItem).GetComponent<ButtonMenuSelectable> ().isLocked)
        ) {
            DecreaseCurrentSelectedItem (value);
            count++;
        }

        refreshSelectedElement ();
    }


    private void DecreaseCurrentSelectedItem (int value)
    {
        // Underflow jumps to the last entry instead of wrapping by the step: with 5 entries, index
        // 1 and step 3 give 4.
        currentSelectedItem = currentSelectedItem - value;
        if (currentSelectedItem < 0) {
            currentSelectedItem = numberOfElements - 1;
        }
    }

    public void SelectNext (int value)
    {
        if (childrenList.Count == 0) {
            return;
        }
        IncreaseCurrentSelectedItem (value);

        int count = 0; 
        while (count <= 15
            && (childrenList.ElementAt (currentSelectedItem).gameObject.activeInHierarchy == false
            || childrenList.ElementAt (currentSelectedItem).GetComponent<ButtonMenuSelectable> () != null
            && childrenList.ElementAt (currentSelectedItem).GetComponent<ButtonMenuSelectable> ().isLocked)
        ) { 
            IncreaseCurrentSelectedItem (value);
            count++;
        }
        refreshSelectedElement ();
    }

    private void IncreaseCurrentSelectedItem (int value)
    {
        // Overflow jumps to 0 instead of wrapping by the step: with 5 entries, index 3 and step 3
        // give 0, not 1.
        currentSelectedItem = currentSelectedItem + value;
        if (currentSelectedItem >= numberOfElements) {
            currentSelectedItem = 0;
        }
    }


    /// <summary>
    /// Walks the same child layout as ReloadNumberOfElements and counts only entries that are
    /// active in the hierarchy. It clears isSelected on each and sets it on the entry whose count
    /// equals currentSelectedItem. Direct children are selected only while isActive is true, which
    /// lets SetAsUnactive clear them.
    /// </summary>
    public void refreshSelectedElement ()
    {
        if (gameObjectWithList == null) {
            ReloadNumberOfElements ();
        }
        int indexCurrent = 0;
        foreach (Transform child in gameObjectWithList.transform) {
            if (!child.gameObject.activeInHierarchy) {
                continue;
            }
            // A SelectableObject component is checked before ButtonMenuSelectable, so a child that
            // has both is handled as a SelectableObject.
            if (child.GetComponent<SelectableObject>() != null) {
                if (child.gameObject.activeInHierarchy) {

                    
                    child.GetComponent<SelectableObject> ().isSelected = false;
                    if (indexCurrent == currentSelectedItem && isActive) {
                        child.GetComponent<SelectableObject> ().isSelected = true;
                    }
                    indexCurrent++;
                }
            } else if (child.GetComponent<ButtonMenuSelectable>() != null) {
                if (child.gameObject.activeInHierarchy) {
                    child.GetComponent<ButtonMenuSelectable> ().isSelected = false;
                    if (indexCurrent == currentSelectedItem && isActive) {
                        child.GetComponent<ButtonMenuSelectable> ().isSelected = true;
                    }
                    indexCurrent++;
                }
            } else {
                foreach (Transform child2 in child.transform) {
                    if (child2.GetComponent<ButtonMenuSelectable>() != null) {
                        if (child2.gameObject.activeInHierarchy) {
                            child2.GetComponent<ButtonMenuSelectable> ().gameObjectToIgnoreInRaycastDetector = gameObjectToIgnoreInRaycastDetector;
                            child2.GetComponent<ButtonMenuSelectable> ().isSelected = false;
                            if (indexCurrent == currentSelectedItem) {
                                child2.GetComponent<ButtonMenuSelectable> ().isSelected = true;
                            }
                            indexCurrent++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same two-level scan as ReloadNumberOfElements but without the active filter, so it
    /// can hold more items than childrenList.
    /// </summary>
    public List<ButtonMenuSelectable> GetListOfButtonMenuItems ()
    {
        List<ButtonMenuSelectable> listButton = new List<ButtonMenuSelectable> ();
        foreach (Transform child in gameObjectWithList.transform) {
            if (child.GetComponent<ButtonMenuSelectable>() != null) {
                listButton.Add (child.GetComponent<ButtonMenuSelectable>());
            } else {
                foreach (Transform child2 in child.transform) {
                    if (child2.GetComponent<ButtonMenuSelectable>() != null) {
                        listButton.Add (child2.GetComponent<ButtonMenuSelectable>());
                    }
                }
            }
        }
        return listButton;
    }
}
