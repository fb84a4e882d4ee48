/*
 * One ingredient slot of a craft recipe. It shows the ingredient's sprite and its owned versus
 * required count, and fills an ItemDetail tooltip that appears while the pointer is over the slot.
 * Drawing happens lazily in Update through the refreshed flag, and selection handling comes from
 * SelectableObject.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CraftItemObject : SelectableObject, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject craftItemImage;
    public GameObject container;
    public GameObject text;
    public Item item { get; set; }
    public CraftItem craftItem;
    public bool refreshed;
    public GameObject tooltip;
    public ItemDetail itemDetail;


    public void Start()
    {
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Update()
    {
        // Redraws once each time refreshed is cleared, because refreshImage sets the flag back
        // first.
        if (refreshed == false)
        {
            refreshImage();
        }
    }

    private void LateUpdate ()
    {
        // Unity calls this class's own LateUpdate, so forwarding to the base keeps the A-button
        // action and the selection highlight working.
        base.LateUpdate ();
    }

    public void OnPointerEnter (PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(true);
    }

    public void OnPointerExit (PointerEventData eventData)
    {
         tooltip.gameObject.SetActive (false);
    }

    public void OnMouseEnter()
    {
    }

    public void OnMouseExit()
    {
    }

    public void OnMouseUp()
    {
        // Clicking only marks the slot as selected; the highlight follows in the base LateUpdate.
        this.isSelected = true; 
    }

    public override void OnDoubleClick()
    {
        validateAction();
    }

    public void refreshImage()
    {
        refreshed = true;
        // Without a craftItem nothing is drawn, and since refreshed is already true no retry
        // happens until the flag is cleared.
        if (craftItem != null)
        {
            item = GameModel.Instance.getItem((int)craftItem.itemId);
            Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(item.getSpriteName());
            if (sprite == null)
            {
                Debug.Log("not found : " + item.getSpriteName());
            }
            craftItemImage.GetComponent<Image>().sprite = sprite;
            // The text reads owned/required, e.g. 2/5, and turns red when the inventory entry
            // holds fewer than required.
            var numberOfItem = InventoryService.GetNumberOfItem((int)craftItem.itemId);
            text.GetComponent<Text>().text = numberOfItem + "/" + craftItem.number;
            var itemFound = InventoryService.getItemInInventoryForItemId((int)craftItem.itemId);
            if (itemFound.number < (int)craftItem.number)
            {
                text.GetComponent<Text>().color = ColorsUtil.redColor;
            }
            else
            {
                text.GetComponent<Text>().color = Color.white;
            }
            // SHOP_SELL makes the tooltip show half of the item price.
            itemDetail.loadForItem(item, ItemInScene.SHOP_SELL, null);
        }
        else
        {
            Debug.Log("Error itemI and item not defined");
        }
    }

    public override void validateAction()
    {
    }
}
