using System;
using UnityEngine;

public class SceneWithHelpWindow : SceneWithBack {

	// Escape closes the help windows that are open; Back waits (double click prevention) so the same key doesn't leave the scene
	public void Update() {
		if (!Input.GetKeyDown(KeyCode.Escape) || !RaycastDetector.isAnyHelpOpen()) {
			return;
		}
		// FindGameObjectsWithTag returns only active objects, so only the windows that are open
		// get hidden.
		foreach (GameObject helpWindow in GameObject.FindGameObjectsWithTag("helpWindow")) {
			helpWindow.SetActive(false);
		}
		lastBackDateTime = DateTime.Now;
	}
}
