/*
 * Path on the campaign map between two flags, shown at once as done or drawn by animation.
 */
using UnityEngine;

public class PathBetweenFlag : MonoBehaviour {
	public bool done;

	private const float DRAW_DURATION = 1f;

	public void showPathDone() {
		gameObject.SetActive(true);
		GetComponent<Animator>().SetTrigger("done");
		done = true;
	}

	public void showPathWithAnimation() {
		gameObject.SetActive(true);
		GetComponent<Animator>().SetTrigger("draw");
		// done turns true only after DRAW_DURATION seconds; the method is found by its name
		// string, so renaming pathDrawn breaks this call.
		Invoke("pathDrawn", DRAW_DURATION);
	}

	private void pathDrawn() {
		done = true;
	}
}
