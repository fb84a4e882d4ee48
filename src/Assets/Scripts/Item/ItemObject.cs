/*
 * Drives one item icon in inventory, equipment, shop, drop info or potion panels, with its
 * behaviour chosen by itemInSceneType. LateUpdate loads the sprite once through refreshImage,
 * keeps the potion selector in sync, and handles keyboard and gamepad input. Pointer events open
 * and close a tooltip, which showToolTip either places next to the icon or sends to a shared
 * mobile or potion detail panel. Drag handlers move the icon under the Canvas and record it in
 * static EquipmentMain and ShopMain fields. validateAction performs the type's main action on
 * double click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;

public class ItemObject : SelectableObject, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject itemImage;
    public GameObject container;
    public GameObject selector;
    public GameObject enchantedStar;

    public GameObject itemDetailContainer;
    public ItemDetail itemDetail;

    public GameObject numberContainer;
    public Text numberLabel;

    public ItemInventory itemI;
    public ItemInScene itemInSceneType;

    /// <summary>
    /// While false, LateUpdate calls refreshImage, which sets it true, so the sprite loads once
    /// until the flag is cleared again.
    /// </summary>
    public bool refreshed = false;

    public bool isItemInShop = false;

    public bool isDragging = false;

    /// <summary>
    /// World position and parent to return to when a drag ends without a linked list to reload.
    /// </summary>
    public Vector3 initialPosition;
    public Transform initialParent;

    /// <summary>
    /// Target for showLinkedGameObject; only the most recent one set by showGameObjectAfterDelay is
    /// kept.
    /// </summary>
    GameObject linkedGameObject;

    public bool notInOverlay = false;

    /// <summary>
    /// Grid cell of the icon; a value of 6 or more pushes the tooltip left or up, and the default
    /// -1 never triggers those shifts.
    /// </summary>
    public int column = -1;
    public int line = -1;

    /// <summary>
    /// Copies the gamepad X button each frame while the icon is selected; while it is held, hide
    /// returns early so the tooltip stays open.
    /// </summary>
    bool isInfoPressed;

    public ItemListInterface linkedList;

    public Item item { get; set; }

    /// <summary>
    /// Slot to unequip from; if left UNDEFINED it is filled with the item's own place on the first
    /// validateAction.
    /// </summary>
    public Place customPlace = Place.UNDEFINED;

    /// <summary>
    /// True while this icon shows its tooltip as the equipped side of a comparison; while it is
    /// set, hide leaves UNEQUIP tooltips open.
    /// </summary>
    bool displayingTooltipForComparison;

    bool comparisonDisplayed;

    public void Start()
    {
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // Inventory and unequip icons are enlarged, to 1.7 for inventory on mobile and to 1.25
        // otherwise; every other kind stays at 1. The image child is reset to 1 so only the outer
        // scale applies.
        if (this.itemInSceneType == ItemInScene.UNEQUIP || this.itemInSceneType == ItemInScene.INVENTORY)
        {
            if (DevUtils.isMobile() && this.itemInSceneType == ItemInScene.INVENTORY)
            {
                this.gameObject.transform.localScale = new Vector3(1.7f, 1.7f, 1);
            }
            else
            {
                this.gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1);
            }
        }
        this.itemImage.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Update()
    {

    }

    public void LateUpdate()
    {
        base.LateUpdate();

        if (!refreshed)
        {
            refreshImage();
        }

        // A potion icon shows the selector only while it is the panel's potion to use; for POTIONS
        // icons linkedList must be a PotionsPanel, or the cast throws.
        if (itemInSceneType == ItemInScene.POTIONS && item == ((PotionsPanel)linkedList).getPotionToUse())
        {
            selector.SetActive(true);
            elementToDisplayIfSelected1.gameObject.SetActive(false);
        }
        else if (selector != null)
        {
            selector.SetActive(false);
        }

        #region comparison
        if (itemDetailContainer.activeInHierarchy && this.gameObject.activeInHierarchy)
        {
            // Holding either shift key shows the comparison every frame the tooltip is open, and
            // releasing it hides the comparison.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                this.ShowComparison();
            }
            if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
            {
                this.HideComparisonToolTip();
            }
        }
        #endregion

        if (DevUtils.hasAGamePad() && this.gameObject.activeInHierarchy)
        {
            // A focused popup over this icon stops all gamepad handling for the frame, including
            // the gamepad comparison below.
            if (RaycastDetector.isAnyPopupWithFocusOpened(this.gameObject))
            {
                return;
            }
            if (this.isSelected)
            {
                if (!itemDetailContainer.activeInHierarchy)
                {
                    showToolTip();
                }

                // A closes the tooltip, moves the selection one step back on the shop's second
                // grid, and asks that grid to recount its elements after 0.1 seconds.
                if (PlayerBindings.Instance.bindings.A.WasPressed)
                {
                    this.OnPointerExit(null);
                    PlayerModel.Instance.shopMain.selectableGridList[1].selectPrevious(1);
                    PlayerModel.Instance.shopMain.selectableGridList[1].Invoke("reloadNumberOfElements", 0.1f);
                }

                isInfoPressed = PlayerBindings.Instance.bindings.X.IsPressed;
                // Y toggles the tooltip by calling the pointer handlers with null event data.
                if (PlayerBindings.Instance.bindings.Y.WasPressed)
                {
                    if (itemDetailContainer.activeSelf)
                    {
                        Debug.Log("hide");
                        this.OnPointerExit(null);
                    }
                    else
                    {
                        Debug.Log("show");
                        this.OnPointerEnter(null);
                    }
                }
            }
            else
            {
                // While a gamepad is present, an unselected icon hides its tooltip each frame.
                OnPointerExit(null);
            }
        }

        #region comparison gamePad
        if (DevUtils.hasAGamePad() && itemDetailContainer.activeInHierarchy && this.gameObject.activeInHierarchy)
        {
            if (PlayerBindings.Instance.bindings.Y.IsPressed)
            {
                this.ShowComparison();
            }

            if (PlayerBindings.Instance.bindings.Y.WasReleased)
            {
                this.HideComparisonToolTip();
            }
        }
        #endregion
    }

    public void loadItem(Item item)
    {
        this.item = item;
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        // An open tooltip is left in place, so repeated enter events do not move it.
        if (itemDetailContainer.activeSelf)
        {
            return;
        }

        this.showToolTip();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.hide();
    }

    public void showToolTip()
    {
        if (!itemImage.GetComponent<Image>().canvasRenderer)
        {
            Debug.Log("hover but not visible");
        }
        // Tooltips are refused while a help window or info container is open, or while any item is
        // being dragged.
        if (DevUtils.hasAnyHelpModalOpen() || RaycastDetector.hasAnyInfoContainerOpen(null))
        {
            Debug.Log("There is an help window or info container over this object");
            return;
        }
        if (this.isDragging || EquipmentMain.draggedItem != null)
        {
            Debug.Log("is dragging");
            return;
        }
        // Outside the potion panel, an already visible detail means there is nothing to do.
        if (((itemDetailContainer.activeInHierarchy || itemDetail.gameObject.activeInHierarchy) && this.itemInSceneType != ItemInScene.POTIONS))
        {
            return;
        }
        container.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/item_container_hover");

        // Potions use the fight screen's shared potion detail instead of this icon's own
        // container.
        if (this.itemInSceneType == ItemInScene.POTIONS)
        {
            this.itemDetailContainer.SetActive(false);
            FightModel.Instance.fightMain.potionsPanel.itemDetail.loadForItem(this.item, this.itemInSceneType, this);
            FightModel.Instance.fightMain.potionsPanel.itemDetail.gameObject.SetActive(true);
            Debug.Log("potion detail enabled");
            return;
        }

        // On mobile, inventory and shop icons load into one screen-wide detail panel, and the
        // per-icon container stays hidden.
        if (DevUtils.isMobile() && (this.itemInSceneType == ItemInScene.INVENTORY || this.itemInSceneType == ItemInScene.UNEQUIP))
        {
            itemDetailContainer.SetActive(false);
            PlayerModel.Instance.equipmentMain.inventoryContainer.mobileGlobalItemDetail.loadForItem(this.item, this.itemInSceneType, this);
            PlayerModel.Instance.equipmentMain.inventoryContainer.mobileGlobalItemDetail.gameObject.SetActive(true);
            return;
        }

        if (DevUtils.isMobile() && (this.itemInSceneType == ItemInScene.SHOP_BUY || this.itemInSceneType == ItemInScene.SHOP_SELL))
        {
            itemDetailContainer.SetActive(false);
            PlayerModel.Instance.shopMain.inventoryContainer.mobileGlobalItemDetail.loadForItem(this.item, this.itemInSceneType, this);
            PlayerModel.Instance.shopMain.inventoryContainer.mobileGlobalItemDetail.gameObject.SetActive(true);
            return;
        }

        //SetItemDetailsForItem
        itemDetail.loadForItem(item, itemInSceneType, this);

        //ouverture d'un des itemDetail, on ferme les autres
        DevUtils.closeAllTooltips();

        if (this.itemInSceneType == ItemInScene.DROP_INFO)
        {
            // Drop-info tooltips sit at a fixed local offset inside their own parent.
            this.itemDetailContainer.transform.localScale = new Vector3(1, 1, 1);
            this.itemDetailContainer.transform.localPosition = new Vector3(-175f, 190f, 0f);
            itemDetailContainer.SetActive(true);
        }
        else
        {
            this.itemDetailContainer.transform.SetParent(GameObject.Find("Canvas").transform);//to display over eveything
            this.itemDetailContainer.transform.localScale = new Vector3(0.8f, 0.8f, 1);

            //WARNING : this.transform.localPosition returns strange coordonates in this specific case !!!!
            this.itemDetailContainer.transform.position = this.transform.position;

            // x and y are offsets in reference pixels, later scaled by the screen rates. Shop-buy
            // and drop-info tooltips go up-left at (-225, 157); all others go down-right at (-22,
            // -35) unless flipped below.
            float x = 0;
            float y = 0;


            float rateX = ScreenUtil.getScreenRateX();
            float rateY = ScreenUtil.getScreenRateY();


            //Shop buy, derriere holder
            if (itemInSceneType == ItemInScene.SHOP_BUY || itemInSceneType == ItemInScene.DROP_INFO)
            {
                x = -225f;
                y = 157f;
            }
            else
            {
                x = -22f;
                y = -35f;

                // With a mouse, the tooltip flips left when 350 reference pixels past the cursor
                // would pass 1024. For example, at rateX 1 a cursor at x 700 gives 1050 > 1024, so
                // x becomes -230. It flips up when y plus 150 is below 384: y 200 gives 350 < 384,
                // so y becomes 155.
                if (!DevUtils.hasAGamePad())
                {
                    //depassement a droite
                    if (Input.mousePosition.x + 350f * rateX > 1024f * rateX)
                    {
                        x = -230f;
                    }
                    //depassement vers le bas
                    if (Input.mousePosition.y + 150f * rateY < 384f * rateY)
                    {
                        y = 155f;
                    }
                }

                if (this.column >= 6)
                {
                    x = -230f;
                }
                if (this.line >= 6)
                {
                    y = 155f;
                }
            }

            // Off console, the scaled offset is added to the icon's world position; for example,
            // -22 at rateX 1.5 becomes -33.
            if (!DevUtils.isConsole())
            {
                x *= rateX;
                y *= rateY;

                Vector3 posi = new Vector3(this.transform.position.x + x, this.transform.position.y + y, 0);
                this.itemDetailContainer.GetComponent<RectTransform>().position = posi;
            }
            else
            {
                // On console the offsets are first scaled by orthographicSize / 245, so a size of
                // 490 doubles them. Setting localPosition again with z at 0 flattens the tooltip
                // onto the Canvas plane.
                x *= Camera.main.orthographicSize / 245;
                y *= Camera.main.orthographicSize / 245;

                x *= rateX;
                y *= rateY;

                var recttransform3 = this.itemDetailContainer.GetComponent<RectTransform>();
                Vector3 posi = new Vector3(this.transform.position.x + x, this.transform.position.y + y, 0);
                recttransform3.position = posi;
                Vector3 posi2 = new Vector3(recttransform3.localPosition.x, recttransform3.localPosition.y, 0);
                recttransform3.localPosition = posi2;
            }
        }

        //Correction temporaire des positions

        if (notInOverlay)
        {
            // notInOverlay replaces all of the placement above with a fixed 30-unit world offset
            // up and to the right.
            this.itemDetailContainer.transform.position = new Vector2(this.transform.position.x + 30f, this.transform.position.y + 30f);
        }
        itemDetailContainer.SetActive(true);
    }

    public void hide()
    {
        // hide keeps the tooltip open while gamepad X is held, while an UNEQUIP icon shows a
        // comparison, and on mobile during a drag.
        if (isInfoPressed)
        {
            return;
        }
        if (this.itemInSceneType == ItemInScene.UNEQUIP && this.displayingTooltipForComparison)
        {
            return;
        }
        if (DevUtils.isMobile() && isDragging)
        {
            return;
        }
        // In all other cases the normal container sprite is restored, and every detail panel this
        // icon could have opened is closed.
        container.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/item_container");


        if (itemDetailContainer != null)
        {
            itemDetailContainer.SetActive(false);
        }

        if (DevUtils.isMobile() && (this.itemInSceneType == ItemInScene.INVENTORY || this.itemInSceneType == ItemInScene.UNEQUIP))
        {
            PlayerModel.Instance.equipmentMain.inventoryContainer.mobileGlobalItemDetail.gameObject.SetActive(false);
        }

        if (DevUtils.isMobile() && (this.itemInSceneType == ItemInScene.SHOP_BUY || this.itemInSceneType == ItemInScene.SHOP_SELL))
        {
            PlayerModel.Instance.shopMain.inventoryContainer.mobileGlobalItemDetail.gameObject.SetActive(false);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (this.itemInSceneType == ItemInScene.DROP_INFO)
        {
            return;
        }

        // Clicking the potion already in use clears the panel's selection; clicking another potion
        // clears all and selects that one.
        if (this.itemInSceneType == ItemInScene.POTIONS)
        {
            Debug.Log("select potion");
            PotionsPanel potionPanel = (PotionsPanel)this.linkedList;
            if (potionPanel.isThePotionUsed(this.item))
            {
                this.isSelected = false;
                potionPanel.unselectAll();
            }
            else
            {
                potionPanel.unselectAll();
                this.isSelected = true;
                potionPanel.selectPotion(item);
            }
        }

        // The bool overload of OnMouseUp comes from the base class, not from the empty
        // parameterless one here. Afterwards a potion icon is marked selected again whichever
        // branch ran above.
        OnMouseUp(true);

        if (this.itemInSceneType == ItemInScene.POTIONS)
        {
            this.isSelected = true;
        }
    }


    public void OnMouseUp()
    {

    }

    public override void OnDoubleClick()
    {
        if (this.itemInSceneType == ItemInScene.DROP_INFO)
        {
            return;
        }
        // The tooltip is closed first, then the type's action from validateAction runs; drop-info
        // icons do nothing.
        this.OnPointerExit(null);
        this.validateAction();
    }

    #region Drag and drop
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A leftover dragged object from an earlier drag is hidden and destroyed before this drag
        // starts.
        if (EquipmentMain.draggedItem != null)
        {
            EquipmentMain.draggedItem.SetActive(false);
            Destroy(EquipmentMain.draggedItem);
            EquipmentMain.draggedItem = null;
        }

        Debug.Log("itemInSceneType : " + itemInSceneType );

        // Drop-info and potion icons return here, so they never start dragging; inventory drags
        // also record the item as EquipmentMain.selectedItem.
        switch(itemInSceneType)
        {
            case ItemInScene.INVENTORY:
                EquipmentMain.selectedItem = item;
                EquipmentMain.draggedItem = gameObject;
                break;
            case ItemInScene.UNEQUIP:
                EquipmentMain.draggedItem = gameObject;
                break;
            case ItemInScene.SHOP_BUY:
                ShopMain.draggedItem = gameObject;
                break;
            case ItemInScene.SHOP_SELL:
                ShopMain.draggedItem = gameObject;
                break;
            case ItemInScene.DROP_INFO:
                return;
            case ItemInScene.POTIONS:
                return;
        }

        gameObject.tag = "DraggedItem";

        Debug.Log("begin drag item scene : " + this.itemInSceneType);

        this.isDragging = true;
        this.itemDetailContainer.SetActive(false);
        this.initialPosition = this.transform.position;
        // Turning off raycast blocking lets drop targets under the pointer receive events while
        // the icon follows the mouse. Moving the icon to the Canvas root makes it the last child,
        // so it draws above other panels. EquipmentMain.draggedItem is set for shop drags as well.
        this.GetComponent<CanvasGroup>().blocksRaycasts = false;
        Debug.Log("change parent to canvas");
        this.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
        EquipmentMain.draggedItem = this.gameObject;
        this.transform.position = Input.mousePosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (this.itemInSceneType == ItemInScene.DROP_INFO || this.itemInSceneType == ItemInScene.POTIONS)
        {
            return;
        }

        this.transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("end drag");
        // Nothing is done when both static dragged references are null, for example for drop-info
        // and potion icons, which never set them.
        if(EquipmentMain.draggedItem == null && ShopMain.draggedItem == null)
        {
            return;
        }

        this.gameObject.SetActive(false);

        this.isDragging = false;
        this.GetComponent<CanvasGroup>().blocksRaycasts = true;

        EquipmentMain.draggedItem = null;
        ShopMain.draggedItem = null;


        // With a linked list, the list reloads and this icon is destroyed. Without one, the icon
        // returns to its saved parent and position and is shown again.
        if (this.linkedList != null)
        {
            Debug.Log("refresh inventory");
            this.linkedList.reload();

            GameObject.Destroy(this.gameObject);
        }
        else
        {
            Debug.Log("linked list not defined");
            if (initialParent != null)
                this.transform.SetParent(initialParent);
            else
                Debug.LogError("initial parent not defined ! ");
            this.transform.position = this.initialPosition;
            this.gameObject.SetActive(true);
        }

        // Shop-buy icons are shown again, and both shop panels are refreshed after the drop.
        if (this.itemInSceneType == ItemInScene.SHOP_BUY)
        {
            Debug.Log("refresh item to sell");
            this.gameObject.SetActive(true);
            PlayerModel.Instance.shopMain.refreshItemsToSell();
            PlayerModel.Instance.shopMain.refreshInventory();
        }

    }
    #endregion

    public void refreshImage()
    {
        refreshed = true;

        // The id comes from itemI first, then from item. An id of 0 means nothing to show, and the
        // image is left as it is; otherwise item is replaced with the Item that GameModel returns
        // for that id.
        int realItemId = 0;
        if (itemI != null)
            realItemId = itemI.itemId;
        else if (item != null)
            realItemId = item.item_id;

        if (realItemId != 0 && this.itemImage != null)
        {

            item = GameModel.Instance.getItem(realItemId);

            Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(item.getSpriteName());

            if (this.itemImage.GetComponent<Image>() != null)
            {
                if (sprite != null)
                {
                    this.itemImage.GetComponent<Image>().sprite = sprite;
                }
                else
                {
                    this.itemImage.GetComponent<Image>().sprite = null;
                    Debug.Log("Error : image not found : '" + item.getSpriteName() + "'");
                }
            }
            else
            {
                Debug.LogError("component image not found on ItemObject !!! GO FIX IT");
            }

            if (this.numberContainer != null)
            {
                // The count badge appears only for stacks above 1; for example, 3 potions show "3"
                // and a single item shows no badge.
                if (this.itemI != null && this.itemI.number > 1)
                {
                    this.numberContainer.SetActive(true);
                    this.numberLabel.text = this.itemI.number.ToString();
                }
                else
                {
                    this.numberContainer.SetActive(false);
                }
            }

            if (this.enchantedStar != null)
            {
                this.enchantedStar.SetActive(this.item.isEnchanted);
            }

        }

        // Without a gamepad, the selection flag is cleared on every refresh.
        if (!DevUtils.hasAGamePad())
        {
            isSelected = false;
        }
    }

    public void showGameObjectAfterDelay(GameObject go, float delay)
    {
        linkedGameObject = go;
        // Invoke calls the method by name after the delay. A second call before it fires replaces
        // the target, so both invocations show the newer object.
        this.Invoke("showLinkedGameObject", delay);
    }

    public void showLinkedGameObject()
    {
        linkedGameObject.SetActive(true);
    }

    public override void validateAction()
    {
        Debug.Log("validateAction with itemInSceneType : " + this.itemInSceneType);

        switch (this.itemInSceneType)
        {
            case ItemInScene.INVENTORY:
                // In the inventory, INTERACTABLE items go to usePotion; any other item is selected
                // and equipped to its own place.
                if (this.item.type == ItemType.INTERACTABLE)
                {
                    PlayerModel.Instance.equipmentMain.usePotion(this.item);
                }
                else
                {
                    EquipmentMain.selectedItem = this.item;
                    PlayerModel.Instance.equipmentMain.equip(this.item.place);
                }
                break;
            case ItemInScene.UNEQUIP:
                EquipmentMain.selectedItem = this.item;
                // The place is taken from the item only once; a customPlace that was set before
                // keeps its value.
                if (this.customPlace == Place.UNDEFINED)
                {
                    this.customPlace = this.item.place;
                }
                PlayerModel.Instance.equipmentMain.unequip(this.customPlace);
                break;
            case ItemInScene.SHOP_BUY:
                PlayerModel.Instance.shopMain.buySelectedItem(this.item);
                break;
            case ItemInScene.SHOP_SELL:
                // Selling passes the whole stack count from itemI, so itemI must be set for
                // SHOP_SELL icons.
                PlayerModel.Instance.shopMain.confirmBeforeSellingItem(this.item, this.itemI.number);
                break;
            case ItemInScene.POTIONS:
                PotionsPanel potionPanel = (PotionsPanel)this.linkedList;
                potionPanel.usePotion(this.item);
                break;
            default:
                Debug.Log("not managed");
                break;
        }
    }//validateAction

    #region comparison
    public void ShowComparison()
    {
        // A comparison needs an open tooltip on an equipment item in the inventory.
        if (!this.itemDetailContainer.activeInHierarchy)
        {
            Debug.Log("Can't compare an item if the tooltip is not active");
            return;
        }
        if (this.item.type != ItemType.EQUIPMENT)
        {
            Debug.Log("Can't compare a non equipement item");
            return;
        }

        if (this.itemInSceneType != ItemInScene.INVENTORY)
        {
            Debug.Log("Can't compare an item if he's not in the inventory");
            return;
        }

        ItemObject itemObject = null;
        ItemOnChar itemOnChar = null;
        // Looks up the selected warrior's item in the same place; an itemId of 0 means the slot is
        // empty. Every on-character icon at that place then shows its own tooltip beside itself.
        itemOnChar = EquipmentMain.selectedWarrior.GetItemAtPlace(this.item.place);
        if (itemOnChar.itemId != 0)
        {
            foreach (ItemObjectOnChar obj in EquipmentMain.itemObjectOnCharList)
            {
                if (obj.place == this.item.place)
                {
                    itemObject = obj.itemObject.GetComponent<ItemObject>();
                    if (itemObject != null)
                    {
                        itemObject.DisplayComparisonToolTip(this.itemDetailContainer.transform.position);
                    }
                }
            }
        }
        else
        {
            Debug.Log("There is no similar item equipped");
            return;
        }
    }//ShowComparison
    
    public void DisplayComparisonToolTip(Vector2 positionTT)
    {
        // This flag keeps hide from closing the tooltip of an UNEQUIP icon until
        // HideComparisonToolTip clears it.
        displayingTooltipForComparison = true;
        
        container.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/item_container_hover");
        
        itemDetailContainer.SetActive(true);

        //SetItemDetailsForItem
        itemDetail.loadForItem(item, itemInSceneType, this);

        this.itemDetailContainer.transform.SetParent(GameObject.Find("Canvas").transform);//to display over eveything
        this.itemDetailContainer.transform.localScale = new Vector3(0.8f, 0.8f, 1);

        //WARNING : this.transform.localPosition returns strange coordonates in this specific case !!!!
        this.itemDetailContainer.transform.position = this.transform.position;

        // Uses the same down-right offset and the same screen and console scaling as showToolTip,
        // without the edge or grid flips.
        float x = -22f;
        float y = -35f;

        float rateX = ScreenUtil.getScreenRateX();
        float rateY = ScreenUtil.getScreenRateY();

        if (!DevUtils.isConsole())
        {
            x *= rateX;
            y *= rateY;

            Vector3 posi = new Vector3(this.transform.position.x + x, this.transform.position.y + y, 0);
            this.itemDetailContainer.GetComponent<RectTransform>().position = posi;
        }
        else
        {
            x *= Camera.main.orthographicSize / 245;
            y *= Camera.main.orthographicSize / 245;

            x *= rateX;
            y *= rateY;

            var recttransform3 = this.itemDetailContainer.GetComponent<RectTransform>();
            Vector3 posi = new Vector3(this.transform.position.x + x, this.transform.position.y + y, 0);
            recttransform3.position = posi;
            Vector3 posi2 = new Vector3(recttransform3.localPosition.x, recttransform3.localPosition.y, 0);
            recttransform3.localPosition = posi2;
        }

        itemDetailContainer.SetActive(true);
    }//DisplayComparisonToolTip

    public void HideComparisonToolTip()
    {
        // Only an UNEQUIP icon that is showing a comparison closes here; on any other icon the
        // call does nothing.
        if (this.itemInSceneType == ItemInScene.UNEQUIP && displayingTooltipForComparison && this.itemDetailContainer != null)
        {
            itemDetailContainer.SetActive(false);
            displayingTooltipForComparison = false;
        }
    }//HideComparisonToolTip
    #endregion //comparison
}//class ItemObject
