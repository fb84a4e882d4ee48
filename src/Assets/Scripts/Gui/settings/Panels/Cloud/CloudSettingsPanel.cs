/*
 * Mirrors the mobile cloud-save setting in a toggle: Start copies the setting in, LateUpdate
 * copies the toggle back every frame, and LoadSaveFromCloud starts a cloud load.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSettingsPanel : MenuWithSelectableElements {

	public Toggle cloudToggle;

	public CloudSettingsPanel():base(){}

	// Use this for initialization
	public void Start () {
		cloudToggle.isOn = PlayerModel.Instance.settings.isCloudEnableOnMobile;
	}

	// Update is called once per frame
	public void LateUpdate () {
		PlayerModel.Instance.settings.isCloudEnableOnMobile = cloudToggle.isOn;
	}

	public void LoadSaveFromCloud(){
		MobileCloudManager.LoadFromCloud ();
		PlayerModel.Instance.settingsMain.infoContainer.showInfo("Save load from cloud");
	}
}
