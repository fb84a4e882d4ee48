/*
 * Plays sound effects named by string through this object's AudioSource, following the player's
 * sound settings. Start finds the AudioSource and applies 2D blend, volume and the enabled flag;
 * play then picks a clip and schedules playAudio with Invoke after the delay. The button click
 * uses a shared clip from SoundHelper; other names load from Resources under sounds/.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundPlayer: AudioHelper {

	protected float soundReduceRate = 4.0f;

	public SoundPlayer(){
	}

	public void Start () {
		base.Start ();
		loadAudioSource ();
		loadSettingForSounds ();
	}

	public void loadAudioSource(){
		if (audioSource == null) { 
			if(GetComponent<AudioSource>() == null){
				Debug.LogError("Error : this component doesn't have an audio clip");
				return;
			}
			audioSource = GetComponent<AudioSource>(); //retreive audio source
		}
	}

	public void loadSettingForSounds(){
		audioSource.spatialBlend = 0.0f;
		// Example: a volume setting of 1.0 gives 0.25 with the rate of 4.0.
		audioSource.volume = PlayerModel.Instance.settings.soundVolume/soundReduceRate;
		audioSource.enabled = PlayerModel.Instance.settings.soundEnable;
	}

	public void play(string soundName){
		play (soundName, 0, false);
	}

	public void playWithLoop(string soundName){
		play (soundName, 0, true);
	}
	
	public void play(string soundName, float delay, bool loop) {
		if (!PlayerModel.Instance.settings.soundEnable) {
			return;
		}
		if(soundName ==  null){
			Debug.LogError("soundName is null !!");
			return;
		}
		currentPlaying = soundName;
		if (audioSource == null) { 
			audioSource = GetComponent<AudioSource>(); //retreive audio source
			if (audioSource == null) {
				Debug.LogError("sound audio source not define");
				return;
			}
 		}
		// This path returns before loop is set, so the click keeps whatever loop value the source
		// already had.
		if(soundName.Equals("button_click")){
			audioSource.clip = SoundHelper.Instance.clicAudioClip;
			Invoke("playAudio", delay);
			return;
		}

		audioSource.loop = loop;
		AudioClip audioClip = Resources.Load<AudioClip>("sounds/"+soundName);
		if(audioClip == null){
			Debug.LogError("clip not found with name : sounds/"+soundName);
			return;
		}
		audioSource.clip = audioClip;
		Invoke("playAudio", delay);
	}

}
