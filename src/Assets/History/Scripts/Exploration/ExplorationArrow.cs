/*
 * Clickable sprite arrow that greys slightly while hovered and, on release, restores full color
 * and asks the exploration controller to move the player with its associated key code.
 */
using UnityEngine;

public class ExplorationArrow : MonoBehaviour {

	public KeyCode associateKeyCode;

	public void OnMouseOver() {
		this.GetComponent<SpriteRenderer>().color = new Color(.8f, .8f, .8f, .8f);
	}

	public void OnMouseExit() {
		this.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
	}

	public void OnMouseUp() {
		OnMouseExit ();
		PlayerModel.Instance.exploMain.movePlayer (associateKeyCode);
	}
}
