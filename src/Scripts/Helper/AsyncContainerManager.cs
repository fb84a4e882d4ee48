/*
 * Switches among three objects (content, loader and retry view) so that exactly one is active;
 * every display method sets all three, so the order of calls does not matter.
 */
using UnityEngine;

public class AsyncContainerManager {
	public GameObject content;
	public GameObject loader;
	public GameObject retryContainer;

	public AsyncContainerManager(GameObject content, GameObject loader, GameObject retryContainer) {
		this.content = content;
		this.loader = loader;
		this.retryContainer = retryContainer;
	}

	public void displayLoader() {
		content.SetActive(false);
		loader.SetActive(true);
		retryContainer.SetActive(false);
	}

	public void displayRetry() {
		content.SetActive(false);
		loader.SetActive(false);
		retryContainer.SetActive(true);
	}

	public void displayContent() {
		content.SetActive(true);
		loader.SetActive(false);
		retryContainer.SetActive(false);
	}
}
