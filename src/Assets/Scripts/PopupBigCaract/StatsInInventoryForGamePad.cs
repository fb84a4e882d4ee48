/*
 * Gamepad navigation over three stat grids: characteristics (0), immunities (1) and effects (2).
 * When unfocused, pressing X focuses the panel, tags it as the focused popup, shows the blur and
 * selects the first characteristic; B or X unfocuses it. Directional presses move childIndex
 * inside the selected grid, which is read as rows of selectedArraySize.x columns. Up or Down at a
 * grid's edge jumps to the neighboring non-empty grid at a proportional column. A child is
 * highlighted by calling its hover handlers, StatContainer on grid 0 and EffectInformation on the
 * others, and only grid 0 uses the selector marker.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class StatsInInventoryForGamePad : MonoBehaviour
{

    // Size of array used to keep track of statholder position while using the game pad.
    public Vector2 caraArraySize;
    /// <summary>
    /// As with caraArraySize, x is the number of columns and y the number of rows.
    /// </summary>
    public Vector2 immuArraySize;
    public Vector2 effeArraySize;

    public GridLayoutGroup caraGridLayoutGroup;
    public GridLayoutGroup immuGridLayoutGroup;
    public GridLayoutGroup effeGridLayoutGroup;

    public GameObject blur;
    public GameObject statSelector;

    private bool isFocused;


    /// <summary>
    /// Children of the selected grid, rebuilt by SelectArray; childIndex indexes this list row by
    /// row.
    /// </summary>
    private List<Transform> childList;
    private int arraySelected;
    private int childIndex;

    /// <summary>
    /// Working copy of the selected grid's size, shrunk when the immunity or effect grid has few
    /// children.
    /// </summary>
    private Vector2 selectedArraySize;

    private void Start()
    {
    }

    private void LateUpdate()
    {
        // Nothing runs without a gamepad or while RaycastDetector reports a focused popup open for
        // this object.
        if (!DevUtils.hasAGamePad() || RaycastDetector.isAnyPopupWithFocusOpened(gameObject))
        {
            return;
        }
        if (!isFocused)
        {
            // The button to press for toggling the focus has to be checked in SkillsScreen too, otherwise it will trigger isFocus = true
            // Then isFocused = false

            if (PlayerBindings.Instance.bindings.X.WasPressed)
            {
                DevUtils.closeAllTooltips();
                Focus();
            }
            // Returning right after focusing keeps the same X press from being read as an unfocus
            // in this frame.
            return;
        }

        // The focus is done only on gamepad, so what's down here is reachable only with a controller.
        if (PlayerBindings.Instance.bindings.B.WasPressed || PlayerBindings.Instance.bindings.X.WasPressed)
        {
            RaycastDetector.addSecInTimer(0.2);
            Unfocus();
        }

        if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
        {
            SelectRight();
        }

        if (PlayerBindings.Instance.bindings.move.Left.WasPressed)
        {
            SelectLeft();
        }

        if (PlayerBindings.Instance.bindings.move.Down.WasPressed)
        {
            SelectDown();
        }

        if (PlayerBindings.Instance.bindings.move.Up.WasPressed)
        {
            SelectUp();
        }
    }

    public void Focus()
    {
        isFocused = true;
        // Unfocus resets the tag to Untagged.
        gameObject.tag = "PopupWindowWithFocus";
        blur.SetActive(true);
        // SelectArray must run first so childList and selectedArraySize exist before SelectChild
        // reads them.
        SelectArray(0);
        childIndex = 0;
        // Select first element of the first array
        SelectChild();
    }

    public void Unfocus()
    {
        isFocused = false;
        gameObject.tag = "Untagged";
        blur.SetActive(false);
        UnselectChild();
        statSelector.SetActive(false);
    }

    public Vector2 GetCurrentPositionWithIndex(int index)
    {
        Vector2 position;
        position = Vector2.zero;
        // Maps an index to a grid cell, e.g. with 4 columns index 6 gives x 2 and y floor(1.5) =
        // 1.
        position.x = index % selectedArraySize.x;
        position.y = Mathf.Floor(index / selectedArraySize.x);

        return position;
    }

    public void SelectRight()
    {
        Vector2 currentPos = GetCurrentPositionWithIndex(childIndex);

        // The count check comes first, so the last child never moves right even in the middle of a
        // row.
        if (childIndex + 1 >= childList.Count)
        {
            return;
        }

        // Moving right never wraps into the next row.
        if (currentPos.x < selectedArraySize.x - 1)
        {
            // Unselect the current stat
            UnselectChild();
            childIndex += 1;
            // Select the new stat
            SelectChild();
        }
    }

    public void SelectLeft()
    {
        // Unselect the current stat

        if (GetCurrentPositionWithIndex(childIndex).x > 0)
        {
            UnselectChild();
            childIndex -= 1;
            // Select the new stat
            SelectChild();
        }
    }

    public void SelectDown()
    {
        Vector2 currentPos = GetCurrentPositionWithIndex(childIndex);

        // Moves down a row only when that row has a child at the same column, e.g. 4 columns from
        // index 2 to 6 needs at least 7 children; otherwise it tries the next grid.
        if (currentPos.y < selectedArraySize.y - 1 && childIndex + (int) selectedArraySize.x < childList.Count)
        {
            UnselectChild();
            childIndex += (int) selectedArraySize.x;
            SelectChild();
        }
        else if (arraySelected < 2 && !IsArrayEmpty(arraySelected + 1))
        {
            // First get the percentage (have to be taken from the array we want to unselect)
            UnselectChild();
            // The column is turned into a fraction of the old width and scaled to the new width,
            // e.g. column 2 of 4 into a 6-wide grid gives 0.5 * 6 = 3. When leaving the immunity
            // grid the divisor is 6.
            float childPositionPercentage = 0;
            if (arraySelected == 0)
            {
                childPositionPercentage = currentPos.x / caraArraySize.x;
            }
            else
            {
                childPositionPercentage = currentPos.x / 6;
            }
            SelectArray(arraySelected + 1);
            childPositionPercentage = childPositionPercentage * selectedArraySize.x;
            // Lands in the first row of the new grid; SelectChild skips an index that falls out of
            // range.
            childIndex = Mathf.RoundToInt(childPositionPercentage);
            SelectChild();
        }
    }

    public void SelectUp()
    {
        Vector2 currentPos = GetCurrentPositionWithIndex(childIndex);

        if (currentPos.y > 0)
        {
            UnselectChild();
            childIndex -= (int) selectedArraySize.x;
            SelectChild();
        }
        else if (arraySelected > 0 && !IsArrayEmpty(arraySelected - 1))
        {
            // First get the percentage (have to be taken from the array we want to unselect)
            UnselectChild();
            // The divisor here is 6 whichever grid is being left.
            float childPositionPercentage = currentPos.x / 6;

            SelectArray(arraySelected - 1);
            childPositionPercentage = childPositionPercentage * selectedArraySize.x;
            // Lands in the last row of the upper grid, e.g. 10 children, 4 columns and fraction
            // 0.5 give 10 - 4 + 2 = 8.
            childIndex = Mathf.RoundToInt(childList.Count - selectedArraySize.x + childPositionPercentage);
            SelectChild();
        }
    }

    public void SelectArray(int arrayIndex)
    {
        arraySelected = arrayIndex;
        // Rebuilt on each call from the grid's children as they are at that moment.
        childList = new List<Transform>();

        if (arraySelected == 0)
        {
            for (var i = 0; i < caraGridLayoutGroup.transform.childCount; i++)
            {
                childList.Add(caraGridLayoutGroup.transform.GetChild(i));
            }
            selectedArraySize = caraArraySize;
            statSelector.SetActive(true);
        }
        else if (arraySelected == 1)
        {
            for (var i = 0; i < immuGridLayoutGroup.transform.childCount; i++)
            {
                childList.Add(immuGridLayoutGroup.transform.GetChild(i));
            }
            selectedArraySize = immuArraySize;
            // With fewer children than configured columns, the column count shrinks to the child
            // count, e.g. 3 children in a 6-wide grid form a single row of 3.
            if (childList.Count < immuArraySize.x)
            {
                selectedArraySize.x = childList.Count;
            }
            statSelector.SetActive(false);
        }
        else if (arraySelected == 2)
        {
            for (var i = 0; i < effeGridLayoutGroup.transform.childCount; i++)
            {
                childList.Add(effeGridLayoutGroup.transform.GetChild(i));
            }

            selectedArraySize = effeArraySize;
            if (childList.Count < effeArraySize.x)
            {
                selectedArraySize.x = childList.Count;
            }

            // Effects that fit in one row are treated as a single row.
            if (childList.Count <= effeArraySize.x)
            {
                selectedArraySize.y = 1;
            }
            statSelector.SetActive(false);
        }
    }

    public void SelectChild()
    {
        // Out-of-range indexes are skipped, leaving nothing highlighted.
        if (childIndex >= selectedArraySize.x * selectedArraySize.y || childIndex >= childList.Count)
        {
            return;
        }

        if (arraySelected == 0)
        {
            childList[childIndex].gameObject.GetComponent<StatContainer>().OnMouseOver();
            statSelector.transform.position = childList[childIndex].position;
        }
        else
        {
            childList[childIndex].gameObject.GetComponent<EffectInformation>().OnMouseOver();
        }
    }

    /// <summary>
    /// Expects childIndex to point at an existing child; unlike SelectChild it does no bounds
    /// check.
    /// </summary>
    public void UnselectChild()
    {
        if (arraySelected == 0)
        {
            childList[childIndex].gameObject.GetComponent<StatContainer>().OnMouseExit();
        }
        else
        {
            childList[childIndex].gameObject.GetComponent<EffectInformation>().OnMouseExit();
        }
    }

    public bool IsArrayEmpty(int arrayIndex)
    {
        // Indexes other than 0 to 2 are reported as not empty.
        bool isEmpty = false;
        if (arrayIndex == 0 && caraGridLayoutGroup.transform.childCount == 0)
        {
            isEmpty = true;
        }
        else if (arrayIndex == 1 && immuGridLayoutGroup.transform.childCount == 0)
        {
            isEmpty = true;
        }
        else if (arrayIndex == 2 && effeGridLayoutGroup.transform.childCount == 0)
        {
            isEmpty = true;
        }

        return (isEmpty);
    }
}
