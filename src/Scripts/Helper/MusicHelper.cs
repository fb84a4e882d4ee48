/*
 * Music player that survives scene changes. The first instance becomes the static Instance and is
 * kept across scene loads, and later copies destroy themselves. Each frame, volume and enable
 * state are read again from settings. play loads a clip from Resources/musics and starts it after
 * a delay.
 */
using UnityEngine;

public class MusicHelper : AudioHelper {
	private static MusicHelper instance=null;

	/// <summary>
	/// Music volume is the settings value divided by this, for example 0.9 becomes 0.3.
	/// </summary>
	private float rateForMusic = 3.0f;
	public static MusicHelper Instance
	{
		get {
			return instance; 
		}
	}

	void Awake () {
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		audioSource.spatialBlend = 0f;
		audioSource.volume = PlayerModel.Instance.settings.musicVolume / rateForMusic;
		audioSource.enabled = PlayerModel.Instance.settings.musicEnable;

		DontDestroyOnLoad(this.gameObject);
	}

	void LateUpdate() {
		audioSource.enabled = PlayerModel.Instance.settings.musicEnable;
		audioSource.volume = PlayerModel.Instance.settings.musicVolume / rateForMusic;
	}

	public void play(string musicName) {
		play(musicName, 0.2f, false);
	}

	public void playWithLoop(string musicName) {
		play(musicName, 0.5f, true);
	}

	public void play(string musicName, float delay, bool loop) {
		// Returns without changing anything when music is disabled. currentPlaying is set before
		// the clip is looked up, so a name whose clip is missing still counts as current for
		// doesCurrentMusicIsType.
		if ( ! PlayerModel.Instance.settings.musicEnable) {
			return;
		}
		currentPlaying = musicName;
		audioSource.loop = loop;
		if(audioSource == null) {
			Debug.Log("sound audio source not define");
			return;
		}
		
		AudioClip clip = Resources.Load<AudioClip>("musics/"+musicName);
		if(clip == null) {
			Debug.Log("clip not found with name : musics/"+musicName);
			return;
		}
		audioSource.clip = clip;
		// playAudio is called by its name string after the delay, 0.2 s for play and 0.5 s for
		// playWithLoop.
		Invoke("playAudio", delay);
	}
}
