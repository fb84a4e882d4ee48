/*
 * Moves one selection highlight through the children of a list object laid out as a grid, driven
 * by the player's move bindings in LateUpdate. reloadNumberOfElements counts the children and has
 * to run before any navigation, which Start does. selectPrevious and selectNext shift an index by
 * one for left/right or by numberInARow for up/down, wrapping at either end.
 * refreshSelectedElement then rewrites every child's isSelected flag from that index. Input is
 * ignored while isActive is false or while RaycastDetector reports a focused popup.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class GridWithSelectableElements : MonoBehaviour
{
	public GameObject gameObjectWithList;
	public GameObject gameObjectToIgnoreInRaycastDetector;

	private int currentSelectedItem;
	public int numberOfElements;

	public bool isActive = true;

	public int numberInARow = 8;

	private TwoAxisInputControl filteredDirection;

	// Use this for initialization
	public void Start ()
	{
		reloadNumberOfElements();
	}

	public void LateUpdate()
	{
		if (!isActive)
			return;

		if (RaycastDetector.isAnyPopupWithFocusOpened(gameObjectToIgnoreInRaycastDetector))
		{
			return;
		}

		InputDevice device = InputManager.ActiveDevice;
		filteredDirection.Filter(device.Direction, Time.deltaTime);
		
		if (PlayerBindings.Instance.bindings.move.Left.WasPressed)
		{
			selectPrevious(1);
		}

		if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
		{
			selectNext(1);
		}

		if (PlayerBindings.Instance.bindings.move.Up.WasPressed)
		{
			selectPrevious(numberInARow);
		}
		
		if (PlayerBindings.Instance.bindings.move.Down.WasPressed)
		{
			selectNext(numberInARow);
		}
	}

	public void reloadNumberOfElements()
	{
		if (gameObjectWithList == null)
		{
			gameObjectWithList = gameObject;
		}
		
		numberOfElements = 0;
		foreach (Transform child in gameObjectWithList.transform)
		{
			numberOfElements++;
		}

		filteredDirection = new TwoAxisInputControl();
		filteredDirection.StateThreshold = 0.5f;

		// Without a gamepad nothing is highlighted on load.
		if (DevUtils.hasAGamePad())
		{
			refreshSelectedElement();
		}
	}

	public void selectPrevious(int number)
	{
		currentSelectedItem = currentSelectedItem - number;
		// Wrapping goes to the last element, not to the same column. With 10 elements, index 2 and
		// Up (8): 2 - 8 = -6, which becomes 9.
		if (currentSelectedItem < 0)
		{
			currentSelectedItem = numberOfElements - 1;
		}

		refreshSelectedElement();
	}

	public void selectNext(int number)
	{
		currentSelectedItem = currentSelectedItem + number;
		// With 10 elements, index 5 and Down (8): 13 >= 10, which becomes 0.
		if (currentSelectedItem >= numberOfElements)
		{
			currentSelectedItem = 0;
		}
		
		refreshSelectedElement();
	}
	
	public void refreshSelectedElement()
	{
		if (gameObjectWithList == null)
		{
			reloadNumberOfElements();
		}

		// Each direct child takes exactly one slot, so slots line up with numberOfElements. A
		// child with neither component shares its slot among all its ButtonMenuSelectable
		// grandchildren. While isActive is false, every flag is cleared.
		int number = 0;
		
		foreach (Transform child in gameObjectWithList.transform)
		{
			if (child.GetComponent<SelectableObject>() != null)
			{
				child.GetComponent<SelectableObject>().isSelected = false;
				
				if (number == currentSelectedItem && isActive)
				{
					child.GetComponent<SelectableObject>().isSelected = true;
				}

				number++;
			}
			else
			if (child.GetComponent<ButtonMenuSelectable>() != null)
			{
				child.GetComponent<ButtonMenuSelectable>().isSelected = false;
				
				if (number == currentSelectedItem && isActive)
				{
					child.GetComponent<ButtonMenuSelectable>().isSelected = true;
				}
				
				number++;
			}
			else
			{
				foreach (Transform childOfChild in child.transform)
				{
					if (childOfChild.GetComponent<ButtonMenuSelectable>() != null)
					{
						childOfChild.GetComponent<ButtonMenuSelectable>().isSelected = false;
                        
						if (number == currentSelectedItem && isActive)
						{
							childOfChild.GetComponent<ButtonMenuSelectable>().isSelected = true;
						}

					}
				}

				number++;
			}
		}
		
	}
}
