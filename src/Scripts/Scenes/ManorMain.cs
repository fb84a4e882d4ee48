/*
 * Runs a manor's floor-selection scene. It shows five floor entries for the quest in
 * DungeonModel.manorSelected, themes them from that quest's dungeon and passes them the stored
 * completion percentage. When a floor is chosen, launchLevel shows the loader and calls
 * generateDungeon by name two seconds later. generateDungeon retries invalid layouts a bounded
 * number of times, then records the quest, its number and the floor on DungeonModel and
 * DungeonService before opening the exploration scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ManorMain : SceneWithBack
{
	private Quest manorSelected;
	private int selectedLevel;

	public GameObject loaderWindow;
	public InfoContainer infoContainer;

	public List<ManorFloorLevel> manorFloorLevelList;
	public MenuWithSelectableElements menuWithSelectableElements;

	private static int MAX_DUNGEON_CREATION_TRIES = 3;

	// Use this for initialization
	void Start()
	{
		if (Application.isEditor && DungeonModel.Instance.manorSelected == null)
		{
			// Editor-only fallback to the twelfth quest, so the scene can be opened on its own.
			DungeonModel.Instance.manorSelected = GameModel.Instance.GetQuestList().ElementAt(11);
		}

		PlayerModel.Instance.manorMain = this;
		if (!MusicManager.doesCurrentMusicIsType(MusicType.MENU, 0) && MusicHelper.Instance != null)
		{
			MusicHelper.Instance.playWithLoop(MusicManager.generateMusic(MusicType.MENU, 0));
		}
		loadInforForManor(DungeonModel.Instance.manorSelected);

		GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/campaign/manor/floors/theme_" + DungeonModel.Instance.manorSelected.dungeon.theme + "/manor_background");
		// The menu starts with the item at index 4 selected.
		menuWithSelectableElements.currentSelectedItem = 4;
		menuWithSelectableElements.refreshSelectedElement();
	}

	public override void Back()
	{
		SceneTransition.LoadScene("CampaignScene");
	}

	public void loadInforForManor(Quest manor)
	{
		manorSelected = manor;

		QuestFinished quest = PlayerService.getQuestFinishedInformation(DungeonModel.Instance.manorSelected.number);
		// Stays 0 when the quest has no finished record.
		int pourcentAchieved = 0;
		if (quest != null)
		{
			pourcentAchieved = quest.pourcentAchieved;
		}
		// Loads exactly five floors, so manorFloorLevelList must hold at least five entries.
		for (int i = 1; i < 6; i++)
		{
			ManorFloorLevel manorFloorLevel = manorFloorLevelList.ElementAt(i - 1);
			manorFloorLevel.theme = DungeonModel.Instance.manorSelected.dungeon.theme;
			manorFloorLevel.loadFloor(i, pourcentAchieved);
		}
	}

	public void launchLevel(int level)
	{
		if (loaderWindow.activeSelf)
		{
			return;
		}

		loaderWindow.SetActive(true);
		selectedLevel = level;
		Invoke("generateDungeon", 2f);
	}

	public void generateDungeon()
	{
		int tries = 0;
		// Only the first manor level's settings are used; the chosen floor number is passed to the
		// generator separately.
		ManorLevel manorLevel = manorSelected.manorLevelList.ElementAt(0);
		DungeonGenerator generator = new DungeonGenerator(manorLevel, manorSelected.dungeon.theme, selectedLevel);
		Dungeon dungeon = generator.generateDungeon(manorSelected.dungeon.manorRestrictionList);

		//If dungeon is invalid, continue to create until it get valid or too much tries
		dungeon.trapLevel = manorSelected.dungeon.theme;
		// At most three regenerations follow the first attempt before the launch gives up.
		for (tries = 0; !DungeonValidator.isDungeonValid(dungeon, false) && tries < MAX_DUNGEON_CREATION_TRIES; tries++)
		{
			dungeon = generator.generateDungeon(manorSelected.dungeon.manorRestrictionList);
		}
		Debug.Log("Dungeon valid in " + tries + " tries");
		dungeon.theme = manorSelected.dungeon.theme;
		Debug.LogError("launch with theme : " + dungeon.theme);
		if (!DungeonValidator.isDungeonValid(dungeon, false))
		{
			Debug.LogError("Can't create it");
			infoContainer.showInfo(Strings.Get("TECHNICAL_ERROR"));
			return;
		}

		DungeonModel.Instance.createDungeonInstance(dungeon);
		DungeonModel.Instance.currentQuest = manorSelected;
		DungeonService.currentQuestId = manorSelected.number;

		DungeonModel.Instance.manorLevel = selectedLevel;
		SceneTransition.LoadScene("ExplorationScene");
	}
}
