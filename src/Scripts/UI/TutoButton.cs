using UnityEngine;

public class TutoButton : ObjectInOverlay {
	public GameObject hover;

	public override void OnMouseOver() {
		hover.SetActive(true);
	}

	public override void OnMouseExit() {
		hover.SetActive(false);
	}

	// the click itself goes through the button's onClick
	public override void OnMouseUp() {
	}

	public override void OnRightClick() {
	}
}
