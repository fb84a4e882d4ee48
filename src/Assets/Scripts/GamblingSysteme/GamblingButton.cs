/*
 * A shop button that spends gold on a random item draw. LoadButtonForPrice must run first to set
 * the category, theme and price. LateUpdate then re-checks gold every frame, because gold can
 * change while the button is on screen. bet draws an item id through GamblingUtils, takes the
 * gold, adds the item to the inventory and shows it in the shop's result modal.
 */
using UnityEngine;

using UnityEngine.UI;

public class GamblingButton : CustomButton {

	public Text priceText;


	private int category;
	private int price;
	private int theme=1;

	public void LateUpdate(){
		base.LateUpdate ();
		GetComponent<Button> ().interactable = PlayerModel.Instance.player.gold >=price;
	}

	public GamblingButton()
	{
	}

	public void LoadButtonForPrice(int category, int theme){
		this.category = category;
		this.theme = theme;
		// For example, category 2 and theme 3 give 120 × 2 = 240 gold.
		this.price = GamblingUtils.getPriceForCategoryAndTheme (category,theme);
		Debug.Log ("price : "+price+" for cat : "+category +" and theme "+theme);
		priceText.text = price.ToString ();
		GetComponent<Button> ().interactable = PlayerModel.Instance.player.gold >= price;
	}

	public void bet(){
		// Repeats the gold check, so a call made while gold is short spends nothing.
		if(PlayerModel.Instance.player.gold<price){
			return;
		}
		Debug.Log ("bet "+price+" to get cat = "+ category);
		int itemId = GamblingUtils.bet (category, theme);
		PlayerModel.Instance.player.gold -= price;
        InventoryService.AddItem(itemId);
        Item item = GameModel.Instance.getItem(itemId);
        Debug.Log("item from gambling : " + item.name);
        PlayerModel.Instance.shopMain.gamblingResultModal.item = item;
        PlayerModel.Instance.shopMain.gamblingResultModal.refreshItem();
        PlayerModel.Instance.shopMain.gamblingResultModal.gameObject.SetActive(true);

    }
}
