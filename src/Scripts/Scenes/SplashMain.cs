/*
 * First scene: registers itself with PlayerModel, offers a cloud save in a dialog, then leaves on
 * the first frame that nothing is pending. A dungeon in progress reopens the exploration scene
 * with its state and team; otherwise the menu opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashMain : MonoBehaviour
{
	public GameObject cloudSaveDialog;
	public Button confirmCloudSaveButton;
	public Button refuseCloudSaveButton;
	private CloudSave cloudSaveProposed;
	private bool leaving;

	// PlayerModel loads the save, or makes a new game on the first start
	void Start()
	{
		PlayerModel.Instance.splashMain = this;
		PlayerModel.Instance.currentScene = "SplashScene";
		cloudSaveDialog.SetActive(false);
		confirmCloudSaveButton.onClick.AddListener(ConfirmCloudSave);
		refuseCloudSaveButton.onClick.AddListener(RefuseCloudSave);
		// A corrupted save is only logged and the start goes on.
		if (PlayerModel.Instance.SAVE_CORRUPTED)
		{
			Debug.LogError("the save can't be read: it is left as it is");
		}
		if (DevUtils.isAndroid())
		{
			VelvaLix.LicenseChecking.CheckAndroidLicense();
		}
	}

	void Update()
	{
		// Waits while the cloud dialog is open or an async load runs; leaving makes sure only one
		// scene load starts.
		if (leaving || cloudSaveDialog.activeSelf || PlayerModel.Instance.waitingAsyncLoad)
		{
			return;
		}
		leaving = true;
		// a dungeon left by quitting mid-way (ExplorationMain.OnApplicationQuit) is resumed where it was
		if (PlayerModel.Instance.dungeonInProgress.dungeon != null)
		{
			PlayerModel.Instance.dungeonInProgress.fillDungeonModelWithInstance(DungeonModel.Instance);
			// The team comes from the restored dungeon so exploration goes on with the same
			// fighters.
			PlayerModel.Instance.team = DungeonModel.Instance.team;
			PlayerModel.Instance.dungeonLoaded = true;
			// a manor floor plays its manor's quest (ManorMain.generateDungeon); an infinite floor plays none
			Quest quest = DungeonModel.Instance.manorSelected ?? DungeonModel.Instance.currentQuest;
			if (quest != null)
			{
				DungeonService.currentQuestId = quest.number;
			}
			SceneTransition.LoadScene("ExplorationScene");
			return;
		}
		SceneTransition.LoadScene("MenuScene");
	}

	public void ShowConfirmDialogForCloudSave(CloudSave cloudSave)
	{
		cloudSaveProposed = cloudSave;
		cloudSaveDialog.SetActive(true);
	}

	public void ConfirmCloudSave()
	{
		// Cloud use is turned on before the proposed save is loaded.
		PlayerModel.Instance.settings.isCloudEnableOnMobile = true;
		MobileCloudManager.LoadFromCloud(cloudSaveProposed);
		cloudSaveDialog.SetActive(false);
	}

	public void RefuseCloudSave()
	{
		cloudSaveDialog.SetActive(false);
	}
}
