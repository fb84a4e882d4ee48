using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition {

	public static void LoadScene(string scene) {
		Debug.Log("load scene " + scene);
		SceneManager.LoadScene(scene);
	}

	// the strips of the fade are art: the scene change is the same
	public static void LoadSceneWithStripFade(string scene) {
		LoadScene(scene);
	}
}
