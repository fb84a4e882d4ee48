/*
 * Keeps the player's save in sync with the mobile platform cloud. LoadFromCloud starts a fetch: a
 * named Google Play snapshot on Android, and Game Center saved games elsewhere. Either result is
 * parsed from JSON into a CloudSave and passed to CheckIfCloudSaveBetter, which decides whether it
 * replaces local data. Saving serializes GetSaveToPushInCloud and is refused until a load was
 * requested, with the static fields carrying state from load to save.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Models;

public class MobileCloudManager{
	public static Action afterCloudCallback;
	/// <summary>
	/// Team size of the last parsed cloud save; while it is zero, SaveInCloudAndroid skips its
	/// fewer-characters check.
	/// </summary>
	public static int numberOfCharactersInCloud;
	/// <summary>
	/// Set once a load is requested, before any result arrives; both save methods return early
	/// while it is false.
	/// </summary>
	public static bool triedToLoadFromCloud=false;
	/*
	 * Save/Load
	 * 
	 * */
	public static void LoadFromCloud(){

		Debug.LogError ("Cloud: Load from cloud");
		if(DevUtils.isAndroid()){
			LoadDRSnapshot();
		}else{
			CheckIfWeNeedToLoadInCloudIOS();
		}

		triedToLoadFromCloud = true;

	}

	public static void CheckIfCloudSaveBetter(CloudSave cloudSave){
		Debug.Log ("Cloud: number of warriors in Cloud : "+cloudSave.team.warriorList.Count+" number in team : "+PlayerModel.Instance.team.warriorList.Count);
		numberOfCharactersInCloud=cloudSave.team.warriorList.Count;
		// The cloud counts as off only when the build constant, the local setting and the cloud
		// save's own setting are all false. In that case nothing is loaded, and only a local team
		// of one against a larger cloud team leads to a confirmation dialog, if the splash screen
		// exists.
		if(!DevUtils.CLOUD_ENABLED_ON_MOBILE && !PlayerModel.Instance.settings.isCloudEnableOnMobile && !cloudSave.settings.isCloudEnableOnMobile){
			Debug.LogError("Cloud: not enable on mobile");
			if(PlayerModel.Instance.team.warriorList.Count==1 && cloudSave.team.warriorList.Count>1){
				if(PlayerModel.Instance.splashMain!=null){
					Debug.Log("We have a cloud save, but cloud not enable, propose to enable it");
					PlayerModel.Instance.splashMain.ShowConfirmDialogForCloudSave(cloudSave);
				}
				return;
			}
		}else{
			// With the cloud on, the larger team wins: local 3 against cloud 5 loads the cloud,
			// and 5 against 3 keeps local. With 4 against 4, the cloud loads only if its
			// lastSaveDatetime has more ticks, so a tie keeps local.
			if(PlayerModel.Instance.team.warriorList.Count<cloudSave.team.warriorList.Count){
				Debug.Log("Cloud: more char in cloud, load it !!!");
				LoadFromCloud(cloudSave);
				return;
			}else if(PlayerModel.Instance.team.warriorList.Count>cloudSave.team.warriorList.Count){
				Debug.Log("Cloud: less char in cloud, don't load it");
				return;
			}else{
				if(PlayerModel.Instance.player.lastSaveDatetime.Ticks < cloudSave.player.lastSaveDatetime.Ticks){
					LoadFromCloud(cloudSave);
				}else{
					Debug.Log("Cloud: save in cloud older, don't do anything: current "+PlayerModel.Instance.player.lastSaveDatetime+" / cloud = "+cloudSave.player.lastSaveDatetime);
				}
				return;
			}
		}
	}


	public static void LoadFromCloud(CloudSave cloudSave){
		Debug.Log ("Cloud: replace local datas by cloud datas");
		PlayerModel.Instance.LoadFromCloudSave (cloudSave);
	}

	public static void InvokeCallback(){
		// With no callback set, waitingAsyncLoad is left untouched.
		if(afterCloudCallback==null){
			return;
		}
		
		PlayerModel.Instance.waitingAsyncLoad = false;
		
		afterCloudCallback.Invoke();
	}

	/**
	 * ANDROID
	 * */
	public static void LoadDRSnapshot(){
		Debug.Log ("Cloud: LoadDRSnapshot android ");
		// The load result arrives in ActionGameSaveLoaded, or in ActionGameLoadedConflict when two
		// versions of the snapshot conflict.
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict += ActionGameLoadedConflict;
		SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(DevUtils.DR_CLOUD_SAVE_NAME);
	}


	static void ActionGameSaveLoaded(GP_SpanshotLoadResult res) {
		// Only the parse-failure and failed-load paths here call InvokeCallback; a failed load
		// also tries to create a snapshot from local data.
		if (res.IsSucceeded) {
			Debug.Log ("Cloud: load json : "+res.Snapshot.stringData);
			try{
				CloudSave cloudSave=LitJson.JsonMapper.ToObject<CloudSave>(res.Snapshot.stringData);
				CheckIfCloudSaveBetter(cloudSave);
			}catch(System.Exception e){
				Debug.LogError("Cloud: Exception : "+e);
				InvokeCallback();
			}
		}else{
			Debug.LogError("no cloud save available, we create one");
			SaveInCloudAndroid();
			InvokeCallback();
		}
		
		
	}

	/// <summary>
	/// Picks which of two snapshots to keep: a side with no data or no parsable team loses.
	/// Otherwise Snapshot wins with more warriors, or with equal counts and a later
	/// lastSaveDatetime. Fewer warriors, an equal or older date, or any exception while comparing
	/// keeps ConflictingSnapshot.
	/// </summary>
	static void ActionGameLoadedConflict(GP_SnapshotConflict res) {
		if(res.Snapshot==null || res.Snapshot.stringData==null){
			res.Resolve(res.ConflictingSnapshot);
			return;
		}
		
		if(res.ConflictingSnapshot==null || res.ConflictingSnapshot.stringData==null){
			res.Resolve(res.Snapshot);
			return;
		}
		
		
		try{
			CloudSave localCloudSave=LitJson.JsonMapper.ToObject<CloudSave>(res.Snapshot.stringData);
			CloudSave remoteCloudSave=LitJson.JsonMapper.ToObject<CloudSave>(res.ConflictingSnapshot.stringData);
			if(localCloudSave==null || localCloudSave.team==null || localCloudSave.team.warriorList==null){
				res.Resolve(res.ConflictingSnapshot);
				return;
			}
			if(remoteCloudSave==null || remoteCloudSave.team==null || remoteCloudSave.team.warriorList==null){
				res.Resolve(res.Snapshot);
				return;
			}
			
			if(localCloudSave.team.warriorList.Count>remoteCloudSave.team.warriorList.Count){
				res.Resolve(res.Snapshot);
				return;
			}else if(localCloudSave.team.warriorList.Count==remoteCloudSave.team.warriorList.Count && localCloudSave.player.lastSaveDatetime.Ticks>remoteCloudSave.player.lastSaveDatetime.Ticks){
				res.Resolve(res.Snapshot);
				return;
			}
		}catch(System.Exception){
			Debug.LogError("one cloud save missing lastSaveDatetime");
		}
		
		res.Resolve(res.ConflictingSnapshot);
	}

	public static void SaveInCloudAndroid(){
		if(!triedToLoadFromCloud){
			return;
		}

		// Blocks overwriting a cloud save that had more characters, for example 5 in the cloud
		// against 3 locally.
		if(numberOfCharactersInCloud>0 && PlayerModel.Instance.team.warriorList.Count<numberOfCharactersInCloud){
			Debug.LogError("Cloud: Don't save before trying load !");
			return;
		}

		// The description timestamp is the last local save time, not the current clock.
		DateTime now=PlayerModel.Instance.player.lastSaveDatetime;
		Debug.Log ("Cloud: New  Game Save Requested, Creating new save..");		
		string saveName = DevUtils.DR_CLOUD_SAVE_NAME;
		string description = "Modified data at: " + now.ToString("MM/dd/yyyy H:mm:ss");		
		int texIdx = PlayerModel.Instance.player.getCurrentTheme();
		Sprite spr = Resources.Load<Sprite>("sprites/fight/themes/theme_1/theme_1_background");
		// The cover image copies the sprite's rectangle out of its texture into a new Texture2D;
		// GetPixels needs the sprite's texture to be readable.
		Texture2D screenShot = new Texture2D( (int)spr.rect.width, (int)spr.rect.height );
		
		Color[] pixels = spr.texture.GetPixels((int)spr.textureRect.x,
		                                       (int)spr.textureRect.y,
		                                       (int)spr.textureRect.width,
		                                       (int)spr.textureRect.height);
		screenShot.SetPixels(pixels);
		screenShot.Apply();
		
		
		// The result handler unsubscribes itself, so each save request holds one subscription.
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(saveName, description, screenShot, LitJson.JsonMapper.ToJson(GetSaveToPushInCloud()), 0);
	}
	static void ActionGameSaveResult(GP_SpanshotLoadResult result) {
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		Debug.Log("Cloud: ActionGameSaveResult: " + result.Message);
		
		if(result.IsSucceeded) {
			Debug.Log("Cloud: Games Saved: " + result.Snapshot.meta.Title);
		} else {
			Debug.Log("Cloud: Games Save Failed");			
		}
	}


	/**
	 * Both services
	 * */
	public static CloudSave GetSaveToPushInCloud(){
		// Bundles the PlayerModel parts into one CloudSave; both platform save paths serialize it
		// with LitJson.
		CloudSave cloudSave=new CloudSave(PlayerModel.Instance.player,
		                                  PlayerModel.Instance.team,
		                                  PlayerModel.Instance.bench,
		                                  PlayerModel.Instance.inventory,
		                                  PlayerModel.Instance.settings,
		                                  PlayerModel.Instance.workshop,
		                                  PlayerModel.Instance.builderInformations,
		                                  PlayerModel.Instance.dungeonInProgress
			                              );
		return cloudSave;
	}
	






	void HandleActionSavesResolved (GK_SavesResolveResult res) {
		if(res.IsSucceeded) {
			Debug.Log("Resolved loaded");			
		} else {
			Debug.Log("Failed: " + res.Error.ToString());			
		}	
	}

	
	/**
	 * IOS methods
	 * */
	public static void CheckIfWeNeedToLoadInCloudIOS()	{
		Debug.Log("CheckIfWeNeedToLoadInCloudIOS");

		// Without Game Center nothing is fetched, though LoadFromCloud still marks the load as
		// tried.
		if (!GameCenterManager.IsInitialized)	{			
			Debug.LogError("GameCenter not initialized !");
			return;
		}
		
		ISN_GameSaves.ActionSavesFetched += HandleActionSavesFetched;
		SA.Common.Pattern.Singleton<ISN_GameSaves>.Instance.FetchSavedGames();
	}
	
	static void HandleActionSavesFetched (GK_FetchResult res) 	{
		if(res.IsSucceeded) 		{

			Debug.Log("Cloud: " + res.SavedGames.Count + " saves loaded.");
			if(res.SavedGames.Count>0){
				foreach(GK_SavedGame svGame in res.SavedGames) 	{
					Debug.Log ("Cloud: Selected game : "+svGame.Name);

					// Only saves named DR_CLOUD_SAVE_NAME load data; others are only logged. Each
					// match triggers its own load and comparison.
					if(svGame.Name.Equals (DevUtils.DR_CLOUD_SAVE_NAME)){
						Debug.Log("save found, load datas");
						svGame.ActionDataLoaded += ActionDataLoaded;
						svGame.LoadData();
					}else{
						Debug.Log("unselectable : "+svGame.Name+" delete it ?");
					}
				}
			}
		} else {
			Debug.Log("Cloud: HandleActionSavesFetched Failed: " + res.Error.Message);			
		}
	}
	
	static void ActionDataLoaded (GK_SaveDataLoaded saveDataLoaded) {		
		string json=Encoding.UTF8.GetString(saveDataLoaded.SavedGame.Data);
		Debug.Log("Cloud: ActionDataLoaded / success json = "+json);
		CloudSave cloudSave=LitJson.JsonMapper.ToObject<CloudSave>(json);
		CheckIfCloudSaveBetter(cloudSave);

		saveDataLoaded.SavedGame.ActionDataLoaded -= ActionDataLoaded;
	}



	public static void SaveOnIOS(){		
		if (!GameCenterManager.IsInitialized)	{			
			Debug.LogError("GameCenter not initialized !");
			return;
		}

		if(!triedToLoadFromCloud){
			Debug.LogError("Cloud: Don't save before trying load !");
			return;
		}
		
		string datastr = LitJson.JsonMapper.ToJson(GetSaveToPushInCloud());
		PlatformIntegrationManager.Instance.platformService.SaveInCloud(datastr, DevUtils.DR_CLOUD_SAVE_NAME);
	}


	
	
}
