/*
 * Keeps a single fight-sound helper alive across scenes: a second instance destroys its own
 * GameObject in Awake, while the first switches its audio to 2D, sets a quarter of the saved sound
 * volume and applies the saved on/off setting.
 */
using UnityEngine;

public class FightSoundHelper : SoundHelper {

	private static FightSoundHelper instance = null;

	public static FightSoundHelper Instance {
		get {
			return instance;
		}
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		else {
			instance = this;
		}

		audioSource.spatialBlend = 0;
		audioSource.volume = PlayerModel.Instance.settings.soundVolume/4;
		audioSource.enabled = PlayerModel.Instance.settings.soundEnable;

		DontDestroyOnLoad(this.gameObject);
	}
}
