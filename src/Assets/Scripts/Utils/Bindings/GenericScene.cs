/*
 * Scene base behaviour that provides debug keyboard shortcuts, resets the cursor on scene load and
 * saves on quit. In demo builds Ctrl+N opens the newsletter window, Ctrl+F2 sets up demo
 * dungeon-builder data and opens dungeon creation, and Ctrl+F5 resets the profile and returns to
 * the splash scene. In other builds Ctrl+F opens the feedback form.
 */
using AssemblyCSharp;
using UnityEngine;

public class GenericScene : MonoBehaviour {

	public GenericScene(){

	}

	protected void LateUpdate(){
		if(DevUtils.isPS4() && ! Application.isEditor){

		}

		if(DevUtils.IS_DEMO){
			if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
				if(Input.GetKeyDown (KeyCode.N)){
					OpenSubscribeToNewsletter();
				}
			}
			if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
				if(Input.GetKeyDown (KeyCode.F2)){
					LevelDesignTestHelper.fullTeamDemoDungeonBuilder();
					InventoryService.fakeInventory();
					PlayerModel.Instance.builderInformations.loadForDemo();
					PlayerModel.Instance.player.preloadWithQuests ();
					SceneTransition.LoadScene("DungeonCreationScene");
				}
			}
			if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
				if(Input.GetKeyDown (KeyCode.F5)){
					// Reinitializes before saveAll, so the reset profile is what gets written.
					PlayerModel.Instance.FirstInitialization();
					ShortcutsService.initShortcuts();
					PlayerModel.Instance.saveAll();
					SceneTransition.LoadScene("SplashScene");
				}
			}
		}else{
			if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
				if(Input.GetKeyDown (KeyCode.F)){
					OpenFeedbackForm();
				}
			}
		}
	}

	public void OpenSubscribeToNewsletter(){
        if (!DevUtils.IS_DEMO)
            return;
        
        Debug.Log("show subscribe to newsletter");
		Transform parentGO = GameObject.Find("Canvas").transform;
		
		var subscribeWindow = (GameObject)Instantiate (Resources.Load ("prefabs/feedback/subscribeToNewsletter"));
		// This needs an object named Canvas in the scene. Scale and position are reset after
		// parenting so the window sits at the canvas origin at unit local scale.
		subscribeWindow.transform.SetParent (parentGO);
		subscribeWindow.transform.localScale = new Vector3 (1, 1, 1);
		subscribeWindow.transform.localPosition = new Vector3 (0, 0, 0);
	}

	public void OpenFeedbackForm(){
		Debug.Log("show feedback");
		Transform parentGO = GameObject.Find("Canvas").transform;

		var gmPrefab = (GameObject)Instantiate (Resources.Load ("prefabs/feedback/feedbackWindow"));
		gmPrefab.transform.SetParent (parentGO);
		gmPrefab.transform.localScale = new Vector3 (1, 1, 1);
		gmPrefab.transform.localPosition = new Vector3 (0, 0, 0);
	}

	void OnLevelWasLoaded(int level) {
		CursorManager.SetDefaultCursor ();
	}

	void OnApplicationQuit(){
		// Nothing is saved on quit while the save is flagged corrupted.
		if(PlayerModel.Instance.SAVE_CORRUPTED)
            return;
        
		PlayerModel.Instance.saveAll ();
		PlayerModel.Instance.tryToUpdateBackup();
		// Outside the editor the work ends here; the Steam shutdown and the removal of objects
		// tagged deleteOnApplicationQuit run only in the editor.
		if(!Application.isEditor)
            return;
        
		if(DevUtils.shouldUseSteam() && Application.isEditor){
			Debug.Log("disconnect steam");
			Steamworks.SteamAPI.Shutdown();
		}
		GameObject[] goToDelete=GameObject.FindGameObjectsWithTag("deleteOnApplicationQuit");
		foreach(GameObject go in goToDelete){
			Destroy(go);
		}
	}
}
