/*
 * Sets the player's online name, then saves the profile to the server. validate fetches platform
 * infos, stores name and platform id, and starts a SaveDungeonService that Update polls each frame
 * until it answers. Success marks the profile saved online and leaves the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProfileMain : MonoBehaviour {

	public InputField playerName;
	public InfoContainer infoContainer;

	private SaveDungeonService saveService;

	void Start () {
		playerName.text = PlayerModel.Instance.player.onlineProfile.playerName;
	}

	void Update () {
		// The service is dropped after its first answer, since each later Update on it would run
		// the callbacks again.
		if (saveService != null && saveService.Update()) {
			saveService = null;
		}
	}

	public void validate () {
		// A name of only spaces trims to empty and is refused.
		if (playerName.text.Trim().Equals(string.Empty)) {
			infoContainer.showInfo(Strings.Get("PLEASE_CHANGE_DEFAULT_NAME"));
			return;
		}
		PlatformIntegrationManager.Instance.platformService.GetPlayerInfos(new PlayerInfosCallback(delegate(PlayerInfos playerInfos) {
			PlayerModel.Instance.player.onlineProfile.playerName = playerName.text.Trim();
			PlayerModel.Instance.player.onlineProfile.deviceId = playerInfos.platformId;
			saveService = new SaveDungeonService(new Action(saveSuccess), new Action(saveFail));
			saveService.Start();
		}, delegate(string error) {
			infoContainer.showInfo(Strings.Get("AN_ERROR_OCCURED"));
		}));
	}

	void saveSuccess () {
		PlayerModel.Instance.player.onlineProfile.savedOnline = true;
		PlayerModel.Instance.player.Save();
		SceneTransition.LoadScene(PlayerModel.Instance.viewToReachAfterConfiguration);
	}

	void saveFail () {
		// The server's error message is used as a string key for the shown text.
		infoContainer.showInfo(Strings.Get(saveService.serverError.errorMessage));
	}
}
