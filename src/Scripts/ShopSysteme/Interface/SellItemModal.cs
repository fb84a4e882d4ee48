/*
 * Confirmation modal for selling a single unit. Confirm sells one of the shop's currently selected
 * item, and cancel reloads the inventory container. Both hide the shop's sellConfirmation object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellItemModal : MonoBehaviour
{

	public Button sellConfirm;
	public Button sellCancel;

	private Item item;

	public SellItemModal()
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

	public void sellItemConfirmed(){
		// The item is read from the shop when the player confirms, not stored earlier.
		item = PlayerModel.Instance.shopMain.itemSelected;
		PlayerModel.Instance.shopMain.sellSelectedItem (item,1);
		PlayerModel.Instance.shopMain.sellConfirmation.gameObject.SetActive(false);
	}

	public void sellItemCancelled(){
		PlayerModel.Instance.shopMain.inventoryContainer.reload ();
		PlayerModel.Instance.shopMain.sellConfirmation.gameObject.SetActive(false);
	}

}
