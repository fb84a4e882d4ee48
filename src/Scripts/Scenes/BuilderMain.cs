/*
 * Runs the dungeon builder scene. It shows the player's created dungeons three per page in a fixed
 * set of slot objects, lays out its panels for mobile or desktop, and shows an item count read
 * from the inventory. Start registers the scene on PlayerModel, hides every slot and fills them
 * through refreshAllInfos. nextPage and previousPage change currentPage and refill the slots,
 * while LateUpdate keeps the paginator and page label in step with nbPages. createNewDungeon
 * appends and saves a new entry, then hands it to DungeonModel before loading the creation scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BuilderMain : SceneWithHelpWindow
{

	public List<GameObject> myDungeonList;
	public InfoContainer infoContainer;

	public Text architectPlanText;
	private int nbPages;
	public GameObject paginator;
	public Button previousButton;
	public Text pageText;
	public Button nextButton;

	/// <summary>
	/// Slots per page. Each object in myDungeonList shows one dungeon of the current page.
	/// </summary>
	private int NUMBER_PER_PAGE = 3;
	/// <summary>
	/// 1-based page number, kept within 1..nbPages by refreshAllInfos and by the wrapping in
	/// nextPage and previousPage.
	/// </summary>
	private int currentPage = 1;

	public GameObject upgradesContainer;
	public GameObject freeDungeonsContainer;
	public GameObject arenaDungeonContainer;

	// Use this for initialization
	void Start()
	{
		PlayerModel.Instance.currentScene = "BuilderScene";
		PlayerModel.Instance.builderMain = this;

		// Every slot starts hidden; refreshAllInfos then shows only the slots that have a dungeon
		// to display.
		foreach (GameObject dungeonObject in myDungeonList)
		{
			dungeonObject.SetActive(false);
		}
		refreshAllInfos();

		if (DevUtils.isMobile())
		{
			adaptBuilderForMobile();
		}
		else
		{
			setBuilderDefaultPosition();
		}

		refreshNumberOfContract();
	}

	private void Update()
	{
		base.Update();
		if (Input.GetKeyDown(KeyCode.F2) && DevUtils.IS_DEBUG)
		{
			SceneTransition.LoadScene("QuestEditor");
		}
	}


	void LateUpdate()
	{
		base.LateUpdate();
		// The paginator is shown only when there is more than one page, and SetActive is called
		// only when that state changes.
		bool shouldBeActive = nbPages > 1;
		if (paginator.gameObject.activeSelf != shouldBeActive)
		{
			paginator.gameObject.SetActive(shouldBeActive);
		}

		pageText.text = currentPage + "/" + nbPages;
	}

	public void refreshNumberOfContract()
	{
		architectPlanText.text = InventoryService.GetNumberOfItem(1058).ToString();
	}

	public void adaptBuilderForMobile()
	{
		upgradesContainer.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
		upgradesContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 490);
		arenaDungeonContainer.GetComponent<RectTransform>().localScale = new Vector2(1.3f, 1.3f);
		arenaDungeonContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 180);
		freeDungeonsContainer.SetActive(false);
		infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
	}

	public void setBuilderDefaultPosition()
	{
		// The DRM-free build reuses the mobile scale and positions for the upgrades and arena
		// containers, and the line below hides the free dungeons container in that build.
		if (DevUtils.IS_DRM_FREE)
		{
			upgradesContainer.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
			upgradesContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 490);
			arenaDungeonContainer.GetComponent<RectTransform>().localScale = new Vector2(1.3f, 1.3f);
			arenaDungeonContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 180);
		}
		else
		{
			upgradesContainer.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
			upgradesContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(170, 515);
			arenaDungeonContainer.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
			arenaDungeonContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(-295, 215);
		}

		freeDungeonsContainer.SetActive(!DevUtils.IS_DRM_FREE);

		infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
	}

	public void refreshAllInfos()
	{
		// Ceiling division: 7 dungeons give (7 + 2) / 3 = 3 pages, and an empty list gives 0,
		// which is raised to 1 below so the label reads 1/1.
		nbPages = (PlayerModel.Instance.builderInformations.listDungeonCreated.Count + NUMBER_PER_PAGE - 1) / NUMBER_PER_PAGE;
		if (nbPages == 0)
		{
			nbPages = 1;
		}
		// After dungeons are removed the current page may no longer exist, so it is pulled back to
		// the last page.
		if (currentPage > nbPages)
		{
			currentPage = nbPages;
		}

		int itemIndex = 0;
		foreach (GameObject myDungeonPrefab in myDungeonList)
		{
			// Page 2, slot 0 maps to dungeon index (2 - 1) * 3 + 0 = 3; a slot whose index is past
			// the end of the list is hidden.
			int dungeonIndex = (currentPage - 1) * NUMBER_PER_PAGE + itemIndex;
			if (PlayerModel.Instance.builderInformations.listDungeonCreated != null && PlayerModel.Instance.builderInformations.listDungeonCreated.Count > dungeonIndex)
			{
				myDungeonPrefab.SetActive(true);
				myDungeonPrefab.GetComponent<MyDungeonPrefab>().dungeonCreated = PlayerModel.Instance.builderInformations.listDungeonCreated.ElementAt(dungeonIndex);
				// This is the slot's position on the page (0 to 2), not the dungeon's index in the
				// full list.
				myDungeonPrefab.GetComponent<MyDungeonPrefab>().dungeonIndiceInList = itemIndex;
				myDungeonPrefab.GetComponent<MyDungeonPrefab>().refreshInfos();
			}
			else
			{
				myDungeonPrefab.SetActive(false);
			}
			itemIndex++;
		}
	}

	public void createNewDungeon()
	{
		DungeonCreated dungeonCreated = new DungeonCreated();
		dungeonCreated.dungeon = new Dungeon();
		dungeonCreated.workshopId = 0;
		PlayerModel.Instance.builderInformations.listDungeonCreated.Add(dungeonCreated);
		// The new entry is saved as soon as it is added, before the scene changes.
		PlayerModel.Instance.builderInformations.Save();
		// DungeonModel holds the new entry and its dungeon for the next scene to read.
		DungeonModel.Instance.dungeonCreated = dungeonCreated;
		DungeonModel.Instance.dungeon = dungeonCreated.dungeon;
		SceneTransition.LoadScene("DungeonCreationScene");
	}

	public void nextPage()
	{
		// Moving past the last page wraps to page 1; previousPage wraps the other way, from page 1
		// to the last page.
		currentPage += 1;
		if (currentPage > nbPages)
		{
			currentPage = 1;
		}
		refreshAllInfos();
	}

	public void previousPage()
	{
		currentPage -= 1;
		if (currentPage <= 0)
		{
			currentPage = nbPages;
		}
		refreshAllInfos();
	}
}
