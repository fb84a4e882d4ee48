/*
 * Shows the end-of-dungeon victory window and applies its rewards. hasFinishDungeon branches on
 * the dungeon type to fill the labels, add gold and items to the inventory, record quest or floor
 * progress and start online result saves. It then schedules the chest, gold and drop animations
 * with Invoke, timed from endGemsAnimation. The two result services are polled from Update until
 * they report completion, and the callbacks swap between loader, retry and arena panels. The
 * sharing methods build a per-mode text and either share the replay recording or a screenshot.
 * Continuing, by button or the A binding, exits the dungeon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class TreasureWindow : GenericExplorationModal
{
	public Text victoryText;
	public Text dungeonName;
	public I18NText dungeonType;
	public List<GameObject> successTargetList;
	public GemContainer gemContainer;
	public GameObject heroicModeContainer;
	public GameObject successListContainer;

	public GameObject manorContainer;
	public Image manorImage;
	public Slider pourcentSlider;

	public GameObject treasure;
	public GameObject purseContainer;
	public GameObject treasureContainer;
	public GameObject treasureAlreadyOpen;
	public VoteContainer voteContainer;
	public GameObject shareButton;
	public GameObject shareReplayContainer;
	public GameObject thumbnailContainer;
	public Image thumbnailPreviewImage;
	public Text timeText;
	public List<GameObject> charEndDungeonPrefabList;
	public GameObject dropContainer;
	public Text goldText;
	public Text contractText;

	public GameObject coinContainer;
	public Animator goldAnimator;

	public GameObject explorationContainer;
	public GameObject arenaContainer;
	public GameObject infiniteContainer;
	public Text infiniteBlueprintText;
	public Image ennemyIconImage;
	public GameObject retryContainer;
	public GameObject loader;


	/// <summary>
	/// Gold awarded for this run: each dungeon-type branch of hasFinishDungeon sets it before it is
	/// added to the player, used as the gold text animation target and sent in the arena result.
	/// </summary>
	public int goldWin = 0;
	/// <summary>
	/// Set by getPourcentManorAchieved only when the stored manor percentage rises;
	/// animateManorChange refreshes the flag sprite only when it is true.
	/// </summary>
	public bool manorPourcentHasChanged = false;
	static float delayBetweenGems=0.5f;
	/// <summary>
	/// 0.5 * 2 + 1.5 = 2.5 seconds: the chest opens at 1.5 s, and coins and drops start at 2.5 s.
	/// </summary>
	static float endGemsAnimation = delayBetweenGems*2 + 1.5f;

	/// <summary>
	/// Drops shown by animateDrops. The campaign, manor and infinite methods replace it; the pirate
	/// method appends to it.
	/// </summary>
	public List<Drop> dropList;

	public SoundPlayer goldAudioSource;

	public Button continueButton;

	public SaveGameResultService saveGameService;
	public MatchResultService friendMatchResultService;

	/// <summary>
	/// The base Start is called explicitly first. The slider and gems are reset before any
	/// animation. The purse is hidden only for INFINITE runs. The saved in-progress dungeon is
	/// cleared and persisted.
	/// </summary>
	void Start () {
		base.Start ();
		pourcentSlider.value = 0;
		gemContainer.resetGemNumber ();
		validButton = continueButton;
		purseContainer.SetActive( !(DungeonModel.Instance.dungeonType == DungeonType.INFINITE));
		PlayerModel.Instance.dungeonInProgress.dungeon = null;
		PlayerModel.Instance.dungeonInProgress.Save();
	}

	void Update() {
		base.Update ();
		// Each service's Update returns true once its request has finished; nulling the field
		// stops further polling.
		if (saveGameService != null) {
			if(saveGameService.Update()) {
				saveGameService = null;
			}
		}

		if(friendMatchResultService != null ) {
			if(friendMatchResultService.Update()) {
				friendMatchResultService = null;
			}
		}
	}

	void LateUpdate() {
		// The A binding continues only while no focused popup is reported open for this window, so
		// the input is not taken from an open popup.
		if (!RaycastDetector.isAnyPopupWithFocusOpened (gameObject) && PlayerBindings.Instance.bindings.A.WasPressed) {
			continueAfterSave();
		}
	}


	/// <summary>
	/// Entry point once a dungeon is won. Per-type branches set labels, gold, drops and saves. The
	/// shared code after the switch hides or shows the gem and heroic panels, pays goldWin,
	/// schedules animations when the chest is not already open, and saves the player.
	/// </summary>
	public void hasFinishDungeon(){
		loadTeam ();
		timeText.text = DungeonService.timeFromBegin ();
		bool chestAlreadyOpen = false;
		string dungeonNameText = string.Empty;
		string dungeonTypeText = "NORMAL_MODE";
		switch (DungeonModel.Instance.dungeonType) {
		case DungeonType.CAMPAIGN:
			explorationContainer.SetActive(true);
			infiniteContainer.SetActive(false);
			treasure.SetActive(true);
			arenaContainer.SetActive(false);
			// currentQuestId is used as a position in the quest list, not matched against quest
			// numbers.
			Quest questDone = GameModel.Instance.GetQuestList().ElementAt(DungeonService.currentQuestId);
			dungeonNameText = Strings.Get("QUEST_"+ questDone.number+"_NAME");
			dungeonTypeText = "NORMAL_MODE";
			if(PlayerService.hasFinishQuest(DungeonService.currentQuestId)){
				if(questDone.isManor){
					// Each manor floor is worth 20 percent: floor 3 gives 60, and the chest counts
					// as already opened if the stored percentage is 60 or more.
					int pourcentOfThisFloor = DungeonModel.Instance.manorLevel*20;
					chestAlreadyOpen = pourcentOfThisFloor <= PlayerService.getPourcentAchievedForQuest(DungeonService.currentQuestId);
					Debug.Log("Manor level "+DungeonModel.Instance.manorLevel+" finished. chestAlreadyOpen : " + chestAlreadyOpen + " pourcentOfThisFloor = "+pourcentOfThisFloor+" PlayerService.getPourcentAchievedForQuest (DungeonService.currentQuestId) = "+PlayerService.getPourcentAchievedForQuest (DungeonService.currentQuestId));
					// Only the top floor (5 * 20 = 100), when reached for the first time,
					// increments the full-manor platform stat.
					if(pourcentOfThisFloor == 100 && ! chestAlreadyOpen) {
						PlatformIntegrationManager.Instance.platformService.IncreaseGameState("FINISH_A_FULL_MANOR",1,new SetGameStatCallback(
							delegate(int stats) {
								Debug.Log("FINISH_A_FULL_MANOR : "+stats );
							},
							delegate(string msg) {
								Debug.Log("Error : "+msg );
							}
							)
						);
					}
				}else{
					// A non-manor quest that was already finished gives no chest again.
					chestAlreadyOpen = true;
				}
			}else{
				chestAlreadyOpen = false;
			}

			// If the player's current quest number is below this quest id, the chest is granted
			// regardless of the finish record.
			if(PlayerModel.Instance.player.currentQuestNumber<DungeonService.currentQuestId){
				chestAlreadyOpen = false;
			}

			if (DungeonModel.Instance.isHeroic) {
				dungeonTypeText = "HEROIC_MODE";
				// Heroic runs always open the chest and replace the mode label.
				chestAlreadyOpen = false;
			}

			if(chestAlreadyOpen){
				explorationContainer.gameObject.SetActive(false);
			}else{
				explorationContainer.gameObject.SetActive(true);
				}
			if(chestAlreadyOpen){
				treasureContainer.SetActive(false);
				treasureAlreadyOpen.SetActive (true);
				Debug.Log ("treasureOpen");
				treasure.GetComponent<Animator> ().SetBool ("alreadyOpenChest", true);
			}else{
				treasureContainer.SetActive(true);
				treasureAlreadyOpen.SetActive (false);
				goldText.text = "0";
				if(questDone.isManor){
					// manorLevel is 1-based, so floor 1 reads the first entry of manorLevelList.
					ManorLevel manorLevelDone = questDone.manorLevelList.ElementAt(DungeonModel.Instance.manorLevel-1);
					Treasure treasure = manorLevelDone.treasure;
					goldWin = treasure.gold;
					giveDropInManor(treasure.dropList);
					// The manor flag refresh runs after 1.25 seconds, once
					// getPourcentManorAchieved below has set the flag.
					Invoke("animateManorChange",5*.25f);
				}else{
					goldWin=questDone.getGoldWin(); 
					calculAndGiveDrops(questDone);
				}
				// analytics
				PlatformIntegrationManager.Instance.platformService.IncreaseGameState("DUNGEON_FINISHED",1,new SetGameStatCallback(
				delegate(int value) {
					Debug.Log("Nb of treasure openned : "+value);
				},
				delegate(string msg) {
					Debug.Log("Error : "+msg );
				}
				));
				// analytics - end
			}
			int pourcent=0;
			if(DungeonModel.Instance.isManor()){
				// getPourcentManorAchieved also saves the raised manor percentage itself before
				// the save below.
				pourcent = getPourcentManorAchieved();
				manorContainer.SetActive(true);
				dungeonType.gameObject.SetActive(false);
				Debug.Log("success list disable. Manor pourcent achieved : "+pourcent);
				successListContainer.SetActive(false);
			}else{
				if(DungeonModel.Instance.isHeroic){
					// Heroic completion is recorded as 200, above the 100 of a full normal clear.
					pourcent = 200;
				}else{
					pourcent=getPourcentAchieved(questDone);
					successListContainer.SetActive(true);
				}
				manorContainer.SetActive(false);
				// The gem animation is scheduled only for non-manor campaign quests.
				Invoke("delayedGemsAnimation",0.5f);
			}

			// The achieved percentage is persisted for this quest id, then the analytics events
			// are sent.
			QuestFinished questFinishedInformation = new QuestFinished();
			questFinishedInformation.questId=DungeonService.currentQuestId;
			questFinishedInformation.pourcentAchieved = pourcent;
			PlayerService.saveQuestFinished (questFinishedInformation);
			DRAnalyticsUtils.SendFinishedQuest(questFinishedInformation.questId);
			if(DRAnalyticsUtils.Has10Characters()){
				DRAnalyticsUtils.SendCharacterUsed();
			}
			break;
		case DungeonType.TEST_IT:
			// Test dungeons show no chest and award no gold.
			explorationContainer.SetActive(true);
			arenaContainer.SetActive(false);
			treasureContainer.SetActive(false);
			treasure.SetActive(false);
			dungeonNameText = "TEST_DUNGEON";
			dungeonTypeText = "TEST_MODE";
			goldWin = 0;
			break;
		case DungeonType.ARENA:
			explorationContainer.SetActive(false);
			treasure.SetActive(false);
			dungeonNameText = Strings.Get ("DUNGEON_OF")+" "+DungeonModel.Instance.match.player.playerName;
			dungeonTypeText = "ARENA_MODE";
			goldWin = 0;
			ennemyIconImage.sprite = DungeonModel.Instance.match.player.GetProfileImageSprite();
			// The displayed count matches the 15 units of item 1058 added just below.
			contractText.text = "15";
			InventoryService.AddNumberOfItem(1058,15);

			// analytics
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("DUNGEON_FINISHED",1,new SetGameStatCallback(
				delegate(int value) {
					Debug.Log("Nb of treasure openned : "+value);
				},
				delegate(string msg) {
					Debug.Log("Error : "+msg );
				}
				)
				);

			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("WIN_ARENA_MATCH",1,new SetGameStatCallback(
				delegate(int value) {
					Debug.Log("Nb of arena match won : "+value);
				},
				delegate(string msg) {
					Debug.Log("Error : "+msg );
				}
				)
				);
			// analytics - end
			saveMatch();
			break;
		case DungeonType.FRIEND_MATCH:
			explorationContainer.SetActive(false);
			dungeonNameText = Strings.Get ("DUNGEON_OF")+" "+DungeonModel.Instance.match.player.playerName;
			dungeonTypeText = "FRIENDS_MODE";
			goldWin = 0;
			ennemyIconImage.sprite = DungeonModel.Instance.match.player.GetProfileImageSprite();
			// analytics
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("PLAY_MATCH_WITH_FRIEND",1,new SetGameStatCallback(
				delegate(int value) {
					Debug.Log("Nb of match in friends: "+value);
				},
				delegate(string msg) {
					Debug.Log("Error : "+msg );
				}
				)
				);
			// analytics - end
			saveFriendMatch();
			break;
		case DungeonType.WORKSHOP:
			explorationContainer.SetActive(false);
			arenaContainer.SetActive(false);
			treasure.SetActive(false);
			// Loads the voting panel for the played workshop dungeon.
			voteContainer.LoadForWorkshopId(DungeonModel.Instance.workshopDungeonId, null);
			voteContainer.gameObject.SetActive(true);
			dungeonNameText = DungeonModel.Instance.workshopDungeonName;
			dungeonTypeText = "FREE_MODE_DUNGEON";
			goldWin = 0;
			break;
		case DungeonType.INFINITE:
			explorationContainer.SetActive (true);
			infiniteContainer.SetActive (true);
			arenaContainer.SetActive (false);
			treasureContainer.SetActive (true);
			treasure.SetActive (true);
			dungeonNameText = Strings.Get ("FLOOR") + " " + DungeonModel.Instance.infiniteDungeonLevel;
			dungeonTypeText = "INFINITE_MODE";
			Treasure treasureInfinite = new Treasure ();
			// Infinite floors award no gold.
			treasureInfinite.gold = 0;
			goldText.text = "" + treasureInfinite.gold;
			goldWin = treasureInfinite.gold;
			// The count grows with the floor: floor 6 gives 4 + 6 = 10, shown and added as item
			// 1058.
			int blueprintNumber = 4 + DungeonModel.Instance.infiniteDungeonLevel;
			infiniteBlueprintText.text = "" + blueprintNumber;
			InventoryService.AddNumberOfItem (1058, blueprintNumber);
			calculAndGiveDropsInInfiniteDungeon ();
			// The best floor and the leaderboard score are updated only when this floor beats the
			// stored best.
			if(PlayerModel.Instance.player.floorAchieved<DungeonModel.Instance.infiniteDungeonLevel){
				PlayerModel.Instance.player.floorAchieved = DungeonModel.Instance.infiniteDungeonLevel;
				PlatformIntegrationManager.Instance.platformService.SubmitScore("endless_dungeon", DungeonModel.Instance.infiniteDungeonLevel);
			}
			break;
		case DungeonType.PIRATE:
			explorationContainer.SetActive(true);
			infiniteContainer.SetActive (false);
			arenaContainer.SetActive (false);
			treasureContainer.SetActive (true);
			treasure.SetActive (true);
			treasureAlreadyOpen.SetActive (false);
			dungeonNameText = Strings.Get ("PIRATE_TRIAL");
			dungeonTypeText = "PIRATE_MODE";
			Treasure treasurePirate = new Treasure ();
			treasurePirate.gold = 0;
			// Bet levels 0, 1 and 2 pay 10, 50 and 200 gold. Any other level leaves 0.
			switch(RouletteMain.selectedBetLevel) {
			case 0:
				treasurePirate.gold = 10;
				break;
			case 1:
				treasurePirate.gold = 50;
				break;
			case 2:
				treasurePirate.gold = 200;
				break;
			}
			goldText.text = "" + treasurePirate.gold;
			goldWin = treasurePirate.gold;
			calculAndGiveDropsInPirateDungeon ();
			// Marked as already open, so no chest animation plays. The gold label was set directly
			// above instead.
			chestAlreadyOpen = true;
			break;
		}
		if(DungeonModel.Instance.dungeonType != DungeonType.TEST_IT){
			// Every finished run except a test run flags the shop for refresh.
			PlayerModel.Instance.player.needRefreshShop = true;
		}
		if(DungeonModel.Instance.dungeonType == DungeonType.CAMPAIGN){
			if(DungeonModel.Instance.isHeroic){
				successListContainer.gameObject.SetActive(false);
				// The heroic panel is not shown while a replay is being recorded.
				if(!ExploRecordingUtils.Instance.isRecording()){
					heroicModeContainer.gameObject.SetActive(true);
				}
			}else{
				heroicModeContainer.gameObject.SetActive(false);
			}
		}else{
			// Gems only apply to campaign quests.
			gemContainer.gameObject.SetActive(false);
		}
		dungeonName.text = dungeonNameText;
		dungeonType.key = dungeonTypeText;
		// Gold is paid once here, for every type, after the branch has fixed goldWin.
		PlayerService.addGold (goldWin);
			
		// Animation
		Debug.Log("chestAlreadyOpen : "+chestAlreadyOpen);
		// The chest opens 1 second before coins and drops, and the gold text counts up after
		// endGemsAnimation.
		if(!chestAlreadyOpen){
			treasure.GetComponent<SoundPlayer> ().play ("exploration/treasure");
			Invoke("animateOpenChest",endGemsAnimation-1);
			animateGoldWinText();
			Invoke("animateChestLoot",endGemsAnimation);
			Invoke("animateDrops",endGemsAnimation);
		}

		if (PlayerModel.Instance.dungeonInProgress != null) {
			PlayerModel.Instance.dungeonInProgress.dungeon=null;
		}

		// The player is saved after all rewards and progress above have been applied.
		PlayerModel.Instance.saveAll ();
		PlayerModel.Instance.tryToUpdateBackup ();
		LoadContentForSharingReplay ();
	}

	/// <summary>
	/// Hides both sharing controls first, then shows the replay panel if recording, otherwise shows
	/// the share button only where the platform supports sharing tools.
	/// </summary>
	public void LoadContentForSharingReplay(){
		shareReplayContainer.SetActive (false);
		shareButton.SetActive(false);

		if (ExploRecordingUtils.Instance.isRecording ()) {
			shareReplayContainer.SetActive (true);
			// With no thumbnail yet, the preview stays hidden and LoadThumbnail is registered to
			// run when the capture is ready.
			if ( ExploRecordingUtils.Instance.thumbnail == null) {
				thumbnailContainer.SetActive(false);
				ExploRecordingUtils.Instance.TakeThumbnail();
				ExploRecordingUtils.Instance.thumbnailDelegateAction = new System.Action(LoadThumbnail);
			} else {
				LoadThumbnail();
			}
			// Recording is stopped here, once the thumbnail is requested or loaded.
			ExploRecordingUtils.Instance.StopRecord ();
		} else {
			shareButton.SetActive(DevUtils.isSupportingShareTools());
		}
	}

	public void LoadThumbnail(){
		thumbnailContainer.SetActive(true);
		// Uses a fixed 130 by 80 region from the origin with a centred pivot, so the thumbnail
		// texture must be at least that size.
		Sprite thumbnailSprite = Sprite.Create(ExploRecordingUtils.Instance.thumbnail, new Rect(0, 0, 130, 80),new Vector2(0.5f,0.5f));
		thumbnailPreviewImage.sprite = thumbnailSprite;
	}

	/// <summary>
	/// Builds a localized share text for the current mode by replacing a placeholder and appending
	/// a fixed suffix. Non-heroic campaign, test and pirate runs, and workshop runs, return an
	/// empty string.
	/// </summary>
	public string GetTextToShare(){
		string textKey = string.Empty;
		string replacementString = string.Empty;
		string textToShare = string.Empty;
		switch (DungeonModel.Instance.dungeonType) {
		case DungeonType.CAMPAIGN:
			if(DungeonModel.Instance.isHeroic){
				textKey = "SHARE_HEROIC_WIN";
				textToShare = Strings.Get (textKey);
				// The key here is the quest name key without the _NAME suffix used in
				// hasFinishDungeon.
				textToShare = textToShare.Replace("[DUNGEON_NAME]", Strings.Get ("QUEST_" + DungeonModel.Instance.currentQuest.number)) + " http://replay.example/share";
			}
			break;
		case DungeonType.ARENA:
			// Integer Random.Range excludes its upper bound, so one of the variants 1 to 5 is
			// picked.
			textKey = "SHARE_ARENA_WIN_"+UnityEngine.Random.Range(1,6);
			replacementString = DungeonModel.Instance.match.player.GetNameForSharing();
			textToShare = Strings.Get (textKey);
			textToShare = textToShare.Replace("[NAME]", replacementString) + " http://replay.example/share";
			break;
		case DungeonType.FRIEND_MATCH:
			textKey = "SHARE_ARENA_WIN_"+UnityEngine.Random.Range(1,6);
			replacementString = DungeonModel.Instance.match.player.GetNameForSharing();
			textToShare = Strings.Get (textKey);
			textToShare = textToShare.Replace("[NAME]", replacementString) + " http://replay.example/share";
			break;
		case DungeonType.INFINITE:
			textKey = "SHARE_INFINITE_MANOR_1";
			replacementString = ""+DungeonModel.Instance.infiniteDungeonLevel;
			textToShare = Strings.Get (textKey);
			textToShare = textToShare.Replace("[FLOOR]", replacementString) + " http://replay.example/share";
			break;
		case DungeonType.WORKSHOP:
			textToShare = string.Empty;
			break;
		}
		Debug.Log ("texte to share : "+textKey+" = "+textToShare);
		return textToShare;
	}

	/// <summary>
	/// Tags the recording with mode, league (arena only), language and the share text, then shares
	/// it under the current match id. Any exception is logged by stack trace and not rethrown.
	/// </summary>
	public void ShareReplay(){
		try {
			ExploRecordingUtils.Instance.SetMetadata("game_mode", DungeonModel.Instance.dungeonType.ToString());
			if(DungeonModel.Instance.dungeonType == DungeonType.ARENA){
				if(DungeonModel.Instance.match.player != null){
					// Leagues 0 to 3 map to names. Any other value sets no league tag.
					switch(DungeonModel.Instance.match.player.getLeague()){
					case 0:
						ExploRecordingUtils.Instance.SetMetadata("league", "BRONZE");
						break;
					case 1:
						ExploRecordingUtils.Instance.SetMetadata("league", "SILVER");
						break;
					case 2:
						ExploRecordingUtils.Instance.SetMetadata("league", "GOLD");
						break;
					case 3:
						ExploRecordingUtils.Instance.SetMetadata("league", "PLATINIUM");
						break;
					}
				}
			}
			ExploRecordingUtils.Instance.SetMetadata("language", Strings.getCurrentLanguage());
			ExploRecordingUtils.Instance.SetMetadata("title", GetTextToShare());
			ExploRecordingUtils.Instance.ShareRecord (DungeonModel.Instance.match.matchId);
		} catch (Exception e) {
			Debug.LogError ("Exception : "+e.StackTrace);
		}
	}

	public void ShareOnSocialNetworks(){
		// If screenshots can be attached, a coroutine captures one. Otherwise a text-only share is
		// sent and this window is hidden.
		if(PlatformIntegrationManager.Instance.platformService.IsScreenshotAvailableOnSocialNetwork(SocialNetworkType.TWITTER)){
			StartCoroutine(TakeSnapshot(SocialNetworkType.TWITTER));
		}else{
			PlatformIntegrationManager.Instance.platformService.ShareOnSocialNetwork(SocialNetworkType.TWITTER, GetTextToShare(), ConstantsDR.GetStoreURL(), null);
			this.gameObject.SetActive(false);
		}
		string eventName = "SHARE";
		Dictionary<string, object> eventProperties = new Dictionary<string, object>();
		// The analytics type is always ARENA_MATCH, whatever mode was played.
		eventProperties.Add("type", "ARENA_MATCH");
		eventProperties.Add ("platform", PlatformIntegrationManager.Instance.platformService.GetPlatformName());
		DRAnalyticsUtils.SendAnalytics (eventName, eventProperties);
	}

	/// <summary>
	/// Shows the share window for the current team, waits one second and then for the end of the
	/// frame so ReadPixels reads a fully rendered screen, and passes the full-screen RGB24 capture
	/// to the share call.
	/// </summary>
	public IEnumerator TakeSnapshot(SocialNetworkType networkType)
	{
		PlayerModel.Instance.exploMain.explorationShareWindow.LoadForCurrentTeam ();
		PlayerModel.Instance.exploMain.explorationShareWindow.gameObject.SetActive (true);
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForSeconds(1);
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		// Apply uploads the read pixels to the texture before it is handed over.
		texture.Apply();
		PlatformIntegrationManager.Instance.platformService.ShareOnSocialNetwork(networkType, GetTextToShare(), ConstantsDR.GetStoreURL(), texture);
		PlayerModel.Instance.exploMain.explorationShareWindow.gameObject.SetActive (true);
	}

	public void ShowLastRecord(){
		ExploRecordingUtils.Instance.PlayLastRecording ();
	}
	
	/// <summary>
	/// Slot i shows warrior i when the team has one. Extra slots are hidden, so 3 warriors with 4
	/// slots hide the fourth.
	/// </summary>
	public void loadTeam(){
		int indexChar = 0;
		foreach(GameObject char_go in charEndDungeonPrefabList){
			if(indexChar+1 <= DungeonModel.Instance.team.warriorList.Count){
				Warrior towarbook_war = DungeonModel.Instance.team.warriorList.ElementAt(indexChar);
				charEndDungeonPrefabList.ElementAt(indexChar).SetActive(true);
				char_go.GetComponent<EndFightCharBehaviour>().loadForWarrior(towarbook_war,0);
			}else{
				char_go.SetActive(false);
			}
			indexChar++;
		}
	}

	/// <summary>
	/// Grants the campaign chest. Fixed treasure drops come first, then a possible heroic item,
	/// then random picks from the item-level pool until numberOfItems entries exist. Each drop is
	/// added to the inventory as it is chosen.
	/// </summary>
	public void calculAndGiveDrops(Quest questDone){
		List<Item> itemPossibleList =  DungeonService.getDropPossibleList (questDone.dungeon.treasure.itemLevel);
		dropList = new List<Drop> ();
		if(questDone.dungeon.treasure.dropList!=null){
			foreach(int drop_itemID in questDone.dungeon.treasure.dropList){
				dropList.Add(new Drop(drop_itemID,1));
				InventoryService.AddItem(drop_itemID);
			}
		}
		if(DungeonModel.Instance.isHeroic){
			int themeOfHeroicDungeon = DungeonModel.Instance.dungeon.theme;
			int chanceOfHeroicDrop = HeroicItemDropUtil.GetChanceToDropHeroic(themeOfHeroicDungeon);
			// The roll is 0 to 100 inclusive and succeeds when it is at most the chance: a chance
			// of 30 succeeds on 31 of 101 outcomes.
			int chanceRandom = UnityEngine.Random.Range(0,101);
			if(chanceRandom <= chanceOfHeroicDrop){
				Item heroicItemSelected = HeroicItemDropUtil.GetHeroicItemDrop(themeOfHeroicDungeon);
				dropList.Add(new Drop(heroicItemSelected.item_id,1));
				InventoryService.AddItem(heroicItemSelected.item_id);
			}
		}

		// Counting starts at the drops already listed, so numberOfItems 4 with one fixed drop adds
		// 3 random picks. An empty pool adds none.
		for(int iNbItem = dropList.Count; iNbItem<questDone.dungeon.treasure.numberOfItems; iNbItem++){
			if(itemPossibleList.Count==0){
				continue;
			}
			int numberRandom = UnityEngine.Random.Range(0,itemPossibleList.Count);
			Item itemSelected = itemPossibleList.ElementAt(numberRandom);
			Drop drop = new Drop();
			drop.itemId = itemSelected.item_id;
			drop.number = 1;
			if(DungeonModel.Instance.isHeroic){
				// Heroic runs give 1 to 3 of each random item.
				drop.number = UnityEngine.Random.Range(1,4);
			}

			// A pick equal to an existing entry, by Drop's equality, increases that entry's number
			// instead of adding a new one. The inventory still receives the full amount.
			if(dropList.Contains(drop)){
				dropList.ElementAt(dropList.IndexOf(drop)).number += drop.number;
			}else{
				dropList.Add(drop);
			}
			InventoryService.AddNumberOfItem(drop.itemId, drop.number);

		}
	}

	/// <summary>
	/// Turns a manor floor's item ids into drops, merging equal entries by count, and adds one unit
	/// to the inventory per id listed.
	/// </summary>
	public void giveDropInManor(List<int> manorItemList){
		dropList = new List<Drop> ();
		foreach(int drop_itemID in manorItemList){
			Drop drop = new Drop();
			drop.itemId = drop_itemID;
			drop.number = 1;
			if(dropList.Contains(drop)){
				dropList.ElementAt(dropList.IndexOf(drop)).number++;
			}else{
				dropList.Add(drop);
			}
			InventoryService.AddItem(drop.itemId);
		}
	}

	/// <summary>
	/// Builds candidate pools from all items usable at the player's current item level: type 2
	/// (sellable, non-heroic, non-enchanted), type 1 (sellable, not super potion) and type 3
	/// (sellable, global, not drop-only). It then grants one from each of the first two pools and
	/// up to three plug picks.
	/// </summary>
	public void calculAndGiveDropsInInfiniteDungeon(){
		int max_level_item_hero = PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber);
		List<Drop> heroicItemList = new List<Drop>();
		List<Drop> superPotionList = new List<Drop>();
		List<Drop> plugList = new List<Drop>();
		foreach(Item item in GameModel.Instance.getAllItems()){
			Drop itemToAdd = new Drop();
			itemToAdd.itemId = -1;
			itemToAdd.number = 0;
			if(item.type == 2){
				if(!item.isHeroic && item.lvl_req<=max_level_item_hero && !item.isEnchanted && item.canSell ){
					itemToAdd.itemId = item.item_id;
					itemToAdd.number = 1;
					heroicItemList.Add(itemToAdd);
				}
			}else if(item.type == 1){
				if(!item.isSuperPotion && item.lvl_req<=max_level_item_hero && item.canSell){
					itemToAdd.itemId = item.item_id;
					// Extra quantity scales with the floor: level 12 gives 12 / 5 = 2, so
					// Random.Range(0, 2) yields 0 or 1 and the count is 1 or 2. Below floor 5 the
					// count is always 1.
					itemToAdd.number = 1 +UnityEngine.Random.Range(0,DungeonModel.Instance.infiniteDungeonLevel/5);
					superPotionList.Add(itemToAdd);
				}
			}else if(item.type == 3){
				if(item.global && !item.onlyAvailableInDrop && item.lvl_req<=max_level_item_hero && item.canSell){
					itemToAdd.itemId = item.item_id;
					itemToAdd.number = 1 +UnityEngine.Random.Range(0,DungeonModel.Instance.infiniteDungeonLevel/5);
					plugList.Add(itemToAdd);
				}
			}
		}
		dropList = new List<Drop>();
		int indexRandom1 = UnityEngine.Random.Range(0,heroicItemList.Count);
		dropList.Add(heroicItemList[indexRandom1]);
		InventoryService.AddItem(heroicItemList[indexRandom1].itemId);
		int indexRandomSuperPotion = UnityEngine.Random.Range(0,superPotionList.Count);
		dropList.Add(superPotionList[indexRandomSuperPotion]);
		InventoryService.AddNumberOfItem(superPotionList[indexRandomSuperPotion].itemId, superPotionList[indexRandomSuperPotion].number);
		for(int iPlug =0; iPlug<3;iPlug++){
			int indexRandomPlug = UnityEngine.Random.Range(0,plugList.Count);
			if(plugList[indexRandomPlug]!=null){
				// A plug equal to one already in dropList is skipped, so repeated picks give fewer
				// than three plugs.
				if(!dropList.Contains(plugList[indexRandomPlug])){
					dropList.Add(plugList[indexRandomPlug]);
					InventoryService.AddNumberOfItem(plugList[indexRandomPlug].itemId,plugList[indexRandomPlug].number);
				}
			}
		}
	}

	/// <summary>
	/// Appends one heroic item themed after the selected bet level and adds it to the inventory.
	/// </summary>
	public void calculAndGiveDropsInPirateDungeon(){
		int itemTheme = PlayerModel.Instance.rouletteScene.ThemeCorrespondingToSelectedBetLevel();
		Item heroicItemSelected = HeroicItemDropUtil.GetHeroicItemDrop(itemTheme);
		dropList.Add(new Drop(heroicItemSelected.item_id,1));
		InventoryService.AddItem(heroicItemSelected.item_id);
	}

	/// <summary>
	/// Counts the bonus challenges the player succeeded: 0, 1, 2 or 3 give 0, 33, 66 or 100, with 3
	/// special-cased to reach 100.
	/// </summary>
	public int getPourcentAchieved(Quest questDone){
		int numberSuccess = 0;
		foreach(BonusChallenge bonusChallenge in questDone.bonusChallengeList){
			if(BonusChallengeValidator.doesPlayerHasSuccessBonus(bonusChallenge)){
				numberSuccess++;
			}
		}
		if(numberSuccess==3){
			return 100;
		}
		return numberSuccess*33;
	}

	/// <summary>
	/// Shows the flag for the stored progress, raises the stored percentage to floor * 20 if lower,
	/// then saves and returns it. Stored 40 at floor 3 becomes 60 and sets manorPourcentHasChanged.
	/// </summary>
	public int getPourcentManorAchieved(){
		manorImage.sprite = FlagObject.getSpriteForQuestFinished(PlayerService.getQuestFinishedInformation(DungeonModel.Instance.manorSelected.number));

		QuestFinished questFinished = PlayerService.getQuestFinishedInformation(DungeonModel.Instance.manorSelected.number);
		Debug.Log("level of manor done : "+DungeonModel.Instance.manorLevel +" = "+DungeonModel.Instance.manorLevel*20);
		if(questFinished.pourcentAchieved<DungeonModel.Instance.manorLevel*20){
			questFinished.pourcentAchieved = DungeonModel.Instance.manorLevel*20;
			manorPourcentHasChanged = true;
		}
		PlayerService.saveQuestFinished (questFinished);
		return questFinished.pourcentAchieved;
	}

	/// <summary>
	/// First pass checks whether every challenge is achieved, since that decides each gem's
	/// animation. The second pass starts gem i after 0.5 * i + 1 seconds (1, 1.5, 2).
	/// successTargetList needs an entry per challenge, and gems past the third get an empty trigger
	/// name.
	/// </summary>
	public void playGemsAnimation(List<BonusChallenge> bonusChallengeList){
		bool heroicAllBonus = true;
		List<bool> achievedList = new List<bool>();
		foreach(BonusChallenge bonus in bonusChallengeList){
			bool achieved = BonusChallengeValidator.doesPlayerHasSuccessBonus(bonus);
			if(!achieved){
				heroicAllBonus = false;
			}
			achievedList.Add(achieved);
		}

		int bonusIndex = 0;
		foreach(BonusChallenge bonus in bonusChallengeList){
			bool achieved = achievedList.ElementAt(bonusIndex);
			string animationTriggerName = string.Empty;
			switch(bonusIndex){
			case 0:
				animationTriggerName = "gemBlueAnimation";
				break;
			case 1:
				animationTriggerName = "gemPurpleAnimation";
				break;
			case 2:
				animationTriggerName = "gemGreenAnimation";
				break;
			}
			if(heroicAllBonus){
				// When all are achieved, each gem's check mark is enabled and the fullValidated
				// trigger is set once per gem.
				successTargetList.ElementAt(bonusIndex).GetComponent<SuccessTarget>().cocheSprite.enabled = true;
				successListContainer.GetComponent<Animator>().SetTrigger("fullValidated");
			}
			successTargetList.ElementAt(bonusIndex).GetComponent<SuccessTarget>().animationForSuccess(bonus,achieved,delayBetweenGems*bonusIndex+1,
				successListContainer.GetComponent<Animator>(),animationTriggerName,heroicAllBonus);
			bonusIndex++;
		}
		
	}

	public void delayedGemsAnimation(){
		// Looks the quest up again by the same list position used in hasFinishDungeon.
		Quest questDone = GameModel.Instance.GetQuestList().ElementAt(DungeonService.currentQuestId);
		playGemsAnimation(questDone.bonusChallengeList);
	}

	public void animateManorChange(){
		// Swaps in the flag for the new percentage only if getPourcentManorAchieved raised it.
		if(manorPourcentHasChanged){
			manorImage.sprite = FlagObject.getSpriteForQuestFinished(PlayerService.getQuestFinishedInformation(DungeonModel.Instance.manorSelected.number));
		}
	}

	public void animateOpenChest(){
		treasure.GetComponent<Animator>().SetTrigger("openChest");
	}

	public void animateDrops(){
		// Drops are loaded with the same delay used by the gold text.
		dropContainer.GetComponent<DropContainer>().loadDrops(dropList,endGemsAnimation);
	}

	public void animateGoldWinText(){
		// The counter animates up to goldWin after endGemsAnimation, while the coin sound starts
		// immediately.
		goldText.GetComponent<GoldTextAnimated>().valueToReach = goldWin;
		goldText.GetComponent<GoldTextAnimated> ().startAnimationWithDelay (endGemsAnimation);
		goldAudioSource.play ("coins");
	}

	public void animateChestLoot(){
		coinContainer.SetActive(true);
		// The coin animator is enabled here before triggering, at the same time the drops start.
		goldAnimator.GetComponent<Animator> ().enabled = true;
		goldAnimator.GetComponent<Animator> ().SetTrigger ("start");
		explorationContainer.GetComponent<SoundPlayer> ().play ("exploration/gold_treasure");
	}

	public void continueAfterSave(){
		// Continuing is ignored while the dialog modal is open.
		if(PlayerModel.Instance.exploMain.dialogModal.activeSelf){
			return;
		}
		DungeonModel.Instance.exitDungeon ();
	}

	/// <summary>
	/// Shows the loader, builds the arena result (result code 2, score from the dungeon timer,
	/// current team) and starts the upload that Update polls. The callbacks then show the arena
	/// panel or the retry panel.
	/// </summary>
	public void saveMatch(){
		arenaContainer.SetActive (false);
		retryContainer.SetActive (false);
		loader.SetActive (true);
		
		DungeonResult result = new DungeonResult ();
		result.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
		result.matchId = DungeonModel.Instance.match.matchId;
		result.result = 2;
		result.gold = goldWin;
		result.score = DungeonModel.Instance.timer;
		result.team = DungeonModel.Instance.team;
		Debug.Log ("exit -> success");
		saveGameService = new SaveGameResultService (new System.Action (saveMatchSuccess), new System.Action (saveMatchError), result);
		saveGameService.Start ();
		if(DRAnalyticsUtils.IsAnExpertPlayerInArena()){
			DRAnalyticsUtils.SendAnalyticsForExpertPlayer("VICTORY");
		}
	}

	public void saveMatchSuccess(){
		// Marks the match as saved before revealing the arena panel.
		DungeonModel.Instance.match.alreadySaved = true;
		arenaContainer.SetActive (true);
		loader.SetActive (false);
		retryContainer.SetActive (false);
	}
	/// <summary>
	/// On failure only the retry panel stays visible.
	/// </summary>
	public void saveMatchError() {
		arenaContainer.SetActive (false);
		loader.SetActive (false);
		retryContainer.SetActive (true);
	}

	/// <summary>
	/// Same flow as saveMatch for friend matches, sending score 1, no points and no team, with the
	/// same success and error callbacks as arena matches.
	/// </summary>
	public void saveFriendMatch(){
		Debug.Log ("save friend match");
		arenaContainer.SetActive (false);
		retryContainer.SetActive (false);
		loader.SetActive (true);
		
		MatchResultRequest result = new MatchResultRequest ();
		result.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
		result.matchId = DungeonModel.Instance.match.matchId;
		result.result = 2;
		result.points = 0;
		result.score = 1;
		result.team = null;
		friendMatchResultService = new MatchResultService (new System.Action (saveMatchSuccess), new System.Action (saveMatchError), result, true);
		friendMatchResultService.Start ();
	}
	
	public void saveFriendMatchSuccess(){
		arenaContainer.SetActive (true);
		loader.SetActive (false);
		retryContainer.SetActive (false);
	}
	public void saveFriendMatchError() {
		arenaContainer.SetActive (false);
		loader.SetActive (false);
		retryContainer.SetActive (true);
	}
}
