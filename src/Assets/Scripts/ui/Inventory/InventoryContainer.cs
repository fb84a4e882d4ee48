/*
 * Shows the player's inventory as a paged grid of pooled item objects filtered by category, and
 * accepts drops coming from equipment, shop and potion screens. Start picks the grid size for
 * mobile or desktop, fills the filter dropdown and reloads. reload recomputes the page count from
 * NB_COL * NB_ROW and loads the current page. It reuses existing children, creates missing ones
 * and deactivates extras. With a gamepad, LateUpdate maps the right stick's up and down to filter
 * cycling and its left and right to paging. Filter changes go through the dropdown value, whose
 * listener resets to the first page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventoryContainer : ItemListInterface, IDropHandler
{
    public GameObject filterContainer;
    public Dropdown filterDropdown;

    public GameObject itemsContainer;
    public GameObject previousPage;
    public GameObject nextPage;
    public Text paginator;
    public I18NText emptyInventoryText;
    public ItemDetail mobileGlobalItemDetail;
    public ItemFilter itemFilter = ItemFilter.ALL;
    public bool displayFilters = false;

    public int filter = 0;

    /// <summary>
    /// NB_COL and NB_ROW drive the layout. NUMBER_PER_PAGE is overwritten with their product on
    /// every page-count refresh, so the value set here is not kept.
    /// </summary>
    public int NB_COL = 7;
    public int NB_ROW = 4;
    public int NUMBER_PER_PAGE = 28;
    public int nbPages = 0;

    /// <summary>
    /// Zero-based page index; the paginator shows it plus one.
    /// </summary>
    private int currentPage = 0;

    // GAMEPAD: GAMEPAD / GRID STUFF
    public GridWithSelectableElements gridWithSelectableElements;

    /// <summary>
    /// Set by initialized, copied onto each item object, and used by OnDrop when nothing is being
    /// dragged.
    /// </summary>
    private ItemInScene itemInSceneType;

    public List<GameObject> storedGameObjectList;

    public Scrollbar scrollbar;

    // Use this for initialization
    void Start()
    {
        this.currentPage = 0;

        // The grid size must be chosen before reload, because page size and column wrapping are
        // derived from NB_COL and NB_ROW.
        if (DevUtils.isMobile())
        {
            adaptInventoryForMobile();
        }
        else
        {
            setInventoryDefaultPosition();
        }

        storedGameObjectList = new List<GameObject>();
        // loadFilterList ends by changing the dropdown value, which fires OnFilterChanged and
        // reloads once before the reload below.
        loadFilterList();
        reload();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // Gamepad shortcuts apply only while the grid owns gamepad selection.
        if (!gridWithSelectableElements.isActive)
        {
            return;
        }

        if (PlayerBindings.Instance.bindings.rightMove.Up.WasPressed)
        {
            previousFilter();
        }
        if (PlayerBindings.Instance.bindings.rightMove.Down.WasPressed)
        {
            nextFilter();
        }
        if (PlayerBindings.Instance.bindings.rightMove.Left.WasPressed)
        {
            loadPreviousPage();
        }
        if (PlayerBindings.Instance.bindings.rightMove.Right.WasPressed)
        {
            loadNextPage();
        }
    }

    /// <summary>
    /// On mobile outside the shop scene the grid becomes 6 x 5 (30 cells) of 60-unit cells with
    /// 60-unit spacing. The shop scene keeps the layout set in the scene.
    /// </summary>
    public void adaptInventoryForMobile()
    {
        // Make inventory smaller to adapt display
        if (PlayerModel.Instance.currentScene != "ShopScene")
        {
            this.NB_COL = 6;
            this.NB_ROW = 5;
            this.NUMBER_PER_PAGE = 30;
            itemsContainer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(60, 60);
            itemsContainer.GetComponent<GridLayoutGroup>().spacing = new Vector2(60, 60);
            itemsContainer.GetComponent<GridLayoutGroup>().padding.left = 30;
            itemsContainer.GetComponent<GridLayoutGroup>().padding.top = 30;
        }
    }

    /// <summary>
    /// On desktop outside the shop scene the grid becomes 8 x 7 (56 cells) of 70-unit cells with
    /// 20.5-unit spacing.
    /// </summary>
    public void setInventoryDefaultPosition()
    {
        if (PlayerModel.Instance.currentScene != "ShopScene")
        {
            this.NB_COL = 8;
            this.NB_ROW = 7;
            this.NUMBER_PER_PAGE = 56;
            itemsContainer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(70, 70);
            itemsContainer.GetComponent<GridLayoutGroup>().spacing = new Vector2(20.5f, 20.5f);
            itemsContainer.GetComponent<GridLayoutGroup>().padding.left = 10;
            itemsContainer.GetComponent<GridLayoutGroup>().padding.top = 10;
        }
    }

    /// <summary>
    /// Initializes the inventory.
    /// </summary>
    public void initialized(GameObject panel, bool displayFilter, bool paginator, ItemInScene itemInSceneType)
    {
        this.itemInSceneType = itemInSceneType;
        // Resets the anchored position to the parent's origin before reloading with the new scene
        // type.
        GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        reload();
    }

    public void refreshNumberOfPages()
    {
        List<ItemInventory> itemList = InventoryService.GetItemsInInventory(itemFilter);
        // Removal here applies under every filter. If the looked-up entry is not in the list,
        // List.Remove leaves it unchanged.
        itemList.Remove(InventoryService.getItemInInventoryForItemId(1058)); // do not display pet black gemstone

        this.NUMBER_PER_PAGE = NB_COL * NB_ROW;
        // Ceiling division: 30 items at 28 per page gives (30 + 27) / 28 = 2 pages. No items gives
        // 0 pages.
        nbPages = (itemList.Count + NUMBER_PER_PAGE - 1) / NUMBER_PER_PAGE;
        // Clamps a page left out of range after items or the filter changed; with 0 pages, Max(-1,
        // 0) keeps page 0.
        if (currentPage > nbPages - 1)
        {
            currentPage = Mathf.Max(nbPages - 1, 0);
        }

        previousPage.GetComponent<Button>().interactable = (nbPages > 1);
        nextPage.GetComponent<Button>().interactable = (nbPages > 1);
    }

    /// <summary>
    /// Dropdown indices 0 to 3 map to the four filters. An unknown index keeps the current filter
    /// but still resets to page 0 and reloads.
    /// </summary>
    public void OnFilterChanged(int index)
    {
        currentPage = 0;
        switch (index)
        {
            case 0:
                itemFilter = ItemFilter.ALL;
                break;
            case 1:
                itemFilter = ItemFilter.EQUIPEMENT;
                break;
            case 2:
                itemFilter = ItemFilter.POTION;
                break;
            case 3:
                itemFilter = ItemFilter.RESOURCES;
                break;
            default:
                break;
        }

        reload();
    }


    /// <summary>
    /// Load the inventory with the current page.
    /// </summary>
    private void load(int page)
    {

        this.refreshNumberOfPages();

        paginator.text = (currentPage + 1) + " / " + nbPages;

        List<ItemInventory> itemList = InventoryService.GetItemsInInventory(itemFilter);
        // Unlike the page count above, the gemstone is removed here only for the ALL and RESOURCES
        // lists.
        if (itemFilter == ItemFilter.ALL || itemFilter == ItemFilter.RESOURCES)
        {
            itemList.Remove(InventoryService.getItemInInventoryForItemId(1058)); // do not display pet black gemstone
        }
        int numberOfObjects = itemList.Count;

        // A full page is loaded except on the last page. For example, 30 items at 28 per page on
        // page 1 give 30 - 28 = 2 items taken from index 28.
        int iterations = NUMBER_PER_PAGE;
        if (page == nbPages - 1)
        {
            iterations = numberOfObjects - (page * NUMBER_PER_PAGE);
        }
        // Caps the count for a list shorter than one page. With 0 items and 0 pages, page 0 is not
        // the last page, so 28 is capped to 0 and GetRange returns an empty range.
        if (iterations > itemList.Count)
        {
            iterations = itemList.Count;
        }
        // GetRange throws if the range passes the list end; reload catches that and logs the stack
        // trace.
        ItemInventory[] itemIventoryList = itemList.GetRange(page * NUMBER_PER_PAGE, iterations).ToArray();

        int col = 0;
        int line = 0;
        // Display items
        int i = 0;
        foreach (ItemInventory itemI in itemIventoryList)
        {
            GameObject itemGameObject = null;

            // reuse pool prefab if exist
            if (i < itemsContainer.transform.childCount)
            {
                Debug.Log("reuse prefab");
                itemGameObject = itemsContainer.transform.GetChild(i).gameObject;
                if (!itemGameObject.activeSelf)
                {
                    itemGameObject.SetActive(true);
                }
            }
            // or create 
            else
            {
                Debug.Log("create prefab");
                itemGameObject = (GameObject)Instantiate(Resources.Load("prefabs/ItemObject"));
                itemGameObject.transform.SetParent(itemsContainer.transform);
                // SetParent keeps world position by default, so scale and local position are reset
                // after parenting.
                itemGameObject.transform.localScale = new Vector3(1, 1, 1);
                itemGameObject.transform.localPosition = new Vector3(0, 0, 0);
            }

            ItemObject objectItemDetail = itemGameObject.GetComponent<ItemObject>();
            objectItemDetail.itemI = itemI;
            objectItemDetail.refreshImage();

            if (DevUtils.isMobile())
            {
                // On mobile every item shares one detail panel.
                objectItemDetail.GetComponent<ItemObject>().itemDetail = this.mobileGlobalItemDetail;
            }

            objectItemDetail.itemInSceneType = itemInSceneType;
            objectItemDetail.linkedList = this;

            objectItemDetail.column = col;
            objectItemDetail.line = line;

            i++;

            col++;
            if (col == NB_COL)
            {
                col = 0;
                line++;
            }
        }
        // Desactivate remaining items
        for (; i < itemsContainer.transform.childCount; i++)
        {
            itemsContainer.transform.GetChild(i).gameObject.SetActive(false);
        }

        if (DevUtils.hasAGamePad())
        {
            // Invoke finds the method by name, so renaming refreshSelectableElements breaks this
            // delayed refresh.
            Invoke("refreshSelectableElements", 0.2f);
        }
    }

    void refreshSelectableElements()
    {
        gridWithSelectableElements.reloadNumberOfElements();
        // The row width must match NB_COL for up and down moves to land on the cell below.
        gridWithSelectableElements.numberInARow = this.NB_COL;
        gridWithSelectableElements.refreshSelectedElement();
    }

    public override void reload()
    {
        this.refreshNumberOfPages();
        // A failure while loading is logged instead of stopping the caller; the gamepad refresh
        // below still runs.
        try
        {
            load(currentPage);
        }
        catch (Exception e)
        {
            Debug.LogError("Exception : " + e.StackTrace);
        }
        if (DevUtils.hasAGamePad())
        {
            refreshSelectableElements();
        }
    }

    public void loadPreviousPage()
    {
        Debug.Log("previous page");
        // Paging stops at the first and last page; it does not wrap around.
        if (currentPage > 0)
        {
            currentPage -= 1;
            reload();
        }
    }

    public void loadNextPage()
    {
        Debug.Log("next");
        if (currentPage < nbPages - 1)
        {
            currentPage += 1;
            reload();
        }
    }

    public void loadFilterList()
    {
        List<string> categories = new List<string>();
        List<Sprite> categoriesIcon = new List<Sprite>();
        List<Dropdown.OptionData> listOfOptionData = new List<Dropdown.OptionData>();

        // Four options, indices 0 to 3, in the same order as getItemFilterForCode and
        // OnFilterChanged.
        for (int i = 0; i <= 3; i++)
        {
            string label = getItemFilterName(i);
            Sprite itemImage = Resources.Load<Sprite>("sprites/items/filter/" + GetItemFilterKey(i));

            if (itemImage == null)
            {
                Debug.LogError("sprite not found : " + "sprites/items/filter/" + GetItemFilterKey(i));
            }

            categories.Add(Strings.Get(label));
            categoriesIcon.Add(itemImage);
            listOfOptionData.Add(new Dropdown.OptionData(label, itemImage));
        }

        // Reloading Dropdown
        filterDropdown.options.Clear();
        foreach (Dropdown.OptionData tempOptionData in listOfOptionData)
        {
            filterDropdown.options.Add(tempOptionData);
        }
        // In all case, non gamepad or gamepad, reset filter and trigger event method for dropdown
        filterDropdown.value = 1;
        // The listener reads filterDropdown.value rather than its argument; both hold the new
        // index.
        filterDropdown.onValueChanged.AddListener((int value) => { OnFilterChanged(filterDropdown.value); });
        filterDropdown.value = 0;
    }

    public void itemFilterChanged(ListBox aListBox)
    {
        changeFilter(aListBox.valueInt);
    }

    /// <summary>
    /// The page is not reset here; refreshNumberOfPages clamps it if the new filter has fewer
    /// pages.
    /// </summary>
    public void changeFilter(int mode)
    {
        Debug.Log("new filter = " + mode);
        itemFilter = getItemFilterForCode(mode);
        reload();
    }

    /// <summary>
    /// The enum's numeric value is used as the dropdown index. previousFilter and nextFilter rely
    /// on it matching codes 0 to 3.
    /// </summary>
    public int getItemFilterCode(ItemFilter itemFilter)
    {
        return (int)itemFilter;
    }

    public ItemFilter getItemFilterForCode(int code)
    {
        switch (code)
        {
            case 0:
                return ItemFilter.ALL;
            case 1:
                return ItemFilter.EQUIPEMENT;
            case 2:
                return ItemFilter.POTION;
            case 3:
                return ItemFilter.RESOURCES;
            default:
                Debug.Log("code not found : " + code);
                return ItemFilter.ALL;
        }
    }

    /// <summary>
    /// The keys serve both as localisation keys and as sprite names under sprites/items/filter/.
    /// </summary>
    public string GetItemFilterKey(int code)
    {
        switch (code)
        {
            case 0:
                return "ALL";
            case 1:
                return "EQUIPEMENT";
            case 2:
                return "POTIONS";
            case 3:
                return "RESOURCES";
            default:
                Debug.Log("code not found : " + code);
                return "ALL";
        }
    }

    public string getItemFilterName(int code)
    {
        return Strings.Get(GetItemFilterKey(code));
    }


    public void previousFilter()
    {
        int modeId = getItemFilterCode(itemFilter);
        modeId--;
        // Wraps from the first filter to the last: 0 becomes 3. Setting the dropdown value
        // triggers the listener that applies the filter.
        if (modeId < 0)
        {
            modeId = 3;
        }
        filterDropdown.value = modeId;
    }

    public void nextFilter()
    {
        int modeId = getItemFilterCode(itemFilter);
        modeId++;
        // Wraps from the last filter to the first: 3 becomes 0.
        if (modeId > 3)
        {
            modeId = 0;
        }
        filterDropdown.value = modeId;
    }

    // GAMEPAD: DROP EVENT MANAGER
    public void OnDrop(PointerEventData eventData)
    {
        // The source type comes from the dragged item when there is one, otherwise from this
        // container's own type.
        ItemInScene typeToModify = itemInSceneType;
        if (EquipmentMain.draggedItem != null)
        {
            typeToModify = EquipmentMain.draggedItem.GetComponent<ItemObject>().itemInSceneType;
            // Unity's Destroy takes effect at the end of the frame, so the UNEQUIP case below can
            // still read the dragged object's component.
            Destroy(EquipmentMain.draggedItem);
        }
        EquipmentMain.selectedItem = null;
        Debug.Log("drop in inventaire");
        switch (typeToModify)
        {
            case ItemInScene.EQUIP:
                reload();
                return;
            case ItemInScene.UNEQUIP:
                Debug.Log("unequip");
                Place place = EquipmentMain.draggedItem.GetComponent<ItemObject>().customPlace;
                // A custom place set on the dragged object takes priority over the item's own
                // place.
                if (place == Place.UNDEFINED)
                {
                    place = EquipmentMain.draggedItem.GetComponent<ItemObject>().item.place;
                }
                PlayerModel.Instance.equipmentMain.unequip(place);
                break;
            case ItemInScene.SHOP_BUY:
                Debug.Log("buy");
                Item itemToBuy = ShopMain.draggedItem.GetComponent<ItemObject>().item;
                PlayerModel.Instance.shopMain.buySelectedItem(itemToBuy);
                // A bought item's dragged copy is hidden, not destroyed.
                ShopMain.draggedItem.SetActive(false);
                break;
            case ItemInScene.SHOP_SELL:
                Debug.Log("SHOP_SELL");
                PlayerModel.Instance.shopMain.refreshInventory();
                return;
            case ItemInScene.POTIONS:
                Debug.Log("drop in potions scene, juste reload");
                reload();
                return;
        }
        // Reached only by the UNEQUIP and SHOP_BUY cases and by unmatched types; the other cases
        // return early.
        Debug.Log("drop on item");
    }
    // END DROP AND DRAG
}
