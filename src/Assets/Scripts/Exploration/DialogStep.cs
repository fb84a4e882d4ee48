/*
 * Shows one dialog line at a time: loadStep fills the speaker name, portrait and target text, and
 * Update then types the text out one character per frame while a looping dialogue sound plays.
 * When the text is fully shown, the sound stops and the continue indicator appears after half a
 * second. Sound volume comes from the player settings, scaled down by soundRate. Call clear()
 * before loading a line so the typing starts from the first character.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class DialogStep : SoundPlayer {

	public Image faceSprite;
	public Text nameText;
	public Text dialogText;
	public GameObject continueSprite;
	/// <summary>
	/// Full sentence for the current step; Update grows dialogText.text toward it.
	/// </summary>
	public string finalText {get; set;}
	/// <summary>
	/// Divisor applied to the player's sound volume, so a setting of 1.0 plays the typing sound at
	/// 0.25.
	/// </summary>
	protected float soundRate = 4.0f;

	void Start () {
		base.Start();

		loadAudioSource();
		loadSettingForSounds();
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing to animate until loadStep has set finalText and the Text component is wired.
		if (finalText == null || dialogText == null || dialogText.text == null) {
			return;
		}

		// Typewriter step: each frame reveals one more character, so "Hi" goes from "" to "H" to
		// "Hi" over two frames, starting the loop sound only if it is not already playing.
		if (finalText.Length > dialogText.text.Length) {
			dialogText.text = finalText.Substring(0,dialogText.text.Length+1);
			if (!currentPlaying.Equals("exploration/dialogue")) {
				this.playWithLoop("exploration/dialogue");
			}
		}
		else {
			// This branch runs every frame once the text is complete, so the continue sprite
			// appears about 0.5 s after the last character.
			Invoke("activateContinueSprite", 0.5f);
			this.stop();
		}
	}


	void LateUpdate() {
	}

	public void loadAudioSource() {
		base.loadAudioSource();

		// Falls back to an AudioSource on this GameObject when the base did not assign one, and
		// logs an error if none exists.
		if (audioSource == null) {
			if(gameObject.GetComponent<AudioSource>() == null) {
				Debug.LogError("Error : this component doesn't have an audio clip");
				return;
			}
			else {
				audioSource = gameObject.GetComponent<AudioSource>();
			}
		}
	}

	public void loadSettingForSounds(){
		base.loadSettingForSounds();

		// A spatialBlend of 0 plays the sound as 2D, with no positional falloff.
		audioSource.spatialBlend = 0.0f;
		audioSource.volume = PlayerModel.Instance.settings.soundVolume / soundRate;
		audioSource.enabled = PlayerModel.Instance.settings.soundEnable;
	}

	public void loadStep(DialogSentence currentEvent) {
		this.loadStep(currentEvent, true);
	}

	/// <summary>
	/// Non-animated text is written at once; animated text is left for Update to type, resuming
	/// from whatever dialogText already holds.
	/// </summary>
	public void loadStep(DialogSentence currentEvent, bool animatedText) {
		continueSprite.SetActive(false);

		//Char Name
		string charEventRealName = currentEvent.charImage.Replace("_face", string.Empty);
		// Strips "_face" from the image key, so "char_3_face" becomes "char_3"; this key is used
		// both for the localized name and for the class index below.
		nameText.text = Strings.Get(charEventRealName) + " : ";
		
		//Sentence
		finalText = currentEvent.getText();

		// Slow text animation, maybe needs optimization...
		if ((SystemInfo.systemMemorySize < 1500 && SystemInfo.systemMemorySize > 0) || (DevUtils.isAndroid() || DevUtils.isPhone())) {
			// Typing is turned off on devices reporting between 1 and 1499 MB of memory, and on
			// Android or phones; a reported size of 0 does not count as low.
			animatedText = false;
		}
		if (!animatedText) {
			dialogText.text = currentEvent.getText();
		}

		//Face sprite
		if (currentEvent.charImage.Contains("char")) {
			// "char_3" parses to 3 and selects the fourth entry of classeList; a key that is not
			// "char_" followed by a number makes int.Parse throw.
			int index = int.Parse(charEventRealName.Replace("char_",string.Empty));
			string faceString = GameModel.Instance.classeList.ElementAt<Classe>(index).getFaceName(0);
			
			faceSprite.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(faceString);
			// Character portraits are mirrored when speaker is 2, while monster and other
			// portraits are mirrored for every other speaker, so the two kinds face opposite ways.
			if (currentEvent.speaker == 2) {
				faceSprite.transform.localRotation = Quaternion.Euler(0, 180, 0);
			}
			else {
				faceSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
			}
				
		}
		else if (currentEvent.charImage.Contains("monster")) {
			// Parses the raw charImage, so a monster key must be exactly "monster_N"; the
			// localized monster name then overrides the name set above.
			int index = int.Parse(currentEvent.charImage.Replace("monster_",string.Empty));
			Monster monster = GameModel.Instance.monsterList.ElementAt<Monster>(index);
			string faceString = monster.getFaceName();
			faceSprite.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(faceString);

			nameText.text = Strings.Get(monster.name) + " : ";

			if (currentEvent.speaker == 2) {
				faceSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
			}
			else {
				faceSprite.transform.localRotation = Quaternion.Euler(0, 180, 0);
			}
		}
		else {
			// Any other key is a sprite name under the exploration dialogs folder.
			faceSprite.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/dialogs/"+currentEvent.charImage);
			if (currentEvent.speaker == 2) {
				faceSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
			}
			else {
				faceSprite.transform.localRotation = Quaternion.Euler(0, 180, 0);
			}
		}
	}

	public void activateContinueSprite() {
		continueSprite.SetActive(true);
	}
	
	public void clear() {
		// Empties the visible text so Update types the next sentence from its first character.
		dialogText.text = string.Empty;
	}
}
