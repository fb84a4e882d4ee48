/*
 * Keeps one sound helper across scene loads: the first instance registers itself and survives, and
 * any later copy destroys its whole object.
 */
using UnityEngine;

public class SoundHelper : SoundPlayer {

	private static SoundHelper instance = null;

	public AudioClip clicAudioClip;

	public static SoundHelper Instance {
		get {
			return instance;
		}
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
}
