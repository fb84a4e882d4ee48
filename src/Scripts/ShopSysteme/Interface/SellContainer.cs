/*
 * Drop target for selling. If the object being dragged is tagged SHOP_SELL, the drop asks the shop
 * to confirm selling that item at the dragged stack's count. Any other drop reloads the sell list.
 * The inventory is refreshed in both cases.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SellContainer : MonoBehaviour, IDropHandler
{
	public SellContainer()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnDrop(PointerEventData eventData) {
		if(ShopMain.draggedItem.GetComponent<ItemObject>().itemInSceneType == ItemInScene.SHOP_SELL){
			PlayerModel.Instance.shopMain.confirmBeforeSellingItem(ShopMain.draggedItem.GetComponent<ItemObject>().item, ShopMain.draggedItem.GetComponent<ItemObject>().itemI.number);
		}else{
			PlayerModel.Instance.shopMain.refreshItemsToSell();
		}

		PlayerModel.Instance.shopMain.refreshInventory();
	}
}
