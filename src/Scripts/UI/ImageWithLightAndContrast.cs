/*
 * Multiplies the sprite colour's red, green and blue by lightOnOver while hovered, so 0.5 becomes
 * 0.65 at 1.3, and restores the saved colour on exit; the lit flag stops repeated OnMouseOver
 * calls from brightening again.
 */
using UnityEngine;

// lights up its sprite while the pointer is over it
public class ImageWithLightAndContrast : MonoBehaviour {
	public float lightOnOver = 1.3f;
	private Color normalColor;
	private bool lit;

	public void OnMouseOver() {
		if (lit) {
			return;
		}
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		normalColor = spriteRenderer.color;
		spriteRenderer.color = new Color(normalColor.r * lightOnOver, normalColor.g * lightOnOver, normalColor.b * lightOnOver, normalColor.a);
		lit = true;
	}

	public void OnMouseExit() {
		if (!lit) {
			return;
		}
		GetComponent<SpriteRenderer>().color = normalColor;
		lit = false;
	}
}
