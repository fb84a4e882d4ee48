/*
 * Portrait in the equipment screen that reacts to potions. Each LateUpdate shows a highlight while
 * the shared selected item is a potion. OnDrop uses that potion, clears the selection, reloads the
 * item views and destroys the dragged copy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class CharacterPortrait : SoundPlayer, IDropHandler {

	public GameObject highlightForPotion;

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void LateUpdate() {
		// Polls EquipmentMain's static selection every frame rather than reacting to events.
		if (EquipmentMain.selectedItem != null && EquipmentMain.selectedItem.type == ItemType.POTION) {
			highlightForPotion.SetActive(true);
		} else {
			if(highlightForPotion.gameObject.activeSelf) {
				highlightForPotion.SetActive(false);
			}
		}
	}
	
	public void OnDrop(PointerEventData eventData)
	{
		// Any exception during the drop is logged and swallowed, including one from a null
		// selectedItem.
		try {

		if (EquipmentMain.selectedItem.type == ItemType.POTION) {
				Debug.Log ("we will use a potion");
				PlayerModel.Instance.equipmentMain.usePotion(EquipmentMain.selectedItem);
				EquipmentMain.selectedItem = null;
			}

		// Runs for every drop, potion or not.
		PlayerModel.Instance.equipmentMain.loadItems();
		// destroy the dragged
		if (EquipmentMain.draggedItem != null) {
			EquipmentMain.draggedItem.SetActive(false);
			Destroy(EquipmentMain.draggedItem);
			EquipmentMain.draggedItem = null;
			}
		} catch(Exception ex) {
			Debug.LogError("problem with onDrop : " + ex);
		}
	}
}
