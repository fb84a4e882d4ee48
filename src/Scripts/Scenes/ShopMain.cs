/*
 * Runs the shop scene. It fills a row of buy slots from ShopService, shows the player's inventory
 * for selling, loads the first three gambling and blueprint gambling buttons for the current
 * theme, and switches between the shop and gambling panels. Controller bumpers cycle through
 * selectableGridList, and refreshActiveGrid marks one grid active and swaps the panels and button
 * text. Buying and selling go through ShopService, then refresh the buy slots or the inventory and
 * pick a random shopkeeper line. Update moves goldDisplay toward the player's gold by one unit per
 * frame.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopMain : SceneWithBack
{
	public SpriteImageCaching imageCaching;

	public GameObject details;

	public GameObject inventoryPanel;
	public InventoryContainer inventoryContainer;

	public GameObject itemToSellContainer;

	public GameObject shopContainer;
	public GameObject gamblingContainer;

	public GameObject infoContainer;

	public List<ItemObject> itemsInShop;
	public List<Item> itemsInShopList;

	public List<GamblingButton> gamblingButtonList;
	public List<GamblingButtonBlueprint> gamblingButtonBlueprintList;

	public GamblingResultModal gamblingResultModal;

	public GameObject sellConfirmation;
	public GameObject sellMultipleItemModal;

	public List<GridWithSelectableElements> selectableGridList;
	/// <summary>
	/// Index into selectableGridList of the active grid. Index 1 shows the shop panel and index 2
	/// shows the gambling panel.
	/// </summary>
	public int currentSelectedCursor = 0;

	public GameObject skinsButton;

	private float goldDisplay;

	public static GameObject draggedItem;

	public Item itemSelected;

	public I18NText witchText;
	public Text buttonText;
	public GameObject emptyText;

	public void Start()
	{
		PlayerModel.Instance.currentScene = "ShopScene";
		PlayerModel.Instance.shopMain = this;

		imageCaching = new SpriteImageCaching();

		itemsInShopList = ShopService.GetItemInShop();
		refreshItemsToSell();

		// Starting at the real gold total means no count-up runs when the scene opens.
		goldDisplay = PlayerModel.Instance.player.gold;
		refreshInventory();
		refreshGamblingButtons();

		GetComponent<AudioSource>().enabled = PlayerModel.Instance.settings.soundEnable;

		skinsButton.SetActive(!DevUtils.hasAGamePad());

		showItems();

		if (DevUtils.isMobile())
		{
			adaptShopForMobile();
		}
		else
		{
			setShopDefaultPosition();
		}

		buttonText.text = Strings.Get("BUY_SELL");

		refreshActiveGrid();
	}

	private void Update()
	{
		// goldDisplay moves one unit per frame, so a change of 50 gold takes 50 frames to catch
		// up.
		if ((int)goldDisplay != PlayerModel.Instance.player.gold)
		{
			if (PlayerModel.Instance.player.gold > (int)goldDisplay)
			{
				goldDisplay += 1;
			}
			else
			{
				goldDisplay -= 1;
			}
		}

		// Forces a full garbage collection on every 60th frame.
		if (Time.frameCount % 60 == 0)
		{
			System.GC.Collect();
		}
	}

	private void LateUpdate()
	{
		base.LateUpdate();
		// Bumper presses are ignored while a popup with focus is open.
		if (RaycastDetector.isAnyPopupWithFocusOpened())
		{
			return;
		}
		if (PlayerBindings.Instance.bindings.leftBumper.WasPressed)
		{
			previousGrid();
		}
		if (PlayerBindings.Instance.bindings.rightBumper.WasPressed)
		{
			nextGrid();
		}
	}

	public void adaptShopForMobile()
	{
		infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		gamblingResultModal.GetComponent<RectTransform>().localScale = new Vector2(1.3f, 1.3f);
		gamblingResultModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		sellConfirmation.GetComponent<RectTransform>().localScale = new Vector2(1.3f, 1.3f);
		sellConfirmation.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		sellMultipleItemModal.GetComponent<RectTransform>().localScale = new Vector2(1.3f, 1.3f);
		sellMultipleItemModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
	}

	public void setShopDefaultPosition()
	{
		infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
		gamblingResultModal.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
		gamblingResultModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
		sellConfirmation.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
		sellConfirmation.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
		sellMultipleItemModal.GetComponent<RectTransform>().localScale = new Vector2(1,1);
		sellMultipleItemModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
	}
	public void nextGrid()
	{
		currentSelectedCursor++;

		// Moving past the last grid wraps to index 0; previousGrid wraps from 0 to the last grid.
		if (currentSelectedCursor >= selectableGridList.Count)
		{
			currentSelectedCursor = 0;
		}

		refreshActiveGrid();
		refreshInventory();
	}
	public void previousGrid()
	{
		currentSelectedCursor--;
		if (currentSelectedCursor < 0)
		{
			currentSelectedCursor = selectableGridList.Count - 1;
		}

		refreshActiveGrid();
		refreshInventory();
	}

	public void refreshActiveGrid()
	{
		DevUtils.closeAllTooltips();
		int cpt = 0;
		foreach (GridWithSelectableElements grid in selectableGridList)
		{
			// Only the grid at the cursor is marked active. Any cursor index other than 1 or 2
			// leaves the current panel and button text unchanged.
			grid.isActive = (cpt == currentSelectedCursor);
			grid.refreshSelectedElement();
			cpt++;
		}

		if (currentSelectedCursor == 1)
		{
			showItems();
			buttonText.text = Strings.Get("BUY_SELL");
		}

		if (currentSelectedCursor == 2)
		{
			showGambling();
			buttonText.text = Strings.Get("CONFIRM");
		}
	}

	public void showItems()
	{
		shopContainer.SetActive(true);
		gamblingContainer.SetActive(false);

		if (DevUtils.hasAGamePad())
		{
			// Index 1 is the shop grid; its element count is reloaded because the visible items
			// may have changed.
			selectableGridList.ElementAt(1).reloadNumberOfElements();
			selectableGridList.ElementAt(1).refreshSelectedElement();
		}
	}

	public void showGambling()
	{
		if (DevUtils.hasAGamePad())
		{
			selectableGridList.ElementAt(2).reloadNumberOfElements();
			selectableGridList.ElementAt(2).refreshSelectedElement();
		}
		// Clears item selections so nothing stays selected for purchase while gambling is shown.
		unselectAllItemToBuy();
		shopContainer.SetActive(false);
		gamblingContainer.SetActive(true);
	}

	public void refreshGamblingButtons()
	{
		int theme = PlayerModel.Instance.player.getCurrentTheme();
		// Each list must hold at least three buttons; i is passed as the price slot.
		for (int i = 0; i < 3; i++)
		{
			gamblingButtonList.ElementAt(i).LoadButtonForPrice(i, theme);
		}

		for (int i = 0; i < 3; i++)
		{
			gamblingButtonBlueprintList.ElementAt(i).LoadButtonForPrice(i, theme);
		}
	}

	public void refreshInventory()
	{
		inventoryContainer.NB_COL = 5;
		inventoryContainer.initialized(inventoryPanel, true, true, ItemInScene.SHOP_SELL);

		if (DevUtils.hasAGamePad())
		{
			inventoryContainer.gridWithSelectableElements.reloadNumberOfElements();
			inventoryContainer.gridWithSelectableElements.refreshSelectedElement();
		}
	}

	public void refreshItemsToSell()
	{
		// The container is hidden during the rebuild and shown again at the end.
		itemToSellContainer.gameObject.SetActive(false);

		// Only as many items as itemsInShop has slots are shown; further entries in
		// itemsInShopList are not displayed.
		for (int i = 0; i < itemsInShop.Count; i++)
		{
			if (i < itemsInShopList.Count)
			{
				itemsInShop[i].item = itemsInShopList[i];

				GameObject itemGO = null;
				// Existing children are reused by position. A new ItemObject prefab is created
				// only when there are more items than children.
				if (i < itemToSellContainer.transform.childCount)
				{
					itemGO = itemToSellContainer.transform.GetChild(i).gameObject;
				}
				else
				{
					itemGO = (GameObject)Instantiate(Resources.Load("prefabs/ItemObject"));
					itemGO.GetComponent<ItemObject>().tag = "itemToBuy";
				}

				if (!itemGO.activeSelf)
				{
					itemGO.SetActive(true);
				}
				itemGO.GetComponent<ItemObject>().item = itemsInShopList[i];
				itemGO.GetComponent<ItemObject>().initialParent = itemToSellContainer.transform;
				itemGO.GetComponent<ItemObject>().refreshImage();
				itemGO.GetComponent<ItemObject>().itemInSceneType = ItemInScene.SHOP_BUY;
				itemGO.transform.SetParent(itemToSellContainer.transform);
				itemGO.transform.localScale = new Vector3(1f, 1f, 1f);
				itemGO.transform.localPosition = new Vector3(0, 0, 0);

				if (DevUtils.isMobile())
				{
					itemGO.GetComponent<ItemObject>().itemDetail = inventoryContainer.mobileGlobalItemDetail;
				}
			}
			else if (i < itemToSellContainer.transform.childCount)
			{
				// Slots left over after the list runs out are hidden rather than destroyed, so
				// later refreshes can reuse them.
				itemToSellContainer.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		emptyText.SetActive(itemsInShopList.Count == 0);
		itemToSellContainer.gameObject.SetActive(true);
	}

	public void unselectAllItemToBuy()
	{
		for (int i = 0; i < itemsInShop.Count; i++)
		{
			itemsInShop[i].isSelected = false;
		}
	}

	public void buySelectedItem(Item item)
	{
		if (ShopService.canPlayerBuyItem(item))
		{
			SoundHelper.Instance.play("coins");
			ShopService.buyItem(item);
			// Removing the item before the refresh takes it out of the buy slots.
			itemsInShopList.Remove(item);
			refreshItemsToSell();
			inventoryContainer.reload();
			// Random.Range with int bounds excludes the upper bound, so this picks 1 to 6.
			int index = UnityEngine.Random.Range(1,7);
			witchText.key = "SHOP_TEXT_BUY_" + index;
			witchText.reloadText();
		}
		else
		{
			if (DevUtils.hasAGamePad())
			{
				foreach (ItemObject io in itemsInShop)
				{
					io.hide();
				}
			}
			// Shown for 3 seconds; the buy slots and inventory are refreshed afterwards.
			displayInformation(Strings.Get("NOT_ENOUGHT_GOLD"), 3);
			refreshItemsToSell();
			inventoryContainer.reload();
		}
	}

	public void sellSelectedItem(Item item, int numberOfItem = 1)
	{
		Debug.Log("numberOfItem : " + numberOfItem);
		if (ShopService.canPlayerSellItem(item))
		{
			SoundHelper.Instance.play("coins");

			// More than one item goes through sellMultipleItem; otherwise a single item is sold.
			if (numberOfItem > 1)
			{
				ShopService.sellMultipleItem(item, numberOfItem);
			}
			else
			{
				ShopService.sellItem(item);
			}

			inventoryContainer.reload();

			int index = UnityEngine.Random.Range(1, 7);
			witchText.key = "SHOP_TEXT_SELL_" + index;
			witchText.reloadText();
		}
	}

	public void confirmBeforeSellingItem(Item item, int numberOfItem = 1)
	{
		itemSelected = item;

		// Items flagged as not sellable open the confirmation window instead of being sold;
		// itemSelected keeps the item after this call returns.
		if (!item.canSell)
		{
			sellConfirmation.gameObject.SetActive(true);
		}
		else
		{
			if (numberOfItem > 1)
			{
				// The multiple-sale modal is loaded only if it is not already showing, so an open
				// modal keeps its current item.
				if (!sellMultipleItemModal.activeInHierarchy)
				{
					sellMultipleItemModal.GetComponent<SellMultipleItemModal>().LoadModal(item, numberOfItem);
				}
			}
			else
			{
				// A single sellable item is sold at once, with no confirmation.
				sellSelectedItem(item);
			}
		}
	}

	public void changeWitchText(string action)
	{
		switch (action)
		{
		case "BUY":
			break;
		default:
			break;
		}
	}

	public void displayInformation(string information, float delay)
	{
		infoContainer.GetComponent<InfoContainer>().showInfoDuring(information, delay);
	}
}
