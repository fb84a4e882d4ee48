/*
 * Shows the inventory's potions during a fight in pages of five ItemObject prefabs and drinks the
 * chosen one for the character given to loadForCharInFight. loadPotionList fetches the list, works
 * out the last page index and builds page 0. The left/right handlers move a page-relative index
 * and switch pages through nextPage. usePotion applies the potion through PotionServices, logs it
 * in the fight history, refreshes the matching sliders, closes the panel and ends the turn.
 * loadForCharInFight must run first, since usePotion reads the stored character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PotionsPanel : ItemListInterface 
{
	public GameObject potionListContainer;
	private CharInFight charInFight;
	private Item potionToUse;

	public Button useButton;

	public GameObject drinkButtonContrainer;

	public ItemDetail itemDetail;

	public Button nextPageButton;

	private List<ItemInventory> itemsToLoad;

	private int currentPage;
	/// <summary>
	/// Holds the index of the last page, not the number of pages.
	/// </summary>
	private int numberOfPage;
	private int numberOfPotionInOnePage = 5;

	private int currentSelectedPotion;
	private int lastSelectedPotion;

	// Use this for initialization
	void Start ()
	{
		if (DevUtils.isMobile())
		{
			drinkButtonContrainer.gameObject.GetComponent<RectTransform>().anchoredPosition =
					new Vector2(0, 55);
			drinkButtonContrainer.gameObject.GetComponent<RectTransform>().localScale =
				new Vector3(1.2f, 1.2f, 1);
		}
		else
		{
			drinkButtonContrainer.gameObject.GetComponent<RectTransform>().anchoredPosition =
				new Vector2(0, 50);
			drinkButtonContrainer.gameObject.GetComponent<RectTransform>().localScale =
				new Vector3(1, 1, 1);
		}
	}

	private void Update ()
	{
	
	}

	private void LateUpdate()
	{
		// The drink button stays visible whenever a potion is chosen or a gamepad is present.
		drinkButtonContrainer.SetActive(potionToUse != null || DevUtils.hasAGamePad());
		
		if (PlayerBindings.Instance.bindings.B.WasPressed)
		{
			unselectAll();
			FightModel.Instance.fightMain.launcher.GetComponent<CharInFight>().hidePotionsPanel(true);
		}
		
		if (PlayerBindings.Instance.bindings.move.Left.WasPressed)
		{
			selectPreviousPotion();
		}
		
		if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
		{
			selectNextPotion();
		}
		
	}

	public void selectPreviousPotion()
	{
		lastSelectedPotion = currentSelectedPotion;
		
		currentSelectedPotion--;

		if (currentSelectedPotion < 0)
		{
			currentSelectedPotion = 0;
		}
		
		hideLastSelectedPotion();
		
		displaySelectedPotion();
	}

	public void selectNextPotion()
	{
		lastSelectedPotion = currentSelectedPotion;
		
		currentSelectedPotion++;
		
		// The limit is the number of potions on the current page. With 7 potions on page 1, 7 - 5
		// = 2, so index 2 wraps to 0 and the page does not change.
		if (currentSelectedPotion >= itemsToLoad.Count - currentPage * numberOfPotionInOnePage)
		{
			currentSelectedPotion = 0;
		}
		
		// With 7 potions on page 0, index 5 passes the first check (5 < 7) but reaches the page
		// size, so the next page loads and the index restarts at 0.
		if (currentSelectedPotion >= numberOfPotionInOnePage)
		{
			nextPage();
			currentSelectedPotion = 0;
		}
		
		hideLastSelectedPotion();
		
		displaySelectedPotion();
	}

	public void hideLastSelectedPotion()
	{
		// Child indexes are page-relative, matching the order in which loadItemForPage parents the
		// objects.
		ItemObject itemObj = potionListContainer.transform.GetChild(lastSelectedPotion).GetComponent<ItemObject>();

		itemObj.isSelected = false;

		itemObj.hide();

	}
	
	public void displaySelectedPotion()
	{
		ItemObject itemObj = potionListContainer.transform.GetChild(currentSelectedPotion).GetComponent<ItemObject>();

		itemObj.isSelected = true;

		itemObj.showToolTip();
	}

	public void loadForCharInFight(CharInFight charInFight)
	{
		Debug.Log("char in fight : "+charInFight.getFaceName());
		this.charInFight = charInFight;

		loadPotionList();
	}

	public void loadPotionList()
	{
		// Only instantiated prefabs, which Unity names "ItemObject(Clone)", are removed here.
		// OnPointerExit(null) is called on each before it is deactivated and destroyed.
		foreach (Transform child in potionListContainer.transform)
		{
			if (child.name == "ItemObject(Clone)")
			{
				child.GetComponent<ItemObject>().OnPointerExit(null);
				child.gameObject.SetActive(false);
				GameObject.Destroy(child.gameObject);
			}
		}
		
		itemsToLoad = InventoryService.GetItemsInInventory(ItemFilter.POTION, true);

		// A worked example: 0 potions gives Floor(-1/5) = -1, 5 gives 0 and 6 gives 1. The
		// next-page button therefore appears only from six potions up.
		numberOfPage =(int)Mathf.Floor((float) (itemsToLoad.Count - 1) / numberOfPotionInOnePage);
		currentPage = 0;

		loadItemForPage(currentPage);
		
		nextPageButton.gameObject.SetActive(numberOfPage >= 1);

		if (DevUtils.hasAGamePad())
		{
			// Object.Destroy takes effect at the end of the frame, so the delay lets GetChild
			// reach the rebuilt objects rather than the old ones.
			Invoke("displaySelectedPotion", 0.2f);
			drinkButtonContrainer.SetActive(true);
		}
	}
	
	public void nextPage()
	{
		currentPage++;
		// Paging past the last page wraps back to page 0.
		if (currentPage > numberOfPage)
		{
			currentPage = 0;
		}
		
		loadItemForPage(currentPage);
	}
	
	public void loadItemForPage(int page)
	{
		foreach (Transform child in potionListContainer.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		// Page 1 covers list indexes 5 to 9, and numberOfPotionInOnePage is reset to 5 here.
		// Indexes past the list are skipped, so the last page may hold fewer objects.
		int startIndex = (page*5);
		int endIndex = (page*5) + 4;

		numberOfPotionInOnePage = endIndex - startIndex + 1;

		for (int i = startIndex; i <= endIndex; i++)
		{
			if (itemsToLoad.Count <= i)
			{
				//We have finish loading the list
				continue;
			}

			GameObject obj = (GameObject) Instantiate(Resources.Load("prefabs/ItemObject"));
			obj.GetComponent<ItemObject>().itemI = itemsToLoad.ElementAt(i);
			obj.GetComponent<ItemObject>().refreshImage();
			obj.transform.SetParent(potionListContainer.transform);
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localPosition = new Vector3(0, 0, 0);
			obj.GetComponent<ItemObject>().itemDetail = itemDetail;
			obj.GetComponent<ItemObject>().itemInSceneType = ItemInScene.POTIONS;
			// Each item object gets a reference back to this panel, along with the shared
			// ItemDetail view.
			obj.GetComponent<ItemObject>().linkedList = this;
			obj.GetComponent<ItemObject>().notInOverlay = true;
		}
		
		
		if (DevUtils.hasAGamePad())
		{
			Invoke("displaySelectedPotion", 0.05f);
		}
	}

	public override void reload ()
	{
		// The list is rebuilt before the selection is cleared, so the flags reset on the current
		// children.
		loadPotionList();
		potionToUse = null;
		unselectAll();
	}

	public void unselectAll()
	{
		Debug.Log("unselect all");
		potionToUse = null;
		foreach (Transform child in potionListContainer.transform)
		{
			if (child.name == "ItemObject(Clone)")
			{
				child.GetComponent<ItemObject>().isSelected = false;
			}
		}

		potionToUse = null;
	}

	public void selectPotion(Item item)
	{
		if (item.type != ItemType.POTION)
		{
			Debug.LogError("wow you don't use a potion ?");
			return;
		}
		potionToUse = item;
	}

	public bool isThePotionUsed(Item item)
	{
		// Compares references, so only the same Item instance counts as the one in use.
		return (potionToUse == item);
	}

	public Item getPotionToUse()
	{
		return potionToUse;
	}

	public void usePotion(Item item)
	{
		potionToUse = item;
		usePotion();
	}
	
	public void usePotion()
	{
		// Requires a non-null potionToUse and a character already set by loadForCharInFight.
		Debug.Log(" ### use potion : "+potionToUse.name+" ###");

		PotionServices.usePotion(potionToUse, charInFight.warrior, charInFight, null);

		HistoryTakePotion potionHist = new HistoryTakePotion(charInFight, potionToUse);
		// The history entry is tagged with the POTIONS entry of spellList, looked up by position.
		potionHist.spell = GameModel.Instance.spellList.ElementAt((int)Consts.SpellId.POTIONS);
		FightModel.Instance.historyTurnList.Add(potionHist);
		
		// Only the sliders for stats this potion restores are reloaded.
		if (potionToUse.life > 0)
		{
			charInFight.reloadLifeSlider();
		}
		
		if (potionToUse.mana > 0)
		{
			charInFight.reloadManaSlider();
		}
		
		if (potionToUse.stamina > 0)
		{
			charInFight.reloadStaminaSlider();
		}
		
		charInFight.hidePotionsPanel(false);
		charInFight.playHealAnimation(potionToUse.getHealType(), potionToUse.getHealValue());

		FightModel.Instance.fightMain.unselectSpell();

		FightModel.Instance.fightMain.nextTurn(1);
	}

}
