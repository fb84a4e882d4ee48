/*
 * Runs the dungeon exploration scene. Start shows a loading mask and schedules LoadMenu, which
 * builds the menus, lays out the UI for mobile or desktop, begins the dungeon when needed and then
 * runs DelayedInit to load the map, skills bar and mode labels. A direction key or a cell click
 * leads to endFlip, which marks the room visited and then chooses one path: a monster or trap
 * modal, a key door, a magic door password, or a plain move. moveToSelectedCell starts the token's
 * move, and endOfMovement applies the destination room's contents in a fixed order. The fields
 * cellToMove, isMoving and meetingTrapOrMonster carry state across these steps. Many steps are
 * chained with Invoke by method name, so those names must keep matching the strings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// Other code reaches this instance through PlayerModel.Instance.exploMain, which Start sets.
/// Update and LateUpdate call the SceneWithHelpWindow base versions first, and LoadMenu sets the
/// inherited isBackEnabled.
/// </summary>
public class ExplorationMain : SceneWithHelpWindow {

	public GameObject loadingMask;
	private bool  removeMask;
	/// <summary>
	/// Start replaces this with a new SpriteImageCaching, so any value assigned in the inspector is
	/// overwritten.
	/// </summary>
	public SpriteImageCaching imageCaching;

	public const int TOP = 1;
	public const int RIGHT = 2;
	public const int BOTTOM = 3;
	public const int LEFT = 4;

	public Vector3 originPosition;
	public Quaternion originRotation;
	public float shake_decay = 0.02f;
	public float coef_shake_intensity = 0.5f;
	public float shake_intensity = 0;

	public GameObject menuContainer;
	public GameObject menuPrefabs;
	public GameObject characterToken;

	public ExplorationMap explorationMap;

	public Image cameraImage;
	public BonusChallengeList bonusChallengeContainer;
	public Text gameModeText;
	public Text opponentNameText;
	public InfoContainer infoContainer;


	public IntroductionDisplayer introductionTextDisplayer;

	public GameObject monsterModal;
	public GameObject trapModal;
	public GameObject trapResultModal;
	public GameObject dialogModal;
	public SecondaryEventModal secondaryEventModal;
	public SignModal signModal;
	/// <summary>
	/// Taken from menusInstance.myTeamModal in LoadMenu and left null when the menus have no team
	/// modal; isAnyModalOpen checks for null before reading it.
	/// </summary>
	private GameObject teamModal;
	public TreasureWindow treasureWindow;
	public ExplorationShareWindow explorationShareWindow;

	public GameObject leftMenu;

	public GameObject skillsBar;

	public SkillsBarForGamePad skillsBarDetailedForGamePad;
	public GameObject skillOutFightModal;

	/// <summary>
	/// The cell that the pending move, dialog, modal, door or fight refers to. endFlip,
	/// manageAutoMove and DelayedInit set it. The delayed calls showDialogModal, moveToSelectedCell
	/// and StartFight read it when they fire, so it must not change between scheduling and firing.
	/// </summary>
	public Cell cellToMove;

	/// <summary>
	/// Set by moveToSelectedCell, openDoor, openMagicDoor, the portal step and skill use. Cleared
	/// by endOfMovement and teleportToPosition. While it is true, openDoor and openMagicDoor return
	/// without doing anything.
	/// </summary>
	public bool isMoving = false;
	/// <summary>
	/// While true, shouldAuthorizeClick refuses every click.
	/// </summary>
	public bool isOpenOrCloseBonusChallengeContainer = false;

	public ConfirmDialog confirmDialog;
	public ConfirmDialog confirmOpenTreasureDialog;
	public PasswordModal passwordModal;

	public GameObject keysGlobalContainer;
	public GameObject keysCounterContainer;
	public Text keyNumber;
	public GameObject HeroicKeyCounterContainer;
	public Text HeroicKeyNumber;
	/// <summary>
	/// The rooms queued for auto move. manageAutoMove always targets index 0, and endOfMovement
	/// removes each room as it is reached.
	/// </summary>
	public List<Room> roomToMoveList = new List<Room>();
	public String musicUsed;
	/// <summary>
	/// Set when a monster or trap is met. Because isAnyModalOpen reports true while it is set,
	/// clicks stay blocked until StartFight or hideTrapResult clears it.
	/// </summary>
	public bool meetingTrapOrMonster = false;

	public bool isAutoMoving = false;
	/// <summary>
	/// The room already handed to endFlip. manageAutoMove runs every frame but calls endFlip once
	/// per target, and null means no step is in flight.
	/// </summary>
	public Room currentRoomTargetInAutoMove = null;

	/// <summary>
	/// Raised for 0.5 s by justDidAnAction and checked by shouldAuthorizeClick. It is separate from
	/// antiClickSpam, which only gates movePlayer.
	/// </summary>
	public bool antiSpamSecurity = false;

	/// <summary>
	/// Each service is polled from Update until its Update() returns true. The field is then set to
	/// null so the service is not polled again.
	/// </summary>
	public SaveGameResultService saveGameService;
	public MatchResultService matchResultService;
	FeedbackService feedbackService;

	public GameObject gameOverWindow;
	public SoundPlayer abilitiesAudioSource;

	private bool antiClickSpam = false;

	/// <summary>
	/// Reset in LoadMenu so that DelayedInit can log how long its setup took.
	/// </summary>
	DateTime timer = DateTime.Now;


	/// <summary>
	/// Start registers this scene in PlayerModel before anything else runs. LoadMenu fires at 0.05
	/// s, well before the mask hides at 0.3 s, so the menu build happens behind the mask.
	/// </summary>
	void Start () {
		Debug.LogError("start explo " + DateTime.Now);
		loadingMask.SetActive(true);
		PlayerModel.Instance.exploMain = this;
		PlayerModel.Instance.currentScene = "ExplorationScene";
        imageCaching = new SpriteImageCaching ();
        Invoke("HideLoadingMask", 0.3f);
		Invoke ("LoadMenu", 0.05f);
	}

	/// <summary>
	/// Loads FightScene directly, without filling FightModel or saving progress as StartFight does.
	/// </summary>
	public void StartFakeFight() {
		SceneManager.LoadScene("FightScene");
	}


	public void HideLoadingMask(){
		loadingMask.SetActive(false);
	}

	/// <summary>
	/// Instantiates the menus under menuContainer. Zero offsetMin and offsetMax place its edges on
	/// its anchors, with unit scale and zero local position.
	/// </summary>
	public void LoadMenu(){

		GameObject menus = Instantiate (menuPrefabs) as GameObject;
		menus.transform.SetParent (menuContainer.transform);
		menus.transform.localScale = new Vector3 (1f, 1f, 1f);
		menus.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		menus.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		menus.transform.localPosition = new Vector3 (0f, 0f, 0f);
		// Read again at the end of this method and by isAnyModalOpen.
		PlayerModel.Instance.menusInstance = menus.GetComponent<Menus>();

		timer = DateTime.Now;


		if (PlayerModel.Instance.menusInstance != null && PlayerModel.Instance.menusInstance.myTeamModal != null) {
			teamModal = PlayerModel.Instance.menusInstance.myTeamModal.gameObject;
		}

		isBackEnabled = false;
		treasureWindow.gameObject.SetActive (false);
		trapModal.SetActive(false);
		trapResultModal.SetActive (false);
		monsterModal.SetActive (false);

		// If the mobile layout throws, the error goes to a FeedbackService polled in Update and
		// the scene keeps running with whatever layout changes were applied before the exception.
		if (DevUtils.isMobile ()) {
			try {
				adaptExploForMobile ();
			} catch (Exception e) {
				FeedbackRequest feedbackRequest = new FeedbackRequest ("Impossible to adapt exploration for mobile : " + e.ToString (), 0, PlayerModel.Instance.player.onlineProfile.playerName, "automatic_feedback");
				feedbackService = new FeedbackService (null, null, feedbackRequest);
				feedbackService.Start ();
			}
		} else {
			setExploDefaultPosition ();
		}


		// This runs after setExploDefaultPosition. On a console without a gamepad, the container
		// is first closed there and then opened here.
		if (DevUtils.hasAGamePad () || DevUtils.isConsole ()) {
			bonusChallengeContainer.Open ();
		}

		// BeginDungeon runs once per load, guarded by dungeonLoaded, and only for NORMAL dungeons
		// that are not manors. Other dungeon types arrive already begun.
		if (!PlayerModel.Instance.dungeonLoaded && DungeonModel.Instance.dungeonType == DungeonType.NORMAL && !DungeonModel.Instance.isManor()) {

			PlayerModel.Instance.dungeonLoaded = true;
			DungeonService.BeginDungeon (GameModel.Instance.GetQuestList () [DungeonService.currentQuestId]);

			// In debug builds it clears the viewed dialogs, builds a test team and begins the
			// dungeon again with quest index 4, replacing the one begun just above.
			if (DevUtils.IS_DEBUG) {
				PlayerModel.Instance.player.dialogAlreadyViewed = new List<String>();
				Debug.Log ("fake dungeon");
				LevelDesignTestHelper.fakeTeamWithElvireAnemAndRose ();

				Quest questTest = GameModel.Instance.GetQuestList () [4];
				DungeonService.BeginDungeon (questTest);
				Debug.Log ("entrance : " + questTest.dungeon.getEntranceRoom ());

			}

			checkIfNeedAnIntroductionText ();

		}

		// A track already playing for this exploration theme keeps going instead of restarting.
		if (!MusicManager.doesCurrentMusicIsType (MusicType.EXPLORATION, DungeonModel.Instance.dungeon.theme)) {
			MusicHelper.Instance.playWithLoop (MusicManager.generateMusic(MusicType.EXPLORATION, DungeonModel.Instance.dungeon.theme));
		}

		// Despite its name, DelayedInit is called directly here, after the menus, layout and
		// dungeon are ready.
		DelayedInit();

		PlayerModel.Instance.menusInstance.rightMenu.GetCharacterInformationWindow ();


	}

	/// <summary>
	/// The map must be loaded and refreshed before getCurrentCell and centerCameraOnCharacter are
	/// used further down.
	/// </summary>
	public void DelayedInit(){
		loadMap();

		refreshMap();

		if (DevUtils.hasAGamePad()) {
			LoadSkillBarForGamePad ();
		} else {
			skillsBar.gameObject.SetActive(true);
			skillsBarDetailedForGamePad.gameObject.SetActive(false);
			skillsBar.GetComponent<SkillsBar>().loadSkillsBar();
		}

		dialogModal.SetActive(false);

		if (getCurrentCell().room.hasADialog() && !DungeonService.isRoomCleaned(getCurrentCell().roomIndex)) {
			cellToMove = getCurrentCell(); //Indispensable pour la modal
			// While the introduction is showing, the dialog is skipped here, and
			// hideIntroductionText schedules it once the introduction is dismissed.
			if (!introductionTextDisplayer.gameObject.activeSelf) {
				Invoke("showDialogModal", 0.2f);
			}
		}
		explorationMap.centerCameraOnCharacter();
		// The equipment help opens once, and only after the first mob has been killed.
		if (!HelpService.hasReadHelp("helpWindowEquipment") && PlayerModel.Instance.player.firstMobKilled) {
			OpenHelpPrefab("helpWindowEquipment");
			HelpService.setHelpAsRead("helpWindowEquipment");
		}

		if(!HelpService.hasReadHelp("HEROIC_DIALOG") && DungeonModel.Instance.isHeroic){
			dialogModal.GetComponent<DialogModal>().loadDialog(OutOfExplorationDialogs.getDialogForHeroic(), infoContainer);
			HelpService.setHelpAsRead("HEROIC_DIALOG");
		}

		if (!HelpService.hasReadHelp ("helpWindowLevelUp")) {
			foreach (Warrior warrior in PlayerModel.Instance.team.warriorList) {
				// The inner hasReadHelp check keeps the help to one window even when several
				// warriors have talent points.
				if (warrior.talentPoints > 0 && !HelpService.hasReadHelp ("helpWindowLevelUp")) {
					OpenHelpPrefab ("helpWindowLevelUp");
					HelpService.setHelpAsRead ("helpWindowLevelUp");
				}
			}
		}

        // dungeonType is compared with the enum member of value 0. Otherwise the mode text is
        // shown; for INFINITE it gets the floor label and level appended, so level 7 adds " ", the
        // label, " " and "7".
        if (DungeonModel.Instance.dungeonType == 0 && !DungeonModel.Instance.isHeroic)
        {
            bonusChallengeContainer.gameObject.SetActive(true);
            gameModeText.gameObject.SetActive(false);
            opponentNameText.gameObject.SetActive(false);
		} else {
			bonusChallengeContainer.gameObject.SetActive(false);
			gameModeText.gameObject.SetActive(true);
			gameModeText.text = DungeonService.getModeText ();
			if (DungeonModel.Instance.dungeonType == DungeonType.INFINITE) {
				gameModeText.text += " " + Strings.Get ("FLOOR") + " " + DungeonModel.Instance.infiniteDungeonLevel;
			}

			// The opponent name appears only in ARENA with a match loaded; other non-normal types
			// show the mode text alone.
			if(DungeonModel.Instance.dungeonType == DungeonType.ARENA && DungeonModel.Instance.match != null){
				opponentNameText.gameObject.SetActive(true);
				opponentNameText.text = DungeonModel.Instance.match.player.playerName;
			}
        }


		// Replay recording is considered for these five dungeon types; heroic counts whatever its
		// type.
		if (DungeonModel.Instance.dungeonType == DungeonType.ARENA || DungeonModel.Instance.dungeonType == DungeonType.FRIEND_MATCH || DungeonModel.Instance.isHeroic || DungeonModel.Instance.dungeonType == DungeonType.WORKSHOP || DungeonModel.Instance.dungeonType == DungeonType.INFINITE)
        {
            CheckToLaunchReplayRecording();
        }
		Debug.Log ("delay Start: " + (DateTime.Now - timer));
	}

	/// <summary>
	/// The services are polled even while the map locks actions, but auto move pauses. GC.Collect
	/// runs on frames that are multiples of 120, such as 120 and 240.
	/// </summary>
	void Update() {
		base.Update();

		if (saveGameService != null) {
			if (saveGameService.Update ()) {
				saveGameService = null;
			}
		}

		if (matchResultService != null) {
			if (matchResultService.Update ()) {
				matchResultService = null;
			}
		}

		if (feedbackService != null) {
			if (feedbackService.Update ()) {
				feedbackService = null;
			}
		}

		if(explorationMap.isLockingActions()){
			return;
		}

		if (isAutoMoving)
			manageAutoMove ();

		if (Time.frameCount % ( 120) == 0) {
			System.GC.Collect ();
		}
	}

	/// <summary>
	/// LoadInfos runs before the lock checks, so the counters and camera icon update every frame.
	/// Movement keys and the B binding are ignored while the map locks actions or a focused popup
	/// is open.
	/// </summary>
	public void LateUpdate() {
		base.LateUpdate();
		LoadInfos();

		if(explorationMap.isLockingActions()){
			return;
		}

		if(RaycastDetector.isAnyPopupWithFocusOpened()){
			return;
		}


		handleShortcutKeys ();

        if (PlayerBindings.Instance.bindings.B.WasPressed)
        {
            showConfirmDialog();
        }
    }

	public void OpenExplorationHelp(){
		OpenHelpPrefab ("HelpWindowExploration");
	}

	/// <summary>
	/// Loads the prefab by name from Resources under prefabs/exploration/helpWindows and stretches
	/// it over this scene object with zero offsets.
	/// </summary>
	public void OpenHelpPrefab(string helpWindow) {
		GameObject helpPrefab = (GameObject)Instantiate(Resources.Load("prefabs/exploration/helpWindows/" + helpWindow));
		helpPrefab.transform.SetParent(this.gameObject.transform);
		helpPrefab.transform.localScale = new Vector3(1, 1, 1);
		helpPrefab.transform.localPosition = new Vector3(0, 0, 0);
        RectTransform rectTransform = helpPrefab.GetComponent<RectTransform>();
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// Init must run before StartRecord, and neither runs when replay recording is disabled.
    /// </summary>
    public void CheckToLaunchReplayRecording() {
        if (!ExploRecordingUtils.Instance.IsReplayRecordingEnabled())
        {
            return;
        }
        ExploRecordingUtils.Instance.Init();
        ExploRecordingUtils.Instance.StartRecord();

    }

    /// <summary>
    /// Keeps the HUD in step with the model every frame.
    /// </summary>
    private void LoadInfos() {
		// Whenever a gamepad is present but the detailed bar is inactive, the bars are swapped,
		// for example after a gamepad is connected during the scene.
		if (!this.skillsBarDetailedForGamePad.gameObject.activeInHierarchy && DevUtils.hasAGamePad()) {
			//HACK : needed to load skills correctly
			LoadSkillBarForGamePad ();
		}

		// With 3 keys the label reads "3x"; with 0 the counter hides.
		if (DungeonService.getNumberOfKey() > 0) { 
			keysCounterContainer.SetActive(true);
			keyNumber.text = DungeonService.getNumberOfKey() + "x";
		} else {
			keysCounterContainer.SetActive(false);
		}

		// Hidden first and then re-shown each frame, so it disappears as soon as the heroic key is
		// gone.
		HeroicKeyCounterContainer.SetActive(false);
		if (DungeonModel.Instance.isHeroic && DungeonService.hasAHeroicKey()) {
			HeroicKeyCounterContainer.SetActive(true);
		}

		if (PlayerModel.Instance.settings.cameraFocused) {
			cameraImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/exploration/camera_enabled");
		} else {
			cameraImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/exploration/camera_disabled");
		}

	}

    /// <summary>
    /// Snapshots the running dungeon into dungeonInProgress before saveAll, so the save includes
    /// the current exploration state.
    /// </summary>
    void OnApplicationQuit() {
		Debug.Log ("Application ending in exploration");
		PlayerModel.Instance.dungeonInProgress = new DungeonInProgress(DungeonModel.Instance);
        PlayerModel.Instance.saveAll();
        PlayerModel.Instance.tryToUpdateBackup();
    }

	/// <summary>
	/// Stores the current position and rotation as the shake origin and loads shake_intensity from
	/// coef_shake_intensity, which is 0.5 by default.
	/// </summary>
	public void Shake() {
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = coef_shake_intensity;

	}

	/// <summary>
	/// The detailed gamepad object also carries a SkillsBar, which is reloaded after the swap.
	/// </summary>
	public void LoadSkillBarForGamePad() {
		skillsBar.gameObject.SetActive(false);
		skillsBarDetailedForGamePad.gameObject.SetActive(true);
		skillsBarDetailedForGamePad.GetComponent<SkillsBar>().loadSkillsBar();

	}

	/// <summary>
	/// Each direction is checked separately. A second press in the same frame still calls
	/// movePlayer, which antiClickSpam then stops.
	/// </summary>
	public void handleShortcutKeys() {

		if (PlayerBindings.Instance.bindings.move.Up.WasPressed) {
			movePlayer(KeyCode.UpArrow);
		}

		if (PlayerBindings.Instance.bindings.move.Down.WasPressed) {
			movePlayer(KeyCode.DownArrow);
		}

		if (PlayerBindings.Instance.bindings.move.Left.WasPressed) {
			movePlayer(KeyCode.LeftArrow);
		}

		if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
		{
			movePlayer(KeyCode.RightArrow);
		}
	}

	/// <summary>
	/// Sends the head of roomToMoveList to endFlip once. Until endOfMovement removes that room,
	/// later frames see the same target and do nothing.
	/// </summary>
	public void manageAutoMove() {
		if (roomToMoveList == null) {
			return;
		}

		var currentRoomTarget = roomToMoveList.ElementAt(0);

		if (!currentRoomTarget.Equals(currentRoomTargetInAutoMove)) {
			currentRoomTargetInAutoMove = currentRoomTarget;
			cellToMove = explorationMap.getCellAtPos(currentRoomTarget.posX, currentRoomTarget.posY);
			endFlip(cellToMove);
		}else {
		}
	}

	/// <summary>
	/// Shows an introduction only when the player's quest number and the current quest id are equal
	/// and are one of 0, 1, 11, 30 or 49. For example, both at 11 gives INTRODUCTION_Q11 on
	/// intro_2_background, while replaying quest 11 with quest number 12 returns without showing
	/// anything.
	/// </summary>
	public void checkIfNeedAnIntroductionText() {
		string dialogId = string.Empty;
		string imageBackgroundName = "intro_1_background";


		if (PlayerModel.Instance.player.currentQuestNumber == 0 && DungeonService.currentQuestId == 0) {
			dialogId = "INTRODUCTION_Q0";
			imageBackgroundName = "intro_1_background";
		} else if (PlayerModel.Instance.player.currentQuestNumber == 1 && DungeonService.currentQuestId == 1) {
			dialogId = "INTRODUCTION_Q1";
			imageBackgroundName = "intro_1_background";
		} else if (PlayerModel.Instance.player.currentQuestNumber == 11 && DungeonService.currentQuestId == 11) {
			dialogId = "INTRODUCTION_Q11";
			imageBackgroundName = "intro_2_background";
		} else if (PlayerModel.Instance.player.currentQuestNumber == 30 && DungeonService.currentQuestId == 30) {
			dialogId = "INTRODUCTION_Q30";
			imageBackgroundName =  "intro_3_background";
		} else if (PlayerModel.Instance.player.currentQuestNumber == 49 && DungeonService.currentQuestId == 49) {
			dialogId = "INTRODUCTION_Q49";
			imageBackgroundName =  "intro_4_background";
		} else {
			return;
		}

		dialogModal.SetActive (false);
		introductionTextDisplayer.LoadIntroductionText(dialogId, imageBackgroundName);

		if(GameObject.Find (dialogId) != null){
			GameObject.Find (dialogId).SetActive (true);
		}
	}

	/// <summary>
	/// The hide animation gets 1 s before the displayer is deactivated. The room dialog that
	/// DelayedInit skipped during the introduction is scheduled here under the same condition.
	/// </summary>
	public void hideIntroductionText() {

		introductionTextDisplayer.GetComponent<Animator>().SetTrigger("hide");
		Invoke("disableIntroductionText", 1);
		if (getCurrentCell().room.hasADialog() && !DungeonService.isRoomCleaned(getCurrentCell().roomIndex)) {
			cellToMove = getCurrentCell();
			Invoke("showDialogModal", 0.25f);
		}
	}


	public void disableIntroductionText() {
		introductionTextDisplayer.gameObject.SetActive (false);
        
    }

	private void loadMap() {

		explorationMap.loadMap();

	}

	/// <summary>
	/// Every refresh also lets the recording utilities decide whether to take a thumbnail.
	/// </summary>
	private void refreshMap() {
		explorationMap.refreshMap();
		ExploRecordingUtils.Instance.CheckIfWeHaveToTakeThumbnail();
	}

	/// <summary>
	/// The report carries no player name. Assigning the field hands the new service to Update for
	/// polling.
	/// </summary>
	public void sendErrorToServer(string error) {
		FeedbackRequest feedbackRequest = new FeedbackRequest ("Error in explo : " + error, 0, String.Empty, "automatic_feedback");
		feedbackService = new FeedbackService (null, null, feedbackRequest);
		feedbackService.Start ();
	}


    public Cell getCurrentCell() {
        return this.explorationMap.getCurrentCell();
	}

	/// <summary>
	/// The 0.5 s lock is raised before the current cell is checked, so a press blocks further
	/// presses even when it finds no cell.
	/// </summary>
	public void movePlayer(KeyCode keyCode) {

		if (antiClickSpam) {
			return;
		}

		if (DevUtils.isFeedbackWindowOpen ()) {
			return;
		}

		antiClickSpam = true;
		Invoke("removeAntiSpam", 0.5f);

		Cell currentCell = getCurrentCell();

		if (currentCell == null) {
			return;
		}

		Cell nextCell = null;

		// This resolves to this instance's map once Start has registered it in PlayerModel.
		ExplorationMap explorationMap = PlayerModel.Instance.exploMain.explorationMap;

		int xCoord = currentCell.room.posX;
		int yCoord = currentCell.room.posY;

		// The y coordinate grows upward. From a room at (3,5), Up looks at (3,6) and Left at
		// (2,5).
		switch (keyCode) {

		case KeyCode.UpArrow:
			nextCell = explorationMap.getCellAtPos(xCoord, yCoord + 1);
			break;
		case KeyCode.LeftArrow:
			nextCell = explorationMap.getCellAtPos(xCoord - 1, yCoord);
			break;
		case KeyCode.DownArrow:
			nextCell = explorationMap.getCellAtPos(xCoord, yCoord - 1);
			break;
		case KeyCode.RightArrow:
			nextCell = explorationMap.getCellAtPos(xCoord + 1, yCoord);
			break;
		}

		// Moves only into an existing neighbour that the current room opens onto. Calling
		// OnMouseDown then OnMouseUp sends the key through the same path as a click.
		if (nextCell != null && currentCell.room.hasAnAccessToRoom(nextCell.room)) {
			nextCell.OnMouseDown();
			nextCell.OnMouseUp();
		}

	}

	public void removeAntiSpam() {
		antiClickSpam = false;
	}

	/// <summary>
	/// Entry point for entering a cell. Marking the room visited is guarded, so entering the same
	/// room again changes nothing.
	/// </summary>
	public void endFlip(Cell cell) {


		Room room = cell.room;
		cellToMove = cell;

		if (!DungeonModel.Instance.hasVisitedRoomIndex (cellToMove.roomIndex)) {
			DungeonModel.Instance.addRoomAsVisited (cellToMove.roomIndex);
		}

		bool roomCleaned = DungeonService.isRoomCleaned (cell.roomIndex);

		// The current room moves right away only into rooms with no closed key door and no magic
		// door; an uncleaned key-door room for example becomes current later, in endOfMovement.
		// Note that a cleaned magic-door room is skipped here as well, because of the inner check.
		if (!room.hasADoor ()|| roomCleaned) {
			if(!room.hasAMagicDoor()){
				DungeonModel.Instance.currentRoomIndex=cellToMove.roomIndex;
			}
		}

		characterToken.GetComponent<CharToken>().hideArrows();

		// The branches are tried in order: monster group, trap, key door, magic door, then plain
		// move. The first three only fire while the room is not cleaned.
		if (room.hasAGroup() && !roomCleaned) {
			if (room.hasADialog ()) {
				Invoke ("showDialogModal", 0.1f);
			}
			cellToMove.animTokenBeforeMonsterModal();
			meetingTrapOrMonster = true;
			SoundHelper.Instance.play ("exploration/meeting");
			// The monster modal opens at once, while the trap modal waits 1 s, after the token
			// animation.
			showMonsterModal();
		} else if (room.hasATrap() && !roomCleaned) {
			if (room.hasADialog ()) {
				Invoke ("showDialogModal", 0.1f);
			}
			cellToMove.animTokenBeforeMonsterModal();
			meetingTrapOrMonster = true;
			SoundHelper.Instance.play ("exploration/meeting");
			Invoke("showTrapModal", 1f);
		} else if (room.hasADoor() && !roomCleaned) {
			// When the player has enough keys but the room has a dialog, only the dialog is shown
			// and the door stays closed in this path.
			if (DungeonService.hasEnoughKey(room.numberOfKeyRequired)) {
				
				if (room.hasADialog()) {
					Debug.Log ("Don't open dialog now");
					Invoke ("showDialogModal", 0.1f);
				} else {
					openDoor(room.numberOfKeyRequired);
				}
                
			} else {
				Debug.Log("have a dialog : " + room.hasADialog());
				if (room.hasADialog()) {
					Invoke("showDialogModal", 0.1f);
				} else {
					// The key count replaces %number. When one key is required, "(s)" is removed;
					// at 2 it stays.
					String messageToShow = Strings.Get("YOU_NEED_A_KEY").Replace("%number", room.numberOfKeyRequired.ToString());
					if (room.numberOfKeyRequired == 1) {
						messageToShow = messageToShow.Replace("(s)", String.Empty);
					}
					infoContainer.showInfo(messageToShow);
				}
			}

		} else if (room.hasAMagicDoor() && !roomCleaned) {
			// openMagicDoor runs as the callback once the password modal accepts.
			passwordModal.showPasswordModal(room.password, openMagicDoor);
		} else {
			moveToSelectedCell();
		}
	}

	/// <summary>
	/// Returns without moving while a dialog is open. It closes the monster and trap modals and
	/// starts the token toward the cell's local position.
	/// </summary>
	public void moveToSelectedCell() {
		if (dialogModal.activeSelf) {
			return;
		}
		explorationMap.stopScroll ();
		signModal.gameObject.SetActive (false);
		if (PlayerModel.Instance.settings.cameraFocused) {
			explorationMap.centerCameraOnRoom (cellToMove.room, ExplorationMap.DEFAULT_SMOOTH);
		}

		isMoving = true;
		characterToken.GetComponent<CharToken> ().play ("exploration/jump");
		characterToken.GetComponent<CharToken> ().hideArrows ();
		monsterModal.SetActive(false);
		trapModal.SetActive(false);
		characterToken.GetComponent<CharToken>().beginMoveTo(cellToMove.transform.localPosition);
	}

	/// <summary>
	/// Applies the destination room's contents. Each arrival adds 30 to the dungeon timer.
	/// </summary>
	public void endOfMovement() {
		isMoving = false;
		DungeonModel.Instance.currentRoomIndex=cellToMove.roomIndex;
		DungeonModel.Instance.timer += 30;
		characterToken.GetComponent<CharToken>().hideArrows();

		cellToMove.OnMouseExit();

		Room room = cellToMove.room;
		// Captured once, so marking the room cleaned below does not hide later content in this
		// same call.
		bool roomCleaned = DungeonService.isRoomCleaned(cellToMove.roomIndex);

		//AutoMove
		if (currentRoomTargetInAutoMove != null) {
			// The reached auto-move target is removed. An empty list ends auto move, and any room
			// content below stops it too through stopAutoMove.
			roomToMoveList.Remove (currentRoomTargetInAutoMove);
			currentRoomTargetInAutoMove = null;
			if (roomToMoveList.Count == 0) {
				isAutoMoving = false;
				isMoving = false;
			}
		}


		// A room with a dialog is marked cleaned at once. If it also holds a key, the captured
		// roomCleaned still lets the key branch run, but because of the dialog showGetAKey is not
		// called.
		if (room.hasADialog() && !roomCleaned) {
			stopAutoMove ();
			DungeonService.setRoomAsCleaned(cellToMove.roomIndex);
			Invoke ("showDialogModal", 0.3f);
		}

		// A fight is skipped when a skill avoided it. Otherwise the method returns here, leaving
		// out the later steps, fillWithToken and refreshMap, as the scene moves to the fight.
		if (room.hasAGroup() && !roomCleaned && !cellToMove.skillUsedToAvoidFight) {
			stopAutoMove ();
			cellToMove.animTokenBeforeFight ();
			StartFight();
			return;
		} else if (room.hasATrap() && !roomCleaned) {
			stopAutoMove ();

			// The result modal is shown and the trap applied at its level. The continue button is
			// wired after 1 s, and the room is marked cleaned.
			TrapResultModal trap = trapResultModal.GetComponent<TrapResultModal>();
			trapResultModal.SetActive(true);
			trap.clean ();
			trap.showWithoutAnimation();
            
            trapResultModal.GetComponent<TrapResultModal>().applyTrap(room.getTrap(), room.trapLevel);
			Invoke ("activateContinueButtonOnTrapResult",1);
			DungeonService.setRoomAsCleaned (cellToMove.roomIndex);
		} 

		if (room.hasSecondaryEvent() && !roomCleaned) {
			stopAutoMove ();
			showConfirmInspectSecondaryEvent (room.secondaryEvent);
		} 

		if (room.hasAKey() && !roomCleaned) {
			stopAutoMove ();
			Debug.Log ("has a key and not cleaned yet ");
			if (!room.hasADialog ()) {
				showGetAKey ();
			} else {
				DialogSentence sentenceToShowAfterDialog = room.dialog.dialogSentenceList.ElementAt (room.dialog.dialogSentenceList.Count - 1);
			}
			DungeonService.setRoomAsCleaned (cellToMove.roomIndex);
		} 

		// Unlike the other content, the treasure and sign checks do not depend on roomCleaned, so
		// they repeat on each arrival.
		if (room.hasTreasure) {
			stopAutoMove ();
			showConfirmOpenTreasure();
		}

		if (room.hasASignPanel()) {
			signModal.loadSignText (room.signPanel);
			DungeonService.setRoomAsCleaned (cellToMove.roomIndex);
		}

		if (room.hasAToggleSwitch() && !roomCleaned) {
			ToggleSwitchManager.ActivateToggleSwitch(room.toggleSwitch, DungeonModel.Instance.dungeon);
			SoundHelper.Instance.play("exploration/switch");
			DungeonService.setRoomAsCleaned(cellToMove.roomIndex);
		}

		// For an unexplored destination the cell is flipped and marked visited, and the jump waits
		// 1 s instead of 0.1 s. isMoving stays true until teleportToPosition ends.
		if (room.hasAPortal() && !roomCleaned) {
			Room otherRoom = DungeonModel.Instance.dungeon.getOtherPortalRoom (cellToMove.room);
			Cell destinationCell = this.explorationMap.getCellAtPos(otherRoom.posX, otherRoom.posY);
            getCurrentCell().SendAnimTrigger("teleport");
            float delay = 0.1f;
			if (destinationCell.unexplored) {
				destinationCell.selectedForSpy = true;
				destinationCell.isFlipping = true;
				DungeonModel.Instance.addRoomAsVisited (destinationCell.roomIndex);
				delay = 1f;
			}
			PlayerModel.Instance.exploMain.isMoving = true;
            StartCoroutine (teleportToPosition (delay, destinationCell));
		}

        // A vase id above 0 is recorded once, so a vase id already in vaseDiscoveredList plays no
        // sound.
        if (room.vase > 0 && !DungeonModel.Instance.vaseDiscoveredList.Contains(room.vase))
        {
            Debug.Log("you break the vase : " + room.vase);
            DungeonModel.Instance.vaseDiscoveredList.Add(room.vase);
            SoundHelper.Instance.play("exploration/vase");
            DungeonService.setRoomAsCleaned(cellToMove.roomIndex);
        }

		cellToMove.fillWithToken();
		refreshMap();
	}

    /// <summary>
    /// The cellToMove parameter hides the field, which still refers to the portal room's cell after
    /// the teleport. The token is placed directly, with no move animation.
    /// </summary>
    public IEnumerator teleportToPosition(float delay, Cell cellToMove) {
		yield return new WaitForSeconds(delay);
		Debug.Log("teleport ! at case : " + cellToMove.room.coordsAsString());
		characterToken.GetComponent<CharToken>().GetComponent<RectTransform>().localPosition = cellToMove.transform.localPosition;
		DungeonModel.Instance.currentRoomIndex = cellToMove.roomIndex;
		explorationMap.refreshMap();
		explorationMap.centerCameraOnCharacter();
		characterToken.GetComponent<CharToken>().refreshArrows();
		PlayerModel.Instance.exploMain.isMoving = false;
	}

	/// <summary>
	/// Leaves roomToMoveList as it is; the remaining rooms are only followed again if isAutoMoving
	/// is set again.
	/// </summary>
	public void stopAutoMove() {
		isAutoMoving = false;
		currentRoomTargetInAutoMove = null;
    }

	public void hideModalAndMove() {
		hideModalWithSkillAndMove (null);
	}

	/// <summary>
	/// Plays the effect of a skill used from the monster or trap modal, then moves. With a null
	/// skill it returns at once.
	/// </summary>
	public void hideModalWithSkillAndMove(Skill skill) {

		if (skill == null) {
			return;
		}

		PlayerModel.Instance.exploMain.isMoving = true;

		//AVOID FIGHT ANIM
		if (monsterModal.activeSelf && skill.avoidFight) {
			monsterModal.GetComponent<MonsterModal>().hideWithAnimation();
			Invoke("delayedBaitAnimation", 0.5f);
		}

		//TRAP ANIM
		if (trapModal.activeSelf && skill.disableTrap) {
			// counterType picks the trap animation; any type other than PHYSICAL or MAGICAL only
			// logs.
			cellToMove.skillUsedToAvoidFight = true;
			switch (skill.counterType) {
			case DamageType.PHYSICAL:
				cellToMove.GetComponent<Cell> ().SendAnimTrigger ("meca_trap");
                break;
			case DamageType.MAGICAL:
				cellToMove.GetComponent<Cell> ().SendAnimTrigger ("magic_trap");
                break;
			default:
				Debug.LogError ("Anim for skill : " + skill.name + " not implemented");
				break;
			}
			trapModal.GetComponent<TrapModal>().hideWithAnimation();
		}

		if (skill == null) {
			Invoke("moveToSelectedCell", 0.4f);
			return;
		}

		if (skill.sound != null) {
			abilitiesAudioSource.play ("abilities/" + skill.sound);
		}

		// The move waits 2 s for effect or hide-token skills and 0.5 s otherwise. For example,
		// effectId 0 with playHideTokenAnimation false moves after 0.5 s.
		float delay = 2f;
		if (skill.effectId != 0) {
			monsterModal.SetActive (false);
			trapModal.SetActive (false);
			switch (skill.effectId) {
			case 10: //howl
				cellToMove.GetComponent<Cell> ().SendAnimTrigger ("sleep");
                break;
			case 12: //spider web
				cellToMove.GetComponent<Cell> ().SendAnimTrigger ("creeper_prison");
                break;
			case 23: //disrupt
				cellToMove.GetComponent<Cell>().SendAnimTrigger ("disrupted");
                break;
			case 41: //contamination
				cellToMove.GetComponent<Cell> ().SendAnimTrigger ("contamination");
                break;
			case 43: //vipshroomshroud effectId
				cellToMove.GetComponent<Cell> ().SendAnimTrigger ("shroud");
                break;
			default:
				Debug.LogError ("Anim for skill : " + skill.name + " not implemented");
				break;
			}
		} else if(skill.playHideTokenAnimation) {
			Invoke("playSkillAnimationOnToken", 0.4f);
		} else {
			delay = 0.5f;
		}
		Invoke("moveToSelectedCell", delay);
	}

	public void delayedBaitAnimation() {
		cellToMove.skillUsedToAvoidFight = true;
		cellToMove.GetComponent<Cell>().effectAnim.GetComponent<Animator>().SetTrigger("bait");
	}

	public void playSkillAnimationOnToken() {
		monsterModal.SetActive (false);
		trapModal.SetActive (false);
		cellToMove.GetComponent<Cell> ().animTokenDisabled ();
	}

	/// <summary>
	/// Returns true on the first open window or active state it finds, checked in order. A pending
	/// trap or monster encounter counts as open.
	/// </summary>
	public bool isAnyModalOpen() {
        if (PlayerModel.Instance.menusInstance != null && PlayerModel.Instance.menusInstance.rightMenu != null && PlayerModel.Instance.menusInstance.rightMenu.IsCharacterWindowOpen()) {
			return true;
		}

		if (teamModal != null) {
			if (teamModal.activeSelf) {
				return true;
			}
		}

		if (dialogModal.activeSelf)
			return true;

		if (monsterModal.activeSelf || trapModal.activeSelf || trapResultModal.activeSelf || treasureWindow.gameObject.activeSelf || skillOutFightModal.activeSelf || secondaryEventModal.gameObject.activeSelf) {
			return true;
		}

		if (PlayerModel.Instance.menusInstance.myTeamModal.gameObject.activeSelf || PlayerModel.Instance.menusInstance.rightMenu.IsCharacterWindowOpen()) {
			return true;
		}

		if (meetingTrapOrMonster) {
			return true;
		}

		if (introductionTextDisplayer.gameObject.activeSelf || confirmDialog.gameObject.activeSelf || confirmOpenTreasureDialog.gameObject.activeSelf || infoContainer.gameObject.activeSelf) {
			return true;
		}

		if (DevUtils.hasAnyHelpModalOpen () || RaycastDetector.hasAnyInfoContainerOpen(null)) {
			return true;
		}

		if (signModal.gameObject.activeSelf) {
			return true;
		}




		return false;
	}

	/// <summary>
	/// Any call stops auto move, including calls that go on to refuse the click.
	/// </summary>
	public bool shouldAuthorizeClick() {

		if (isAutoMoving) {
			stopAutoMove ();
		}

		if (antiSpamSecurity) {
			return false;
		}


		if (isOpenOrCloseBonusChallengeContainer) {
			return false;
		}

		if (isAnyModalOpen () || dialogModal.activeSelf) {
			return false;
		}


		return true;
	}

	public void justDidAnAction() {
		antiSpamSecurity = true;
		Invoke("resetAntiSpam", 0.5f);
	}

	public void resetAntiSpam() {
		antiSpamSecurity = false;
	}

	/// <summary>
	/// Prefers an alternative dialog whose condition holds. Next comes the initial dialog, if it is
	/// visible and the alternative has not been read. Otherwise the modal is closed. A call while a
	/// dialog is open is ignored.
	/// </summary>
	public void showDialogModal() {
		if (dialogModal.activeSelf) {
			Debug.LogError ("another dialog launch");
			return;
		}

		if(cellToMove.room == null || cellToMove.room.dialog == null){
			Debug.LogError ("cellToMove.room == null or dialog null");
			return;
		}

		if (cellToMove.room.hasAnAlternativeDialogRespectCondition ()) {
			Debug.Log ("dialog alternative id = " + cellToMove.room.alternativeDialog.getDialogId());
			dialogModal.SetActive (true);
			dialogModal.GetComponent<DialogModal> ().loadDialog (cellToMove.room.alternativeDialog, infoContainer);
		} else 	if(cellToMove.room.isInitialDialogVisible() && !cellToMove.room.hasReadAlternativeDialog()){
			Debug.Log ("initial dialog (and not alternative) id = " + cellToMove.room.dialog.getDialogId());

			dialogModal.SetActive (true);
			dialogModal.GetComponent<DialogModal> ().loadDialog (cellToMove.room.dialog, infoContainer);
		}else{
			dialogModal.SetActive (false);
		}
	}

	public void showMonsterModal() {
		meetingTrapOrMonster = true;
		monsterModal.GetComponent<MonsterModal>().showWithAnimation();

		monsterModal.GetComponent<MonsterModal> ().validButton.onClick.AddListener (() => {
			hideModalAndMove ();
		});

		// Uses the current room, which endFlip has already set to the target because group rooms
		// are entered without a closed door.
		Room room = getCurrentCell().room;

		Group group = room.getMonsterGroup();

		// Once the group's dialog has been read, the group named by groupIfDialogFinished is shown
		// instead.
		if(room.group.groupIfDialogFinished != null && room.group.dialog != null && PlayerModel.Instance.hasAlreadyReadDialog(room.group.dialog)){
			group = room.group.groupIfDialogFinished;
		}

		monsterModal.GetComponent<MonsterModal>().loadUI(group);
	}

	public void showTrapModal() {
		meetingTrapOrMonster = true;
		trapModal.GetComponent<TrapModal>().showWithAnimation();

		trapModal.GetComponent<TrapModal> ().validButton.onClick.AddListener (() => {
			hideModalAndMove ();
		});
		// The trap id and level are read from the current room, which endFlip set to the target
		// when it has no closed door.
		trapModal.GetComponent<TrapModal>().loadUI(getCurrentCell().room.trapId, getCurrentCell().room.trapLevel);
	}

	/// <summary>
	/// Returns while any window is open. Music stops, and an exception from hasFinishDungeon is
	/// logged with its stack trace while the window stays open.
	/// </summary>
	public void showTreasure() {
		if (isAnyModalOpen ()) {
			return;
		}
		MusicHelper.Instance.stop ();
		treasureWindow.gameObject.SetActive (true);
		treasureWindow.play ("exploration/end_dungeon");


		try{
			treasureWindow.hasFinishDungeon();
		} catch (Exception exception) {
			Debug.LogError ("Exception : " + exception.StackTrace);
		}
	}

	public void activateContinueButtonOnTrapResult() {
		// The trap result hides 0.2 s after the continue button is pressed.
		trapResultModal.GetComponent<TrapResultModal> ().validButton.onClick.AddListener (() => {
			Invoke("hideTrapResult", 0.2f);
		});
	}

	/// <summary>
	/// Clears the encounter flag so clicks can resume, then shows game over when no warrior has
	/// life left.
	/// </summary>
	public void hideTrapResult() {
		trapResultModal.SetActive (false);
		meetingTrapOrMonster = false;

		if (!isAnyCharacterAlive ()) {
			displayGameOverWindow ();
		}
	}

	/// <summary>
	/// Does nothing while the game over window is already active.
	/// </summary>
	public void checkGameOver() {
		if(gameOverWindow == null || !gameOverWindow.activeInHierarchy){
			if (!isAnyCharacterAlive ()) {
				displayGameOverWindow ();
			} 
		}
	}

	/// <summary>
	/// True as soon as one warrior has life above 0; an empty team returns false.
	/// </summary>
	public bool isAnyCharacterAlive() {
		foreach (Warrior warrior in PlayerModel.Instance.team.warriorList) {
			if (warrior.life > 0) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Hands the group held by the monster modal and the room's fight event to FightModel. It
	/// saves, marks the room cleaned and loads the fight 0.6 s later.
	/// </summary>
	public void StartFight() {
		meetingTrapOrMonster = false;
		Group group = monsterModal.GetComponent<MonsterModal>().group;

		FightModel.Instance.monsterGroup = group;

		FightModel.Instance.fightEventType = cellToMove.room.getFightEvent();

		PlayerModel.Instance.dungeonInProgress = new DungeonInProgress(DungeonModel.Instance);
		PlayerModel.Instance.saveAll();

		DungeonService.setRoomAsCleaned(cellToMove.roomIndex);


		Invoke("LaunchFight", 0.6f);
	}

	public void LaunchFight(){
		ShowLoadingMask ();
		SceneTransition.LoadSceneWithStripFade("FightScene");
	}

	public void ShowLoadingMask(){
		// Alpha 1 makes the mask fully opaque black during the fight transition.
		loadingMask.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 1f);
		loadingMask.SetActive(true);
	}


	public void TakeTrap(int trapId) {
		monsterModal.SetActive(false);
	}

	/// <summary>
	/// Loads the current room's secondary event, which endOfMovement has already made current.
	/// </summary>
	public void showConfirmInspectSecondaryEvent(SecondaryEvent secondaryEvent) {
		secondaryEventModal.loadForSecondaryEvent (getCurrentCell ().room.secondaryEvent);
		secondaryEventModal.GetComponent<SecondaryEventModal> ().showWithAnimation ();
		SoundHelper.Instance.play ("exploration/secondary_event");
		
	}

	public void showConfirmOpenTreasure() {

		// In heroic dungeons the treasure needs the heroic key; on confirm, the dialog calls
		// showTreasure.
		if (DungeonModel.Instance.isHeroic && !DungeonService.hasAHeroicKey()) {
			infoContainer.showInfo (Strings.Get ("YOU_NEED_THE_HEROIC_KEY_TO_OPEN_IT"));
			return;
		}

		if(DevUtils.IsOnHackedAndroidVersion()){
			Debug.Log("HACK = is on hacked version");
		}

		confirmOpenTreasureDialog.load ("OPEN_TREASURE", showTreasure);

	}

	/// <summary>
	/// While isMoving is set, a second call returns. The door opens, the keys are spent, the room
	/// is cleaned, and the move follows after 2 s.
	/// </summary>
	public void openDoor(int numberOfKeys) {
		if (isMoving) {
			return;
		}
		refreshMap();
		characterToken.GetComponent<CharToken> ().hideArrows ();
		cellToMove.openDoor ();
		DungeonService.removeKeys (numberOfKeys);
		DungeonService.setRoomAsCleaned (cellToMove.roomIndex);
		isMoving = true;
		Invoke ("moveToSelectedCell", 2);
		SoundHelper.Instance.play ("exploration/door");
	}

	/// <summary>
	/// Same sequence as openDoor but spends no keys.
	/// </summary>
	public void openMagicDoor() {
		if (isMoving) {
			return;
		}
		refreshMap();
		characterToken.GetComponent<CharToken> ().hideArrows ();
		cellToMove.openDoor ();
		DungeonService.setRoomAsCleaned (cellToMove.roomIndex);
		isMoving = true;
		Invoke ("moveToSelectedCell", 2);
		SoundHelper.Instance.play ("exploration/door");
	}

	public void showGetAKey() {
		DungeonService.addAKey ();
		SoundHelper.Instance.play ("exploration/key");
		infoContainer.showInfo (Strings.Get ("YOU_FOUND_A_KEY"));

	}

    public void showConfirmDialog()
    {
		SoundHelper.Instance.play("button_click");
        // The click sound plays even when an open dialog blocks the exit prompt.
        if (dialogModal.activeSelf) { return; }

        confirmDialog.load("CONFIRM_EXIT", exitDungeon);
    }

	/// <summary>
	/// Toggles the team modal, loading the team before showing it.
	/// </summary>
	public void showMyTeamModal()
	{
		if (teamModal.activeSelf) {
			teamModal.SetActive(false);
		} else {
			teamModal.GetComponent<MyTeamModal>().loadTeam();
			teamModal.SetActive(true);
		}
	}

	public void showPotionModal()
	{
		teamModal.SetActive(false);
	}

	/// <summary>
	/// Clears the room data, resets dungeonInProgress and lets the model decide whether to save
	/// through saveGameService. Any exception leads straight to exiting.
	/// </summary>
	public void exitDungeon() {

		try {
			DungeonModel.Instance.cleanRoomInformations ();
			PlayerModel.Instance.dungeonInProgress = new DungeonInProgress ();
			saveGameService = new SaveGameResultService (saveSuccess, saveError);
			DungeonModel.Instance.checkNeedSaveBeforeExit (saveGameService);

		} catch (Exception) {
			ExitSecurity ();
		}
	}

	public void ExitSecurity(){
		DungeonModel.Instance.exitDungeon();
	}



	/// <summary>
	/// The window is created once from Resources and reused. The saved dungeon is set to null and
	/// saved.
	/// </summary>
	public void displayGameOverWindow() {
		MusicHelper.Instance.stop ();
		if (gameOverWindow == null) {
			gameOverWindow = (GameObject)Instantiate (Resources.Load ("prefabs/exploration/GAME_OVER_EXPLO"));
			gameOverWindow.transform.SetParent (this.gameObject.transform);
			gameOverWindow.transform.localScale = new Vector3 (1f, 1f, 1f);
			gameOverWindow.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
			gameOverWindow.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
			gameOverWindow.transform.localPosition = new Vector3 (0f, 0f, 0f);
		}

		Debug.Log ("displayGameOverWindow");
		gameOverWindow.SetActive(true);
		gameOverWindow.GetComponent<GameOverWindow>().beginShading();
		PlayerModel.Instance.dungeonInProgress.dungeon = null; 
		PlayerModel.Instance.dungeonInProgress.Save ();
	}

	/// <summary>
	/// Both outcomes exit the dungeon; saveError also shows an error message.
	/// </summary>
	public void saveSuccess() {
		DungeonModel.Instance.exitDungeon ();
		PlayerModel.Instance.dungeonInProgress.Save ();


	}

	public void saveError() {
		infoContainer.showInfo ("ERROR: please try again or contact the devs");
		DungeonModel.Instance.exitDungeon ();
	}

	/// <summary>
	/// Mobile layout. Its counterpart setExploDefaultPosition sets the same properties with desktop
	/// values, such as skills bar scale 1 here against 0.7 there, and LoadMenu applies only one of
	/// the two.
	/// </summary>
	public void adaptExploForMobile() {
		skillsBar.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
		skillsBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(35f, 0f);

		bonusChallengeContainer.GetComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load<RuntimeAnimatorController>("animations/explo/BonusChallengeAnimator_mobile");
		bonusChallengeContainer.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
		bonusChallengeContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -140f);

		gameModeText.GetComponent<RectTransform>().localScale = new Vector2(0.8f, 0.8f);

		keysGlobalContainer.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
		keysGlobalContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(240f, -36f);

		cameraImage.GetComponent<RectTransform>().localScale = new Vector2(1.4f, 1.4f);
		cameraImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-40f, 35f);

		skillOutFightModal.GetComponent<RectTransform> ().localScale = new Vector2(2.0f, 2.0f);
		skillOutFightModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 5f);

		trapModal.GetComponent<RectTransform> ().localScale = new Vector2(1.4f, 1.4f);

		trapResultModal.GetComponent<RectTransform> ().localScale = new Vector2(1.4f, 1.4f);

		monsterModal.GetComponent<RectTransform> ().localScale = new Vector2(1.4f, 1.4f);

		secondaryEventModal.GetComponent<RectTransform> ().localScale = new Vector2(1.4f, 1.4f);

		confirmOpenTreasureDialog.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 0f);

		treasureWindow.GetComponent<RectTransform>().localScale = new Vector2(1.3f, 1.3f);
		treasureWindow.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 5f);

		signModal.GetComponent<RectTransform> ().localScale = new Vector2(0.8f, 0.8f);
		signModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 160f);

		passwordModal.GetComponent<RectTransform> ().localScale = new Vector2(1.3f, 1.3f);
		passwordModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 0f);

		confirmDialog.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 0f);
		infoContainer.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 0f);

		dialogModal.GetComponent<RectTransform> ().localScale = new Vector2(1.2f, 1.2f);
		dialogModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 61f);

		introductionTextDisplayer.mask.GetComponent<RectTransform> ().localScale = new Vector2(0.8f, 0.8f);
	}

	/// <summary>
	/// Desktop layout; without a gamepad the bonus challenge container starts closed.
	/// </summary>
	public void setExploDefaultPosition() {
		skillsBar.GetComponent<RectTransform>().localScale = new Vector2(0.7f, 0.7f);
		skillsBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(24.2f, 18f);

		bonusChallengeContainer.GetComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load<RuntimeAnimatorController>("animations/explo/BonusChallengeAnimator");
		if(!DevUtils.hasAGamePad()){
			bonusChallengeContainer.Close ();
		}

		bonusChallengeContainer.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
		bonusChallengeContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -90f);

		gameModeText.GetComponent<RectTransform>().localScale = new Vector2(0.5f, 0.5f);

		keysGlobalContainer.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
		keysGlobalContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, -30f);

		cameraImage.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
		cameraImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30f, 25f);

		skillOutFightModal.GetComponent<RectTransform> ().localScale = new Vector2(1.5f, 1.5f);
		skillOutFightModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 25f);

		trapModal.GetComponent<RectTransform> ().localScale = new Vector2(1, 1);

		trapResultModal.GetComponent<RectTransform> ().localScale = new Vector2(1.1f, 1.1f);

		monsterModal.GetComponent<RectTransform> ().localScale = new Vector2(1, 1);

		secondaryEventModal.GetComponent<RectTransform> ().localScale = new Vector2(1, 1);

		confirmOpenTreasureDialog.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 20f);

		treasureWindow.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
		treasureWindow.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 0f);

		signModal.GetComponent<RectTransform> ().localScale = new Vector2(0.5f, 0.5f);
		signModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 100f);

		passwordModal.GetComponent<RectTransform> ().localScale = new Vector2(1f, 1f);
		passwordModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 25f);

		confirmDialog.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 25f);
		infoContainer.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 25f);

		dialogModal.GetComponent<RectTransform> ().localScale = new Vector2(1f, 1f);
		dialogModal.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 51f);

		introductionTextDisplayer.mask.GetComponent<RectTransform> ().localScale = new Vector2(0.5f, 0.5f);

	}

}
