using UnityEngine;

// UI objects in an overlay canvas get no OnMouse messages: this class sends them from the mouse position
public abstract class ObjectInOverlay : MonoBehaviour {
	public bool notInOverlay;
	private bool mouseOver;

	public void Start() {
		mouseOver = false;
	}

	public void Update() {
		if (notInOverlay) {
			return;
		}
		RectTransform rectTransform = GetComponent<RectTransform>();
		bool over = RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition);
		if (over && !mouseOver) {
			OnMouseOver();
		} else if (!over && mouseOver) {
			OnMouseExit();
		}
		mouseOver = over;
	}

	public void LateUpdate() {
		if (!mouseOver) {
			return;
		}
		if (Input.GetMouseButtonUp(0)) {
			OnMouseUp();
		}
		if (Input.GetMouseButtonUp(1)) {
			OnRightClick();
		}
	}

	public abstract void OnMouseOver();

	public abstract void OnMouseExit();

	public abstract void OnMouseUp();

	public abstract void OnRightClick();
}
