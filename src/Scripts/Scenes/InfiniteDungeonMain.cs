/*
 * Runs the endless dungeon floor-selection scene. It shows the player's profile and highest floor,
 * builds a scrolling list of floor entries and, when a floor is chosen, generates a random dungeon
 * sized by that floor before opening the exploration scene. Start grows the list to floorAchieved
 * plus dungeonFloorLoaded entries and gives each entry its floor number and theme, then scrolls to
 * the achieved area half a second later. launchLevel shows the loader and schedules
 * generateDungeon two seconds later. generateDungeon retries invalid layouts a bounded number of
 * times and stores the result and the floor on DungeonModel. With a gamepad, LateUpdate keeps the
 * selected entry in view every frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteDungeonMain : SceneWithBack
{
	private Dungeon infiniteDungeonSelected;
	public int selectedLevel;
	public List<int> restrictionList;

	public GameObject loaderWindow;
	public InfoContainer infoContainer;

	public RectTransform listRectTransform;
	public List<InfiniteDungeonFloorLevel> infiniteDungeonFloorLevelList;
	public MenuWithSelectableElements menuWithSelectableElements;

	private Vector3 localPosition;

	public Text playerNameText;
	public Image PlayerProfile;
	public Text floorAchievedText;
	public Button rankingButton;

	/// <summary>
	/// Number of floors beyond the achieved floor that the list holds; it is also the item selected
	/// by the first scroll.
	/// </summary>
	public int dungeonFloorLoaded = 20;

	/// <summary>
	/// Regenerations allowed after the first attempt, so at most four dungeons are generated per
	/// launch.
	/// </summary>
	private static int MAX_DUNGEON_CREATION_TRIES = 3;

	// Use this for initialization
	void Start()
	{
		playerNameText.text = PlayerModel.Instance.player.onlineProfile.playerName;
		PlayerProfile.sprite = PlayerModel.Instance.player.onlineProfile.GetProfileImageSprite();
		floorAchievedText.text = Strings.Get("FLOOR") + " " + PlayerModel.Instance.player.floorAchieved;

		// With floorAchieved 7 and 20 entries already present, 7 + 20 - 20 = 7 entries are added.
		if (infiniteDungeonFloorLevelList.Count < PlayerModel.Instance.player.floorAchieved + dungeonFloorLoaded)
		{
			AddDungeonFloorLevel(((PlayerModel.Instance.player.floorAchieved + dungeonFloorLoaded) - infiniteDungeonFloorLevelList.Count));
		}

		// In the editor, when no dungeon is set, the dungeon of the twelfth quest is used so the
		// scene can be opened directly.
		if (Application.isEditor && DungeonModel.Instance.dungeon == null)
		{
			DungeonModel.Instance.dungeon = GameModel.Instance.GetQuestList().ElementAt(11).dungeon;
		}

		if (DungeonModel.Instance.dungeon == null)
		{
			DungeonModel.Instance.dungeon = new Dungeon();
		}

		PlayerModel.Instance.infiniteDungeonMain = this;
		if (!MusicManager.doesCurrentMusicIsType(MusicType.MENU, 0) && MusicHelper.Instance != null)
		{
			MusicHelper.Instance.playWithLoop(MusicManager.generateMusic(MusicType.MENU, 0));
		}
		loadInforForInfiniteDungeon(DungeonModel.Instance.dungeon);
		// The background theme cycles through 1 to 4 every five floors: floorAchieved 12 gives 12
		// / 5 = 2, then 2 % 4 = 2, plus 1, which is theme_3.
		GetComponent<Image>().sprite = Resources.Load<Sprite>("sprites/campaign/manor/floors/theme_" + Mathf.RoundToInt(((PlayerModel.Instance.player.floorAchieved / 5) % 4 + 1)) + "/manor_background");
		// Invoke looks the method up by name, so renaming ScrollOnTheAchievedFloor silently stops
		// the scroll.
		Invoke("ScrollOnTheAchievedFloor", 0.5f);
	}

	void LateUpdate()
	{
		base.LateUpdate();
		if (DevUtils.hasAGamePad())
		{
			ScrollOnSelectedIndex();
		}
	}

	public override void Back()
	{
		SceneTransition.LoadScene("CampaignScene");
	}

	public void ShowLeaderboard()
	{
		PlatformIntegrationManager.Instance.platformService.ShowLeaderboard("endless_dungeon");
	}

	public void loadInforForInfiniteDungeon(Dungeon infiniteDungeon)
	{
		infiniteDungeonSelected = infiniteDungeon;

		// Floors are numbered from 1: floors 1-5 get theme 1, floors 6-10 get theme 2, and floor
		// 21 wraps back to theme 1.
		for (int i = 1; i < infiniteDungeonFloorLevelList.Count + 1; i++)
		{
			InfiniteDungeonFloorLevel infiniteDungeonFloorLevel = infiniteDungeonFloorLevelList.ElementAt(i - 1);
			int theme = (((i - 1) / 5) % 4 + 1);
			infiniteDungeonFloorLevel.theme = theme;
			infiniteDungeonFloorLevel.loadFloor(i, PlayerModel.Instance.player.floorAchieved);
		}
	}

	public void launchLevel(int level)
	{
		// An active loader means a launch is already scheduled, so repeated clicks are ignored.
		if (loaderWindow.activeSelf)
		{
			return;
		}

		loaderWindow.SetActive(true);
		selectedLevel = level;

		// level is 1-based and must lie in 1..list count to index the floor list.
		infiniteDungeonSelected.theme = infiniteDungeonFloorLevelList[level - 1].theme;

		// The string must match generateDungeon's name, because Invoke resolves the method by
		// name.
		Invoke("generateDungeon", 2f);
	}

	public void generateDungeon()
	{
		int tries = 0;
		// Dungeon size grows with the floor: floor 10 gives 34 + 5 = 39 rooms, 45 + 70 = 115
		// threat and 4 + 2 = 6 traps.
		InfiniteDungeonLevel infiniteDungeonLevel = new InfiniteDungeonLevel()
		{
			buildingLevel = -1,
			maxRooms = 34 + selectedLevel/2,
			maxThreat = 45 + (selectedLevel * 7),
			maxTrap = 4 + selectedLevel/5
		};
		DungeonGenerator generator = new DungeonGenerator(infiniteDungeonLevel, -(PlayerModel.Instance.player.getCurrentTheme()), selectedLevel);
		Dungeon dungeon = generator.generateDungeon(infiniteDungeonSelected.manorRestrictionList);

		//If dungeon is invalid, continue to create until it get valid or too much tries
		dungeon.trapLevel = infiniteDungeonSelected.theme;
		// tries counts regenerations; the loop stops at the first valid dungeon or after three
		// more attempts.
		for (tries = 0; !DungeonValidator.isDungeonValid(dungeon, false) && tries < MAX_DUNGEON_CREATION_TRIES; tries++)
		{
			dungeon = generator.generateDungeon(infiniteDungeonSelected.manorRestrictionList);
		}
		Debug.Log("Dungeon valid in " + tries + " tries");
		dungeon.theme = infiniteDungeonSelected.theme;
		Debug.Log("launch with theme : " + dungeon.theme);
		// If every attempt was invalid, the launch stops here and shows an error message.
		if (!DungeonValidator.isDungeonValid(dungeon, false))
		{
			Debug.LogError("Can't create it");
			infoContainer.showInfo(Strings.Get("TECHNICAL_ERROR"));
			return;
		}

		DungeonModel.Instance.createDungeonInstance(dungeon);
		DungeonModel.Instance.dungeonType = DungeonType.INFINITE;
		DungeonModel.Instance.infiniteDungeonLevel = selectedLevel;
		SceneTransition.LoadScene("ExplorationScene");
	}

	public void AddDungeonFloorLevel(int numberOfFloorAdded = 1)
	{
		for (int i = 0; i < numberOfFloorAdded; i++)
		{
			GameObject DungeonFloorLevelGameObject = (GameObject)Instantiate(Resources.Load("prefabs/infiniteDungeon/DungeonFloorLevel"));
			// New entries share the first entry's parent and are placed first among its children,
			// but they are appended at the end of the list.
			DungeonFloorLevelGameObject.transform.parent = infiniteDungeonFloorLevelList[0].gameObject.transform.parent;
			DungeonFloorLevelGameObject.transform.SetSiblingIndex(0);
			DungeonFloorLevelGameObject.transform.localScale = Vector3.one;
			infiniteDungeonFloorLevelList.Add(DungeonFloorLevelGameObject.GetComponent<InfiniteDungeonFloorLevel>());
		}
	}

	public void ScrollOnTheAchievedFloor()
	{
		Vector3 scroll = menuWithSelectableElements.gameObject.transform.localPosition;
		// Moves the list up in steps of 110 units; with dungeonFloorLoaded at 20 this is 110 * 16
		// = 1760.
		scroll.y += 110 * (dungeonFloorLoaded - 5 + 1);
		menuWithSelectableElements.gameObject.transform.localPosition = scroll;
		menuWithSelectableElements.currentSelectedItem = dungeonFloorLoaded;
		menuWithSelectableElements.refreshSelectedElement();
	}

	public void ScrollOnSelectedIndex()
	{
		// Keeps the list position in a band around the selected item. For item 10, a y above 70 +
		// 110 * 12 = 1390 is set to 1385, and a y below 60 + 110 * 8 = 940 is set to 945.
		if (menuWithSelectableElements.gameObject.transform.localPosition.y > 70 + 110 * (menuWithSelectableElements.currentSelectedItem + 2))
		{
			Vector3 scroll = menuWithSelectableElements.gameObject.transform.localPosition;
			scroll.y = 65 + 110 * (menuWithSelectableElements.currentSelectedItem + 2);
			menuWithSelectableElements.gameObject.transform.localPosition = scroll;
		}
		else if (menuWithSelectableElements.gameObject.transform.localPosition.y < 60 + 110 * (menuWithSelectableElements.currentSelectedItem - 2))
		{
			Vector3 scroll = menuWithSelectableElements.gameObject.transform.localPosition;
			scroll.y = 65 + 110 * (menuWithSelectableElements.currentSelectedItem - 2);
			menuWithSelectableElements.gameObject.transform.localPosition = scroll;
		}
	}
}
