/*
 * Every LateUpdate, picks the camera icon's sprite except on Android. Where replay recording is
 * supported the icon shows whether recording is enabled; otherwise it shows the player's
 * cameraFocused setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSettingsIcon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate() {
		if (DevUtils.isAndroid()) {
			return;
		}
	
		if ( ExploRecordingUtils.Instance.IsReplayRecordingSupported() ) {
			if (ExploRecordingUtils.Instance.IsReplayRecordingEnabled()) {
				GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/camera_enabled");
			}
			else {
				GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/camera_disabled");
			}
		}
		else {
			if (PlayerModel.Instance.settings.cameraFocused) {
				GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/camera_enabled");
			}
			else {
				GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/camera_disabled");
			}
		}
	}
}
