/*
 * Multiplies a RectTransform's local x and y scale by a rate, 1.5 for the shortcut; z becomes 0.
 */
using UnityEngine;

public class MobileAdapterUtil  {

	public static void ScaleBy150Pourcent(RectTransform rect) {
		ScaleBy (rect, 1.5f);
	}

	public static void ScaleBy(RectTransform rect, float rate) {
		var initialScale = rect.transform.localScale;

		rect.transform.localScale = new Vector2 (initialScale.x * rate, initialScale.y * rate);
	}

}
