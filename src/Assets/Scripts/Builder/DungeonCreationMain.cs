/*
 * Runs the dungeon editor scene. Start registers the scene with PlayerModel, makes sure the shared
 * DungeonModel holds a dungeon, saves a JSON snapshot of it, fills the dropdowns and picks a
 * mobile or desktop layout. Update refreshes the counters every frame, and edits reach the grid
 * through explorationMap and the position-based cell helpers. Save either writes a quest file in
 * the editor, opens the arena validity window, or fills the DungeonCreated record and opens the
 * share window. Screenshot sharing hides the editor UI, captures the screen in a coroutine and
 * then reopens only the windows that were open before.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class DungeonCreationMain : SceneWithHelpWindow
{
	/// <summary>
	/// One-based theme id shared statically; the theme dropdown shows it at index selectedTheme -
	/// 1, so theme 3 appears at index 2.
	/// </summary>
	public static int selectedTheme = 1;

	public Text dungeonCreationModeText;
	public SpriteImageCaching imageCaching;

    public GameObject dungeonInformationsPanel;
    public Text roomText;
    public Text threatText;
    public Text trapText;

    public GameObject dungeonCategoriesPanel;
    public DungeonCategoryDropdown categoryDropdown;
    public DungeonLanguageDropdown languageDropdown;
    public Text sizeLabel;


	public Button randomGenerationButton;

    public GameObject cellEdition;
	public GameObject monsterEditionPanel;
    public GameObject trapEditionPanel;
	public GameObject validityDungeonWindow;

	public GameObject toolBar;
    public GameObject infosBar;
    public GameObject toolsContainer;
    public Dropdown themeDropdown;

    public InfoContainer infoContainer;
	public ConfirmDialog confirmDialog;

	/// <summary>
	/// hasAToolSelect treats every tool type except SELECT as an active tool.
	/// </summary>
	public CreationToolType selectedToolType;

	public GameObject helpWindowArenaEditor;

	public GameObject roomTabToDisable;
    public GameObject dialogTabToDisable;
    public GameObject eventInFightTabToDisable;
    public GameObject triggerTabToDisable;

	public GameObject saveWindow;
	public DungeonShareWindow shareWindow;
	public GameObject closeButton;
	public Image logo;
	public GameObject screenshotInfosContainer;
	public Text playerNameText;
	public Transform artworkListContainer;
	

	public ExplorationMap explorationMap;

	public bool isMovingRoom = false;
	public CellCreation selectedCell = null;
	/// <summary>
	/// Captured in Start after the fallback dungeon is created, so it never serializes a null
	/// dungeon.
	/// </summary>
	public string initialDungeonJSON;

    public bool onTool = false;


	/// <summary>
	/// Set by TakeScreenshotAndShare and read by TakeSnapshot, so only the windows that were
	/// visible before the capture come back afterwards.
	/// </summary>
	private bool needOpenBackShareWindow = false;
	private bool needOpenBackValidatorWindow = false;

	private void Start()
	{
		Debug.Log ("#### START CREATION SCENE ####");
		DateTime delayT = System.DateTime.Now;

		PlayerModel.Instance.dungeonCreationMain = this;

		imageCaching = new SpriteImageCaching ();

		// Starts the session with an empty list of cleaned room indexes.
		DungeonModel.Instance.cleanedRoomIndex = new List<int> ();

		MusicHelper.Instance.playWithLoop("dungeon_creation1");
		loadThemeDropdown();

		// A new Dungeon and DungeonCreated are made only when no dungeon exists; an existing
		// dungeon is edited in place.
		if (DungeonModel.Instance.dungeon == null)
		{
			DungeonModel.Instance.dungeon = new Dungeon();
			DungeonModel.Instance.dungeonCreated = new DungeonCreated(); 
		}

		Debug.Log ("delay before parse json: " + (System.DateTime.Now - delayT));

		initialDungeonJSON = JsonMapper.ToJson(DungeonModel.Instance.dungeon);
		DungeonModel.Instance.currentRoomIndex = 0;

		
		explorationMap.isCreation = true;
		explorationMap.firstInitialization = true;
				
		// Random generation stays available only when running inside the editor.
		if (!Application.isEditor)
		{
			randomGenerationButton.gameObject.SetActive(false);
		}

        

        // Arena dungeons show the room, threat and trap counters, while free-mode dungeons show
        // the category and language pickers instead.
        dungeonInformationsPanel.SetActive(DungeonModel.Instance.isArenaDungeon);
        dungeonCategoriesPanel.SetActive(!DungeonModel.Instance.isArenaDungeon);
		
		if(DungeonModel.Instance.isArenaDungeon)
		{
			dungeonCreationModeText.text = Strings.Get("ARENA_DUNGEON");
        }
        else
		{
			dungeonCreationModeText.text = Strings.Get("FREE_MODE_DUNGEON");

			categoryDropdown.Load();
            // The control is set to 1 before the stored value is applied, so it passes through a
            // known value first; for an int-backed enum, GetHashCode returns its numeric value.
            categoryDropdown.changeValue(1);
            categoryDropdown.changeValue(DungeonModel.Instance.dungeonCreated.category.GetHashCode());
            
            languageDropdown.Load();
            languageDropdown.changeValue(1);
            languageDropdown.changeValue(DungeonModel.Instance.dungeonCreated.language.GetHashCode());
        }

		// The arena help window opens once per player on non-mobile devices, and marking it read
		// stops it from opening again.
		if(DungeonModel.Instance.isArenaDungeon && !HelpService.hasReadHelp("helpWindowArenaEditor") && !DevUtils.isMobile())
		{
			helpWindowArenaEditor.gameObject.SetActive(true);
			HelpService.setHelpAsRead("helpWindowArenaEditor");
		}

		selectedTheme = DungeonModel.Instance.dungeon.theme;
		// The one-based theme id is turned into a zero-based dropdown index.
		themeDropdown.value = selectedTheme - 1;

        if (DevUtils.isMobile())
        {
            adaptCreationForMobile();
        }
        else
        {
            setCreationDefaultPosition();
        }

		screenshotInfosContainer.SetActive(false);

        Debug.Log("delay Start: " + (System.DateTime.Now - delayT));
    }

	
	private void Update()
	{
		base.Update();

        updateInformations();
	}

    /// <summary>
    /// Mobile layout: tools are scaled to 1.5, dialogs are moved to the centre, and the room,
    /// dialog, in-fight event and trigger tabs are hidden; setCreationDefaultPosition restores the
    /// desktop values.
    /// </summary>
    public void adaptCreationForMobile()
    {
        toolsContainer.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
        infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        validityDungeonWindow.GetComponent<RectTransform>().localScale = new Vector2(1.1f, 1.1f);
        validityDungeonWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 15);
        confirmDialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        roomTabToDisable.gameObject.SetActive(false);
        dialogTabToDisable.gameObject.SetActive(false);
        eventInFightTabToDisable.gameObject.SetActive(false);
        triggerTabToDisable.gameObject.SetActive(false);
    }

    public void setCreationDefaultPosition()
    {
        toolsContainer.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
        validityDungeonWindow.GetComponent<RectTransform>().localScale = new Vector2(0.9f, 0.9f);
        validityDungeonWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
        confirmDialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);

        roomTabToDisable.gameObject.SetActive(true);
        dialogTabToDisable.gameObject.SetActive(true);
        eventInFightTabToDisable.gameObject.SetActive(true);
        triggerTabToDisable.gameObject.SetActive(true);
    }

	/// <summary>
	/// Walks the theme list with a one-based counter, which picks each theme's preview sprite path
	/// and localized name key. Theme 5 is added to the dropdown only when the player has unlocked
	/// the pirate theme.
	/// </summary>
	public void loadThemeDropdown()
    {   
		List<string> optionsList = new List<string>();

		List<Sprite> imageList = new List<Sprite>();

		List<Dropdown.OptionData> dataList = new List<Dropdown.OptionData>();

		int indexTheme = 1;

		foreach(DungeonTheme theme in GameModel.Instance.dungeonThemeList)
		{
			Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/mapping/theme_" + indexTheme + "/room_1_1");

			string name = Strings.Get("THEME_" + indexTheme);

			optionsList.Add(name);
			imageList.Add(sprite);

			if (indexTheme != 5 || PlayerModel.Instance.player.pirateThemeUnlocked)
			{
				dataList.Add(new Dropdown.OptionData(name, sprite));
			}
			
			indexTheme ++;
		}

		themeDropdown.options.Clear ();
		foreach (Dropdown.OptionData oData in dataList) {
			themeDropdown.options.Add (oData);
		}

		// Each call adds another listener, which passes the dropdown's current zero-based value to
		// OnThemeChanged; Start calls this method once.
		themeDropdown.onValueChanged.AddListener(delegate(int selectedIndex) {
			OnThemeChanged(themeDropdown.value);
		});
    }



	public void OnThemeChanged(int index)
	{		
		// Turns the zero-based index back into a theme id, so index 2 gives theme 3.
		int newThemeId = index + 1;

		// Outside the editor, the architect building level must be at least the theme id. With
		// level 2, choosing theme 3 is refused and the dropdown goes back to the stored theme.
		// Setting the value raises onValueChanged again with that index.
		if (BuilderUtils.getCurrentLevelOfBuilding(BuildingType.ARCHITECT) < newThemeId && !Application.isEditor)
		{
			infoContainer.showInfo(Strings.Get("YOU_NEED_INCREASE_ARCHITECT_OFFICE"));
            themeDropdown.value = DungeonModel.Instance.dungeon.theme - 1;
			return;
		}

		selectedTheme = newThemeId;

		DungeonModel.Instance.dungeon.theme = newThemeId;

		// Every cell is cleared and reloaded so the whole grid picks up the new theme.
		fullRefreshMap();
	}

	public bool hasAToolSelect()
	{
		return (selectedToolType != CreationToolType.SELECT);
	}

	public void Back()
	{
		CursorManager.SetDefaultCursor ();

		base.Back();
	}
		
	public void leave()
	{
		CursorManager.SetDefaultCursor ();

		confirmDialog.load("DUNGEON_CREATE_LEAVE", new Action( () => confirmLeave()) );
	}
	
	/// <summary>
	/// Clears the arena flag on the shared model before leaving the scene, so it does not carry
	/// over into the next dungeon.
	/// </summary>
	private void confirmLeave()
	{
		DungeonModel.Instance.isArenaDungeon = false;
		SceneTransition.LoadScene("BuilderScene");	
	}

		
	public void loadForDungeon()
	{

	}

	/// <summary>
	/// True while the cell editor, the validity window or the share window is visible.
	/// </summary>
	public bool isAnyModalOpen()
	{
		return cellEdition.activeSelf || validityDungeonWindow.activeSelf || shareWindow.gameObject.activeSelf;
	}

	public void simpleRefreshMap()
	{
		explorationMap.refreshMap ();
	}

	public void fullRefreshMap()
	{
		explorationMap.cleanAllCells ();

		DateTime delayT = System.DateTime.Now;

		explorationMap.loadMap ();

		Debug.Log("delay load map: " + (System.DateTime.Now - delayT));
	}

	/// <summary>
	/// Refreshes the cell and its four orthogonal neighbours. Positions with no cell are skipped,
	/// after getCellCreationAtPos logs an error.
	/// </summary>
	public void refreshCellAndAround(int posX, int posY)
	{
		refreshCellAtPos (posX, posY);

		refreshCellAtPos (posX - 1, posY);

		refreshCellAtPos (posX + 1, posY);

		refreshCellAtPos (posX, posY - 1);

		refreshCellAtPos (posX, posY + 1);
	}

	public void refreshCellAtPos(int posX, int posY)
	{
		CellCreation cell = getCellCreationAtPos (posX, posY);

		if (cell == null)
			return;

		cell.refreshCell ();
	}

	/// <summary>
	/// Recomputes only the four neighbours, not the cell at the given position.
	/// </summary>
	public void redefineRoomTypeOfAdjacentRoomAndRefresh(int posX, int posY)
	{
		RedefineRoomTypeAndRefresh (posX - 1, posY);
		RedefineRoomTypeAndRefresh (posX + 1, posY);
		RedefineRoomTypeAndRefresh (posX, posY - 1);
		RedefineRoomTypeAndRefresh (posX, posY + 1);
	}

	public void RedefineRoomTypeAndRefresh(int posX, int posY)
	{
		CellCreation cell = getCellCreationAtPos (posX, posY);
		
		if (cell == null || cell.room == null)
			return;
		
		// The room type is worked out again from the room's current surroundings in DungeonModel
		// before the cell is redrawn.
		cell.room.setRoomType(DungeonModel.Instance.getCalculatedRoomTypeForRoom(cell.room).roomId);
		
		cell.refreshCell ();
	}


	/// <summary>
	/// Linear scan over every map cell that returns the first match, so refreshCellAndAround does
	/// five full scans. It logs and returns null when no cell is at that position.
	/// </summary>
	public CellCreation getCellCreationAtPos(int posX, int posY)
	{
		foreach(GameObject cellGO in explorationMap.mapCellList)
		{
			if (cellGO.GetComponent<CellCreation>().posX == posX
		    &&  cellGO.GetComponent<CellCreation>().posY == posY)
		     {
				 return cellGO.GetComponent<CellCreation>();
			 }
		}

		Debug.Log ("ERROR : no cell at this position");

		return null;
	}


    /// <summary>
    /// Arena counters read as current / maximum, for example "4 / 10" rooms. Free mode recomputes
    /// the dungeon size and shows its localized name.
    /// </summary>
    public void updateInformations()
    {
        if (DungeonModel.Instance.isArenaDungeon)
        {
            roomText.text = DungeonModel.Instance.dungeon.roomList.Count + " / " + BuilderUtils.getMaximumRoomNumber();
            threatText.text = DungeonModel.Instance.dungeon.getThreat() + " / " + BuilderUtils.getMaximumThreat();
            trapText.text = DungeonModel.Instance.dungeon.getNumberOfTraps() + " / " + BuilderUtils.getAvailableTraps();
        }
        else
        {

			if (DungeonModel.Instance.dungeonCreated != null)
			{
				DungeonSize size = DungeonModel.Instance.dungeonCreated.refreshSize();
                sizeLabel.text = Strings.Get(size.ToString());
			}
        }
    }

    public void closeCellEdition()
	{
        cellEdition.SetActive(false);
	}

	public void save()
	{
		// Trap level is taken from the engineer building level at save time, before the dungeon is
		// cleaned.
		DungeonModel.Instance.dungeon.trapLevel = BuilderUtils.getCurrentLevelOfBuilding (BuildingType.ENGINEER);
		Debug.Log ("dungeon trap level : " + DungeonModel.Instance.dungeon.trapLevel);

		DungeonModel.Instance.dungeon.clean ();

		// In the editor, while a quest is being modified, the dungeon is written into
		// quests_generated/quest-N.json and the method returns without the arena or share steps.
		if (DungeonModel.Instance.currentQuestModified != null && Application.isEditor) 
		{
			Debug.Log("quest modified : " + DungeonModel.Instance.currentQuestModified);
			
			DungeonModel.Instance.currentQuestModified.dungeon = DungeonModel.Instance.dungeon;
			
			string jsonQuest = JsonMapper.ToJson (DungeonModel.Instance.currentQuestModified);
			Debug.Log ("saved at : " + ContextWriter.getPathOfFile ("quests_generated/quest-" + DungeonModel.Instance.currentQuestModified.number + ".json"));
			ContextWriter.WriteInFilePath (ContextWriter.getPathOfFile ("quests_generated/quest-" + DungeonModel.Instance.currentQuestModified.number + ".json"), jsonQuest);
			return;
		}
		
				
		if (cellEdition.activeSelf)
			cellEdition.SetActive(false);

		// Arena saves go through the validity window, which is reset before its conditions are
		// checked.
		if (DungeonModel.Instance.isArenaDungeon)
		{
			validityDungeonWindow.SetActive(true);
			validityDungeonWindow.GetComponent<ValidityDungeonWindow>().reset();
			validityDungeonWindow.GetComponent<ValidityDungeonWindow>().checkConditions();
		}
		else
		{
			DungeonCreated dungeonCreated = DungeonModel.Instance.dungeonCreated;

			Debug.LogError("duncreation created workshop id : " + (dungeonCreated != null ? (object)dungeonCreated.workshopId : null));
			
			// Only in the editor is a missing DungeonCreated record replaced with a new one.
			if (dungeonCreated == null && Application.isEditor)
			{
				dungeonCreated = new DungeonCreated();
			}
			
			dungeonCreated.dungeon = DungeonModel.Instance.dungeon;
            
            // Category and language are copied from the dropdowns into the record before builder
            // information is saved and the share window opens.
            dungeonCreated.category = (DungeonCategory)categoryDropdown.getValue();
            dungeonCreated.language = (DungeonLanguage)languageDropdown.getValue();

			PlayerModel.Instance.builderInformations.Save();
			shareWindow.LoadForDungeonCreated (DungeonModel.Instance.dungeonCreated);
		}
	}


	/// <summary>
	/// Closes the cell editor before starting a test run of the current dungeon.
	/// </summary>
	public void testIt()
	{
		if (cellEdition.activeSelf)
			cellEdition.SetActive(false);

        DungeonService.BeginDungeonToTestIt (DungeonModel.Instance.dungeon);
	}


	/// <summary>
	/// Replaces the model's dungeon with a generated one on theme 1, passing an empty list, and
	/// then rebuilds the grid.
	/// </summary>
	public void generateRandomDungeon()
	{
		DungeonGenerator dungeonGenerator = new DungeonGenerator ();
		dungeonGenerator.forcedTheme = 1;

		DungeonModel.Instance.dungeon = dungeonGenerator.generateDungeon (new List<int> ());
		fullRefreshMap ();
	}


	/// <summary>
	/// Generates the next level's rooms and then rebuilds the whole grid to show them.
	/// </summary>
	public void next()
	{
		MazeGenerator.generateNextLevelRooms();
		fullRefreshMap ();
	}
	
	/// <summary>
	/// When the network accepts screenshots, the UI is switched to the screenshot view and the
	/// capture runs in a coroutine. Otherwise only text and the store URL are shared, and the share
	/// is reported to analytics straight away.
	/// </summary>
	public void TakeScreenshotAndShare(SocialNetworkType socialNetworkType)
	{
		needOpenBackShareWindow = shareWindow.gameObject.activeSelf;
		needOpenBackValidatorWindow = validityDungeonWindow.gameObject.activeSelf;
		
		if (PlatformIntegrationManager.Instance.platformService.IsScreenshotAvailableOnSocialNetwork(socialNetworkType))
		{
			SwitchToScreenshotView ();
			
			StartCoroutine(TakeSnapshot(Screen.width, Screen.height, socialNetworkType));
		}
		else
		{
			PlatformIntegrationManager.Instance.platformService.ShareOnSocialNetwork(
					socialNetworkType,
					Strings.Get("SHARE_DUNGEON_1") + " http://store-link.example/dungeon",
					ConstantsDR.GetStoreURL(),
					null);
			
			
			// ANALYTICS
			string eventName = "SHARE";
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("type", "DUNGEON_CREATE");
			parameters.Add("platform", PlatformIntegrationManager.Instance.platformService.GetPlatformName());
			
			DRAnalyticsUtils.SendAnalytics(eventName, parameters);
		}
	}

	/// <summary>
	/// Hides the editor windows and bars, then shows one artwork chosen from positions 0 to 9,
	/// since the upper bound of Random.Range is exclusive for ints. If the container has fewer
	/// children than the chosen position, no artwork is shown.
	/// </summary>
	public void SwitchToScreenshotView()
	{
		
		shareWindow.gameObject.SetActive(false);
		validityDungeonWindow.gameObject.SetActive(false);
		
		toolBar.SetActive(false);
		infosBar.SetActive(false);
		closeButton.SetActive(false);
		
		int randomID = UnityEngine.Random.Range(0, 10);
		int currentID = 0;
		
		foreach (Transform child in artworkListContainer)
		{
			if (randomID == currentID)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
			
			currentID++;
		}
		
		playerNameText.text = PlayerModel.Instance.player.onlineProfile.playerName;
		screenshotInfosContainer.SetActive(true);
	}
	
	/// <summary>
	/// The one-second wait and the end-of-frame wait let the screenshot view render first;
	/// ReadPixels then copies the finished frame from the screen into an RGB24 texture with
	/// mipmaps.
	/// </summary>
	public IEnumerator TakeSnapshot(int width, int height, SocialNetworkType networkType)
	{
		Debug.Log("TakeSnapshot");
		yield return new WaitForSeconds(1.0f);
		yield return new WaitForEndOfFrame();
		
		Debug.Log("get texture");
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, true);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);			
		// Apply uploads the pixels that were read, before the texture is handed to the platform
		// share call.
		texture.Apply();
		
		PlatformIntegrationManager.Instance.platformService.ShareOnSocialNetwork(networkType,
		                                                                         Strings.Get("SHARE_DUNGEON_1") + " http://store-link.example/dungeon",
		                                                                         null,
		                                                                         texture);
		
		// ANALYTICS
		string eventName = "SHARE";
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("type", "DUNGEON_CREATE");
		parameters.Add("platform", PlatformIntegrationManager.Instance.platformService.GetPlatformName());			
		DRAnalyticsUtils.SendAnalytics(eventName, parameters);
		
		// Reopens only the windows recorded before the capture, then restores the bars and hides
		// the screenshot overlay.
		if (needOpenBackShareWindow)
			shareWindow.gameObject.SetActive(true);
		
		if (needOpenBackValidatorWindow)
			validityDungeonWindow.gameObject.SetActive(true);
		
		closeButton.SetActive(true);
		
		toolBar.SetActive(true);
		infosBar.SetActive(true);
		screenshotInfosContainer.SetActive(false);
	}
	
	/// <summary>
	/// Button entry points that each pass one network type to TakeScreenshotAndShare.
	/// </summary>
	public void ShareItOnFacebook()
	{
		TakeScreenshotAndShare(SocialNetworkType.FACEBOOK);
	}
	
	public void ShareItOnTwitter()
	{
		TakeScreenshotAndShare(SocialNetworkType.TWITTER);
	}

	public void ShareItOnWeibo()
	{
		TakeScreenshotAndShare(SocialNetworkType.WEIBO);
	}
}
