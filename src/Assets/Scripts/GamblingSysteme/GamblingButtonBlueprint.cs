/*
 * A shop button for random draws paid with blueprints instead of gold. The currency is the count
 * of inventory item 1058, read through InventoryService. LoadButtonForPrice must run first to set
 * the category, theme and blueprint price, and LateUpdate re-checks the count each frame.
 * betBlueprint draws from the blueprint rate table and removes the price from item 1058. It then
 * reloads the bottom bar's blueprint display, adds the item and opens the result modal.
 */
using UnityEngine;

using UnityEngine.UI;

public class GamblingButtonBlueprint : CustomButton {

	public Text priceText;

	private int category;
	private int price;
	private int theme=1;

    public void LateUpdate(){
		base.LateUpdate ();
		GetComponent<Button> ().interactable = InventoryService.GetNumberOfItem(1058) >=price;
	}

    public GamblingButtonBlueprint()
	{
	}

    public void LoadButtonForPrice(int category, int theme){
		this.category = category;
		this.theme = theme;
		// For example, category 1 and theme 4 give 5 × 3 = 15 blueprints.
		this.price = GamblingUtils.getPriceBlueprintForCategoryAndTheme (category,theme);
		Debug.Log ("blueprint price : "+price+" for cat : "+category +" and theme "+theme);
		priceText.text = price.ToString ();
		GetComponent<Button> ().interactable = InventoryService.GetNumberOfItem(1058) >= price;
	}

	public void betBlueprint(){
		if(InventoryService.GetNumberOfItem(1058) <price){
			return;
		}
		Debug.Log ("bet blueprint "+price+" to get cat = "+ category);
		// Passing true makes GamblingUtils.bet use GamblingLDBlueprint instead of GamblingLD.
		int itemId = GamblingUtils.bet (category, theme , true);
		InventoryService.RemoveNumberOfItem (1058,price);
		PlayerModel.Instance.menusInstance.bottomBar.loadBlueprints ();
        InventoryService.AddItem(itemId);
        Item item = GameModel.Instance.getItem(itemId);
        Debug.Log("item from blueprint gambling : " + item.name);
        PlayerModel.Instance.shopMain.gamblingResultModal.item = item;
        PlayerModel.Instance.shopMain.gamblingResultModal.refreshItem();
        PlayerModel.Instance.shopMain.gamblingResultModal.gameObject.SetActive(true);
    }
}
