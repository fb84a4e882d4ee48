/*
 * Creates a single persistent overlay fader whose image fades in and then out in a coroutine.
 * SetColor sets the color that later flashes use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// a full screen image that flashes a color
public class Fader : MonoBehaviour {
	public static Fader Instance;
	public Image image;
	private Color color = Color.black;

	/// <summary>
	/// Only the first call builds the fader; later calls keep the existing Instance.
	/// </summary>
	public static void SetupAsDefaultFader() {
		if (Instance != null) {
			return;
		}
		GameObject faderObject = new GameObject("Fader");
		DontDestroyOnLoad(faderObject);
		Canvas canvas = faderObject.AddComponent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceOverlay;
		Instance = faderObject.AddComponent<Fader>();
		Instance.image = faderObject.AddComponent<Image>();
		// The image starts fully transparent and takes no raycasts, so it never blocks clicks.
		Instance.image.color = Color.clear;
		Instance.image.raycastTarget = false;
	}

	public void SetColor(Color newColor) {
		color = newColor;
	}

	public void Flash(float fadeInDuration, float fadeOutDuration) {
		StartCoroutine(flash(color, fadeInDuration, fadeOutDuration));
	}

	private IEnumerator flash(Color flashColor, float fadeInDuration, float fadeOutDuration) {
		// Alpha rises from 0 to the color's own alpha, then falls back to 0; a color with alpha
		// 0.5 peaks at half opacity.
		yield return fade(flashColor, 0, flashColor.a, fadeInDuration);
		yield return fade(flashColor, flashColor.a, 0, fadeOutDuration);
	}

	private IEnumerator fade(Color fadeColor, float fromAlpha, float toAlpha, float duration) {
		// With a zero duration the loop never runs, and the end alpha is set at once.
		for (float time = 0; time < duration; time += Time.deltaTime) {
			image.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, Mathf.Lerp(fromAlpha, toAlpha, time / duration));
			yield return null;
		}
		// The loop stops before time reaches the duration, so the exact target alpha is set here.
		image.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, toAlpha);
	}
}
