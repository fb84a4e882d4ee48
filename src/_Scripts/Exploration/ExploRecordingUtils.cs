/*
 * Lazily created, scene-persistent singleton holding replay-recording flags, metadata and one
 * screen thumbnail. StartRecord takes effect only on iOS or Android with the recording setting on;
 * while recording and not paused, CheckIfWeHaveToTakeThumbnail captures the screen once, and
 * ShareRecord shares that thumbnail with the metadata title and the store URL. Init clears the
 * thumbnail, its callback and the metadata.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExploRecordingUtils : MonoBehaviour {
	private static ExploRecordingUtils instance;

	public Texture2D thumbnail;
	public Action thumbnailDelegateAction;

	private bool recording;
	private bool paused;
	private Dictionary<string, object> metadata = new Dictionary<string, object>();

	public static ExploRecordingUtils Instance {
		get {
			// instance is assigned only here, so the singleton is always the component created on
			// first access.
			if (instance == null) {
				GameObject recorderGameObject = new GameObject("ExploRecordingUtils");
				DontDestroyOnLoad(recorderGameObject);
				instance = recorderGameObject.AddComponent<ExploRecordingUtils>();
			}
			return instance;
		}
	}

	// replays were recorded with Everyplay, which exists on iOS and Android only
	public bool IsReplayRecordingSupported() {
		return DevUtils.isIOS() || DevUtils.isAndroid();
	}

	public bool IsReplayRecordingEnabled() {
		return IsReplayRecordingSupported() && PlayerModel.Instance.settings.enabledRecording;
	}

	public void Init() {
		thumbnail = null;
		thumbnailDelegateAction = null;
		metadata.Clear();
	}

	public void StartRecord() {
		if (!IsReplayRecordingEnabled()) {
			return;
		}
		recording = true;
		paused = false;
	}

	public void StopRecord() {
		recording = false;
		paused = false;
	}

	public void Pause() {
		// Pausing while not recording leaves paused false, so paused can only be true during a
		// recording.
		paused = recording;
	}

	public void Resume() {
		paused = false;
	}

	public bool isRecording() {
		return recording;
	}

	public void EnableCommentary(bool microphone, bool faceCam) {
		metadata["microphone"] = microphone;
		metadata["facecam"] = faceCam;
	}

	public void SetMetadata(string key, object value) {
		metadata[key] = value;
	}

	public void CheckIfWeHaveToTakeThumbnail() {
		// A stored thumbnail blocks further captures until Init clears it.
		if (recording && !paused && thumbnail == null) {
			TakeThumbnail();
		}
	}

	public void TakeThumbnail() {
		StartCoroutine(captureThumbnail());
	}

	private IEnumerator captureThumbnail() {
		// ReadPixels needs the finished frame, which WaitForEndOfFrame gives;
		// thumbnailDelegateAction runs only after the texture is stored.
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		thumbnail = texture;
		if (thumbnailDelegateAction != null) {
			thumbnailDelegateAction();
		}
	}

	public void ShareRecord(int matchId) {
		metadata["match_id"] = matchId;
		object title;
		// A missing or non-string title reaches the share call as null.
		metadata.TryGetValue("title", out title);
		PlatformIntegrationManager.Instance.platformService.ShareOnSocialNetwork(SocialNetworkType.OTHER, title as string, ConstantsDR.GetStoreURL(), thumbnail);
	}

	public void PlayLastRecording() {
		Debug.LogWarning("no replay player on this platform, last recording metadata : " + string.Join(", ", metadata));
	}
}
