/*
 * Modal for choosing how many units of an item to sell. LoadModal must run first: it sets the
 * maximum, resets the slider and count to 1 and shows the modal. The slider, through the listener
 * added in Start, and the left and right bindings in LateUpdate both change selectedNumber.
 * Confirm sells that many of the shop's selected item, and cancel reloads the inventory; both hide
 * the modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellMultipleItemModal : MonoBehaviour
{

	public Text numberText;
	public Slider slider;
	public Button sellConfirm;
	public Button sellCancel;

	public int selectedNumber,maxNumber;

	private Item item;

	public SellMultipleItemModal()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{
		slider.onValueChanged.AddListener(SliderValueChangeCheck);
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	void LateUpdate(){
		// The key bindings keep the count between 1 and maxNumber. For example, with a max of 4,
		// pressing right at 4 does nothing.
		if(PlayerBindings.Instance.bindings.move.Right.WasPressed && selectedNumber<maxNumber){
			selectedNumber ++;
			// Setting slider.value raises onValueChanged, so SliderValueChangeCheck sets the same
			// number again. For example, 3 goes to 4 by both paths.
			slider.value ++;
			RefreshSelectedNumberText ();
		}
		
		if(PlayerBindings.Instance.bindings.move.Left.WasPressed && selectedNumber>1){
			selectedNumber --;
			slider.value --;
			RefreshSelectedNumberText ();
		}
	}

	public void LoadModal(Item itemToLoad, int number){
		DevUtils.closeAllTooltips ();
		item = itemToLoad;
		maxNumber = number;
		slider.maxValue = maxNumber;
		slider.value = 1;
		selectedNumber = 1;

		RefreshSelectedNumberText ();

		this.gameObject.SetActive (true);
	}

	public void SliderValueChangeCheck(float value){
		// Rounds the slider's float value to a whole count, so 2.6 becomes 3.
		selectedNumber = Mathf.RoundToInt (value);
		RefreshSelectedNumberText ();
	}

	public void RefreshSelectedNumberText(){
		numberText.text = selectedNumber.ToString ();
	}

	public void SellMultipleItemConfirmed(){
		// Replaces the item given to LoadModal with the shop's current selection before selling.
		item = PlayerModel.Instance.shopMain.itemSelected;
		PlayerModel.Instance.shopMain.sellSelectedItem (item , selectedNumber);
		PlayerModel.Instance.shopMain.sellMultipleItemModal.gameObject.SetActive(false);
	}

	public void SellMultipleItemCancelled(){
		PlayerModel.Instance.shopMain.inventoryContainer.reload ();
		PlayerModel.Instance.shopMain.sellMultipleItemModal.gameObject.SetActive(false);
	}

	
}
