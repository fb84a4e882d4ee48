/*
 * Base class for menu buttons driven by a gamepad. Every LateUpdate it hides both highlight
 * objects when no gamepad is present. With a gamepad, it shows them exactly while isSelected is
 * true. Unless a focused popup is open or the object is inactive in the hierarchy, pressing A on
 * the selected button calls the subclass's validateAction.
 */
using UnityEngine;
using InControl;

public abstract class ButtonMenuSelectable : SoundPlayer {

	public bool isSelected = false;
	public bool isLocked = false;

	public GameObject elementToDisplayIfSelected1;
	public GameObject elementToDisplayIfSelected2;

	public GameObject gameObjectToIgnoreInRaycastDetector;

	public void LateUpdate () {
		if (!DevUtils.hasAGamePad ()) {
			if (this.elementToDisplayIfSelected1 != null &&  this.elementToDisplayIfSelected1.activeSelf) {
				this.elementToDisplayIfSelected1.SetActive (false);
			}
			if (this.elementToDisplayIfSelected2 != null &&  this.elementToDisplayIfSelected2.activeSelf) {
				this.elementToDisplayIfSelected2.SetActive (false);
			}
			return;
		}

		if (this.elementToDisplayIfSelected1 != null &&  this.elementToDisplayIfSelected1.activeSelf != isSelected) {
			this.elementToDisplayIfSelected1.SetActive (isSelected);
		}
		if (this.elementToDisplayIfSelected2 != null &&  this.elementToDisplayIfSelected2.activeSelf != isSelected) {
			this.elementToDisplayIfSelected2.SetActive (isSelected);
		}

		if (RaycastDetector.isAnyPopupWithFocusOpened (this.gameObjectToIgnoreInRaycastDetector) || !this.gameObject.activeInHierarchy) {
			return;
		}

		if (PlayerBindings.Instance.bindings.A.WasPressed && isSelected) {
			validateAction ();
		}
	}

	public abstract void validateAction ();
}
