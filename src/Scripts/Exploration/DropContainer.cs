/*
 * Lists dropped items as ItemObject prefabs in a container, revealing them one after another with
 * a delay. With a gamepad, Y toggles the selected item's information, and Left and Right cycle the
 * selection with wrap-around. The selection lives in itemSelectedIndex and is marked through
 * ItemObject.isSelected. loadDrops replaces any earlier drops and resets the index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DropContainer : MonoBehaviour {

	public GameObject dropItemListContainer;
	public List<GameObject> dropItemList = new List<GameObject>();
	public GameObject noneText;
	public GameObject inspectButton;
	public bool dropInformationDisplayed = false;

	private int itemSelectedIndex;
	
	// Use this for initialization
	void Start () {
		// Shrinks the container according to the active scene's name.
		if (SceneManager.GetActiveScene().name.Equals("FightScene")) {
			gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.7f, 0.7f, 1);
		}
		else if (SceneManager.GetActiveScene().name.Equals("ExplorationScene")) {
			gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.95f, 0.95f, 95);
		}

		// With a gamepad, the selection starts at the last item.
		if (DevUtils.hasAGamePad()) {
			if (dropItemList.Count > 0) {
				itemSelectedIndex = dropItemList.Count - 1;
			}
		}
	}
	
	void LateUpdate() {
		// Input is ignored while another popup has focus.
		if (RaycastDetector.isAnyPopupWithFocusOpened(gameObject)) {
			return;
		}
		
		if (!DevUtils.hasAGamePad()) {
			return;
		}

		if (dropItemList.Count < 1) {
			inspectButton.SetActive(false);
			return;
		}
		else {
			inspectButton.SetActive(true);
		}

		// While information is hidden, a Y press is the only input handled; cycling happens only
		// while it is shown.
		if (dropInformationDisplayed) {
			
			if (PlayerBindings.Instance.bindings.Y.WasPressed) {
				dropInformationDisplayed = false;

				DeselectItem(itemSelectedIndex);
			}
		} else {
			
			if (PlayerBindings.Instance.bindings.Y.WasPressed) {
				dropInformationDisplayed = true;

				SelectItem(itemSelectedIndex);
			}

			return;
		}

		if (dropItemList.Count <= 1) {
			return;
		}



		// Right moves to the previous index and Left to the next.
		if (PlayerBindings.Instance.bindings.move.Right.WasPressed) {
			this.PreviousItem();
		}
		
		if (PlayerBindings.Instance.bindings.move.Left.WasPressed) {
			this.NextItem();
		}
	}

	public void loadDrops(List<Drop> dropList) {
		loadDrops(dropList, 0.0f);
	}

	public void loadDrops(List<Drop> dropList, float delay) {
		this.loadDrops(dropList, delay, false);
	}

	/// <summary>
	/// A null list leaves the current drops untouched. An empty list schedules the "none" text
	/// after the delay and still clears the old items.
	/// </summary>
	public void loadDrops(List<Drop> dropList, float delay, bool itemNotInOverlay) {
		if (dropList == null) {
			return;
		}
		
		if (dropList.Count == 0) {
			Invoke("showNoneText", delay);
		}

		//Destroy old drops
		foreach (GameObject item in dropItemList) {
			Destroy(item);
		}
		dropItemList.Clear();
		itemSelectedIndex = 0;

		int i = 0;
		foreach (Drop drop in dropList) {
			var itemDrop = GameModel.Instance.getItem(drop.itemId);

			//Create Drop prefab
			GameObject dropItemInList = (GameObject)Instantiate (Resources.Load("prefabs/ItemObject"));
			dropItemInList.tag = "drop";
			dropItemInList.GetComponent<ItemObject>().item = itemDrop;
			dropItemInList.GetComponent<ItemObject>().refreshImage();
			dropItemInList.GetComponent<ItemObject>().itemInSceneType = ItemInScene.DROP_INFO;
			dropItemInList.GetComponent<ItemObject>().notInOverlay = itemNotInOverlay;

			dropItemInList.transform.SetParent(dropItemListContainer.transform);
			dropItemInList.transform.localScale = new Vector3(1,1,1);
			dropItemInList.transform.localPosition = new Vector3(0,0,0);

			// The count badge appears only for stacks larger than one.
			if (drop.number > 1) {
				dropItemInList.GetComponent<ItemObject>().numberContainer.SetActive(true);
				dropItemInList.GetComponent<ItemObject>().numberLabel.text = drop.number.ToString();
			}

			// Staggers the reveals by 0.15 s each, so a delay of 1.0 with three drops shows them
			// at 1.0, 1.15 and 1.30 s.
			float delayIncreased = delay + i*0.15f;
			dropItemInList.GetComponent<ItemObject>().showGameObjectAfterDelay(dropItemInList, delayIncreased);
			this.dropItemList.Add(dropItemInList);
			i ++;
		}
	}

	public void showNoneText() {
		noneText.SetActive(true);
	}

	public void NextItem() {
		this.DeselectItem(itemSelectedIndex);

		itemSelectedIndex ++;

		// Wraps around: with 3 items, index 2 goes to 3 and then back to 0.
		if (itemSelectedIndex > (this.dropItemList.Count - 1)) {
			itemSelectedIndex = 0;
		}

		this.SelectItem(itemSelectedIndex);
	}

	public void PreviousItem() {
		this.DeselectItem(itemSelectedIndex);

		itemSelectedIndex --;
		
		// With 3 items, index 0 goes to -1 and then to 2.
		if (itemSelectedIndex < 0) {
			itemSelectedIndex = (this.dropItemList.Count - 1);
		}

		this.SelectItem(itemSelectedIndex);
	}

	public void SelectItem(int index) {
		// Marks the ItemObject at the current itemSelectedIndex field.
		var item = dropItemList[itemSelectedIndex].GetComponent<ItemObject>();
		item.isSelected = true;
	}

	public void DeselectItem(int index) {
		var item = dropItemList[itemSelectedIndex].GetComponent<ItemObject>();
		item.isSelected = false;
	}
}
