/*
 * Pages through a two-way chain of help windows: next and previous hide the current page and show
 * its neighbour, next on the last page closes the chain, previous on the first does nothing, and
 * close hides every page reached by walking back and forward from this one.
 */
using UnityEngine;

// one page of a help: pages are chained by previousWindow / nextWindow
public class HelpWindow : MonoBehaviour {
	public HelpWindow previousWindow;
	public HelpWindow nextWindow;

	public void Start() {
		gameObject.tag = "helpWindow";
	}

	public void next() {
		if (nextWindow == null) {
			close();
			return;
		}
		gameObject.SetActive(false);
		nextWindow.gameObject.SetActive(true);
	}

	public void previous() {
		if (previousWindow == null) {
			return;
		}
		gameObject.SetActive(false);
		previousWindow.gameObject.SetActive(true);
	}

	public void close() {
		for (HelpWindow window = this; window != null; window = window.previousWindow) {
			window.gameObject.SetActive(false);
		}
		for (HelpWindow window = nextWindow; window != null; window = window.nextWindow) {
			window.gameObject.SetActive(false);
		}
	}
}
