/*
 * Edits the recording settings: a toggle for recording and a three-step commentary slider, where 0
 * is off, 1 is microphone only, and 2 is microphone with face camera. Moving the slider applies
 * the commentary mode at once and highlights the matching option. If face-camera permission is
 * missing, it asks the platform for it and falls back to 0 when it cannot be granted.
 * SaveAndRestart stores both values and restarts recording; Cancel hides the panel and resumes
 * recording.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;

public class RecordSettingsPanel : MonoBehaviour {
	public Toggle enabledRecordingToggle;
	public Slider commentarySlider;

	public Text offText;
	public Image microImage;
	public Image cameraImage;
	public Text infoText;

	public void Start () {
		// The listener is added before the saved value is loaded, so restoring a different value
		// applies its commentary mode right away.
		commentarySlider.onValueChanged.AddListener ((float value) => {
			this.ValueChangeCheck();
		});

		enabledRecordingToggle.isOn = PlayerModel.Instance.settings.enabledRecording;
		commentarySlider.value = PlayerModel.Instance.settings.commentaryType;
	}

	public void SaveAndRestart () {
		// The float slider value is cut to an int for storage, matching the cases in
		// ValueChangeCheck.
		PlayerModel.Instance.settings.commentaryType = (int)commentarySlider.value;
		PlayerModel.Instance.settings.enabledRecording = enabledRecordingToggle.isOn;

		ExploRecordingUtils.Instance.StopRecord ();

		this.gameObject.SetActive (false);

		ExploRecordingUtils.Instance.StartRecord ();

	}

	public void Cancel () {
		this.gameObject.SetActive (false);
		ExploRecordingUtils.Instance.Resume ();
	}

	public void UnselectAll () {
		offText.color = new Color (0, 0, 0);
		microImage.color = new Color (0, 0, 0);
		cameraImage.color = new Color (0, 0, 0);
	}

	public void ValueChangeCheck() {
		int value = (int)commentarySlider.value;

		// Every option is dimmed first, so only the selected one stays white.
		UnselectAll ();

		switch (value) {
		case 0:
			ExploRecordingUtils.Instance.EnableCommentary (false, false);
			offText.color = new Color (1, 1, 1);
			infoText.text = string.Empty;
			break;
		case 1:
			ExploRecordingUtils.Instance.EnableCommentary (true, false);
			microImage.color = new Color (1, 1, 1);
			infoText.text = Strings.Get ("COMMENTARY_ONLY");
			break;
		case 2:
			ExploRecordingUtils.Instance.EnableCommentary (true, true);
			cameraImage.color = new Color (1, 1, 1);
			infoText.text = Strings.Get ("RECORD_FACECAM");
			break;
		}

		// Permission is checked only for modes 1 and 2.
		if (!Everyplay.FaceCamIsRecordingPermissionGranted() &&  value > 0) {
			if (DevUtils.isAndroid ()) {
				if (DevUtils.GetAndroidSDKLevel () >= 23) {
					bool isCameraPermissionsGranted = PermissionsManager.IsPermissionGranted (AN_Permission.CAMERA);
					Debug.Log ("Android permission : " + isCameraPermissionsGranted);
					if (!isCameraPermissionsGranted) {
						Debug.Log ("ask permission");
						PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;
						PermissionsManager.Instance.RequestPermissions (AN_Permission.WRITE_EXTERNAL_STORAGE, AN_Permission.CAMERA);
					}
				} else {
					Debug.Log ("Android < 6.0, don't ask permission");
					// Older Android versions are not asked, and commentary is turned off; setting
					// the value runs this method again with 0.
					commentarySlider.value = 0;
				}
			} else {
				Everyplay.FaceCamRecordingPermission += CheckForRecordingPermission;
				Everyplay.FaceCamRequestRecordingPermission();
			}
		}
	}

	void HandleActionPermissionsRequestCompleted (AN_GrantPermissionsResult res) {
		Debug.Log ("HandleActionPermissionsRequestCompleted");
		foreach (var kV in res.RequestedPermissionsState) {
			Debug.Log (kV.Key.ToString () + " / " + kV.Value.ToString ());
		}
	}

	void CheckForRecordingPermission (bool granted)
	{
		if (granted) {
			Debug.Log ("Microphone access was granted");
		} else {
			Debug.Log ("Microphone access was DENIED");
			// Setting the slider to 0 runs ValueChangeCheck again, which turns commentary off.
			commentarySlider.value = 0;
		}
	}
}
