using UnityEngine;

// shows its hover object while the pointer is over, when enabled
public class Hover : MonoBehaviour {
	public bool hoverEnabled = true;
	public GameObject hoverObject;

	public void OnMouseOver() {
		hoverObject.SetActive(hoverEnabled);
	}

	public void OnMouseExit() {
		hoverObject.SetActive(false);
	}
}
