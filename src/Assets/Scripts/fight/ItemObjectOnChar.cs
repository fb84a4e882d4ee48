/*
 * Acts as one equipment slot of the selected warrior, tied to a single Place, showing the equipped
 * item through a child view built from the itemObject prefab and accepting dragged items. Every
 * frame LateUpdate shows the placement hint when the dragged item fits this slot, shows the lock
 * icon when the left hand is blocked, and calls refresh to rebuild the view when an item is set
 * but the view is gone. A drop goes through PlayerModel.Instance.equipmentMain, which unequips,
 * equips and reloads, and then this slot refreshes. A double-click unequips through
 * validateAction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemObjectOnChar : SelectableObject, IDropHandler {
    public GameObject possiblePlaceSprite;
    public GameObject itemObject;
    private GameObject oldItemObject;
    public GameObject itemImage;
    public Image containerImage;
    public Image lockImage;

    public Place place;

    public ItemObjectOnChar() { }

    public ItemOnChar itemOc { get; set; }
    public Item item { get; set; }

    public void Start() {
        // Start destroys the view assigned in the editor so that refresh later builds a new one
        // from the prefab. The container icon name is "Stuff-" followed by the Place value's name.
        Destroy(itemObject);
        containerImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/char_equipement_icons/Stuff-" + place);
    }

    public void Update() {
    }

    public void LateUpdate() {
        base.LateUpdate();
        if (EquipmentMain.draggedItem != null) {
            Item draggedItem = EquipmentMain.draggedItem.GetComponent<ItemObject>().item;
            bool canBeEquiped = EquipmentMain.selectedWarrior.canEquipItemAtPlace(draggedItem, place);
            possiblePlaceSprite.SetActive(canBeEquiped);
        }
        else {
            possiblePlaceSprite.SetActive(false);
        }

        // isLeftHandBlocked returns false for every place except LEFT_HAND, so only the left-hand
        // slot can show the lock.
        if (isLeftHandBlocked()) {
            lockImage.gameObject.SetActive(true);
        }
        else if (lockImage != null) {
            lockImage.gameObject.SetActive(false);
        }

        if (item != null) {
            // If an item is set but its view was destroyed, refresh builds a new view; otherwise a
            // view that was only hidden is shown again.
            if (itemObject == null || itemObject.gameObject == null) {
                this.refresh();
            }
            else if (!itemObject.gameObject.activeSelf) {
                itemObject.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Creates the view on first use, then fills it with the item. It marks the view UNEQUIP and
    /// sets its customPlace to this place, which is how OnDrop later knows which slot a dragged
    /// item left. Hover info on the container is enabled only while no item is shown.
    /// </summary>
    public void refresh() {
        bool isAvalaibleForInfo = true;
        if (itemObject == null) {
            itemObject = (GameObject)Instantiate(Resources.Load("prefabs/itemObject"));
            itemObject.transform.SetParent(transform);
            itemObject.transform.localScale = new Vector3(1.25f, 1.25f, 1);
            itemObject.transform.localPosition = new Vector3(0, 0, 0);
        }

        // A view whose x scale is 1 is set back to the 1.25 scale used when it is created here.
        if (itemObject.transform.localScale.x == 1) {
            itemObject.transform.localScale = new Vector3(1.25f, 1.25f, 1);
        }

        // An item_id of 0 or below counts as an empty slot: the view is hidden and hover info is
        // enabled.
        if (item != null && item.item_id > 0) {
            itemObject.GetComponent<ItemObject>().item = item;
            itemObject.GetComponent<ItemObject>().itemInSceneType = ItemInScene.UNEQUIP;
            itemObject.GetComponent<ItemObject>().customPlace = place;
            itemObject.GetComponent<ItemObject>().initialParent = transform;
            itemObject.GetComponent<ItemObject>().refreshImage();
            isAvalaibleForInfo = false;
            itemObject.SetActive(true);
        }
        else {
            itemObject.SetActive(false);
            isAvalaibleForInfo = true;
        }

        var hover = containerImage.gameObject.GetComponent<Hover>();
        if (hover != null) {
            hover.hoverEnabled = isAvalaibleForInfo;
        }
    }

    public bool isLeftHandBlocked() {
        if (place != Place.LEFT_HAND) {
            return false;
        }
        return EquipmentMain.selectedWarrior.isLeftHandBlocked();
    }

    public void OnMouseEnter() {
        if (itemOc != null)
            containerImage.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/item_container_hover");
    }

    public void OnMouseExit() {
        if (itemOc != null)
            containerImage.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/item_container");
    }

    public void OnMouseUp() {
        this.OnMouseUp(true);
    }

    /// <summary>
    /// The view's pointer-exit handler is called with null first, which clears its hover state
    /// before the item is unequipped.
    /// </summary>
    public override void OnDoubleClick() {
        itemObject.GetComponent<ItemObject>().OnPointerExit(null);
        validateAction();
    }

    /// <summary>
    /// Does nothing on an empty slot. selectedItem is set before unequip(place) is called.
    /// </summary>
    public override void validateAction() {
        if (item == null) {
            return;
        }
        EquipmentMain.selectedItem = item;
        PlayerModel.Instance.equipmentMain.unequip(place);
    }

    /// <summary>
    /// When the warrior can equip the dragged item here, an item dragged out of another slot
    /// (customPlace not UNDEFINED) is unequipped from that slot before equip(place). In both cases
    /// the dragged copy is hidden, destroyed and cleared, and equipment and items are reloaded
    /// before this slot refreshes.
    /// </summary>
    public void OnDrop(PointerEventData eventData) {
        Debug.Log("on drop");
        if (EquipmentMain.selectedWarrior.canEquipItemAtPlace(EquipmentMain.draggedItem.GetComponent<ItemObject>().item, place)) {
            Debug.Log("equip at place : " + place);
            if (EquipmentMain.draggedItem.GetComponent<ItemObject>().customPlace != Place.UNDEFINED) {
                Debug.Log("was at a custom place : " + EquipmentMain.draggedItem.GetComponent<ItemObject>().customPlace);

                PlayerModel.Instance.equipmentMain.unequip(EquipmentMain.draggedItem.GetComponent<ItemObject>().customPlace);
            }

            PlayerModel.Instance.equipmentMain.equip(place);
        }

        if (EquipmentMain.draggedItem != null) {
            EquipmentMain.draggedItem.SetActive(false);
            Destroy(EquipmentMain.draggedItem);
            EquipmentMain.draggedItem = null;
        }

        PlayerModel.Instance.equipmentMain.loadEquipment();
        PlayerModel.Instance.equipmentMain.loadItems();

        refresh();

        // Closes the container's hover info by calling its exit handler directly after the drop.
        var hover = containerImage.gameObject.GetComponent<Hover>();
        hover.OnMouseExit();
    }
}
