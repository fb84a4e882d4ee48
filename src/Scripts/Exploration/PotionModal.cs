/*
 * Drives the potion modal. It shows one slot per living team member in charList order, and fills
 * the inventory container with potions only. loadResultText turns off localization on the
 * explanation text to show a raw result, and load turns it back on and reloads the localized text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class PotionModal : GenericExplorationModal {

	public GameObject charContainer;
	public List<GameObject> charList;
	public InventoryContainer inventoryContainer;
	public static GameObject draggedItem;
	public Image backgroundImage;
	public Text potionExplanationText;

	// Use this for initialization
	void Start () {
		base.Start();
		this.loadTeam();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
	}

	public void load() {
		potionExplanationText.GetComponent<I18NText>().enabled = true;
		potionExplanationText.GetComponent<I18NText>().reloadText();
		this.loadTeam();
		this.loadPotionList();
	}

	private void loadTeam() {
		// Slot i shows the warrior at team position i; empty positions and warriors with 0 or less
		// life are hidden.
		int i = 0;
		foreach (GameObject charDisplay in charList) {
			var currentWarrior = DungeonModel.Instance.team.getWarriorAtPosition(i);

			if (currentWarrior != null) {
				if (currentWarrior.life > 0) {
					charDisplay.SetActive(true);
					// Also activates the slot matching the warrior's own position field.
					charList.ElementAt<GameObject>(currentWarrior.position).SetActive(true);
					charDisplay.GetComponent<TrapResultOnChar>().loadForWarrior(currentWarrior); 
					charDisplay.GetComponent<TrapResultOnChar>().isUsedInPotionView = true;
				}
				else {
					charDisplay.SetActive(false);
				}
			}
			else {
				charDisplay.SetActive(false);
			}
			
			i ++;
		}
	}

	public void loadPotionList() {
		// The filter is set before initialized and reload so that only potions are listed.
		inventoryContainer.itemFilter = ItemFilter.POTION;
		inventoryContainer.initialized(inventoryContainer.gameObject, false, true, ItemInScene.POTIONS);
		inventoryContainer.reload();
	}

	public void loadResultText(string text) {
		potionExplanationText.GetComponent<I18NText>().enabled = false;
		potionExplanationText.text = text;
	}
}
