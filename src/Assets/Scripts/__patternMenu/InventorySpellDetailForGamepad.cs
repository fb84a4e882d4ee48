/*
 * Provides gamepad navigation over a row of spell entries. Left and right move a wrapping
 * selection index and skip locked spells, while A toggles the detail view of the selected spell.
 * Start counts the active entries to size the ring and, only when a gamepad is present, schedules
 * the first selection. Each move first hides the current detail and steps the index. SelectSpell
 * then marks the entry at that index and reopens its detail if detail was showing.
 */
using UnityEngine;
using InControl;
using System.Collections.Generic;
using System.Linq;

public class InventorySpellDetailForGamepad : MonoBehaviour {
	/// <summary>
	/// Index into spellList, kept within 0..numberOfElements-1 by the increase and decrease
	/// helpers.
	/// </summary>
	private int currentSelectedSpell = 0;
	public List<GameObject> spellList;
	public int numberOfElements = 3;
	public bool displayingDetail = false;
	
	// Use this for initialization
	public void Start () {
		// The inspector value is overwritten: the ring size becomes the number of entries active
		// in the hierarchy.
		numberOfElements = 0;
		foreach (GameObject spell in spellList)
		{
			if (spell.activeInHierarchy)
				numberOfElements++;
		}

		if (!DevUtils.hasAGamePad ())
			return;

		// The first selection is applied 0.2 seconds later through Unity's name-based Invoke.
		Invoke("SelectSpell", 0.2f);
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		if (!DevUtils.hasAGamePad ())
			return;

		if (PlayerBindings.Instance.bindings.move.Left.WasPressed)
		{
			SelectPreviousSpell();
		}

		if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
		{
			SelectNextSpell();
		}

		if (PlayerBindings.Instance.bindings.A.WasPressed)
		{
			// A flips between showing and hiding the detail, and the flag also tells SelectSpell
			// whether to reopen the detail after a move.
			if (displayingDetail)
			{
				HideSelectedSpellDetail();
				displayingDetail = false;
			}
			else 
			{
				DisplaySelectedSpellDetail();
				displayingDetail = true;
			}
		}
	}

	public void SelectPreviousSpell()
	{
		HideSelectedSpellDetail();
		DecreaseCurrentSelectedSpell();

		int tries = 0;
		// tries caps the skipping at numberOfElements extra steps so a fully locked ring still
		// ends; e.g. with 3 locked entries the loop steps 3 more times, then stops on a locked
		// spell.
		while(IsSpellLocked(currentSelectedSpell) && tries++ < numberOfElements)
			DecreaseCurrentSelectedSpell();

		SelectSpell();
	}

	private void DecreaseCurrentSelectedSpell()
	{
		currentSelectedSpell--;
		if (currentSelectedSpell  < 0)
		{
			// Wraps from the first entry to the last, e.g. 0 becomes 2 when there are 3 entries.
			currentSelectedSpell = numberOfElements - 1;
		}
	}

	public void SelectNextSpell()
	{
		HideSelectedSpellDetail();
		IncreaseCurrentSelectedSpell();

		int tries = 0;
		while(IsSpellLocked(currentSelectedSpell) && tries++ < numberOfElements)
			IncreaseCurrentSelectedSpell();

		SelectSpell();
	}
	
	public void IncreaseCurrentSelectedSpell()
	{
		currentSelectedSpell++;
		if (currentSelectedSpell  >= numberOfElements)
		{
			// Wraps past the last entry back to 0.
			currentSelectedSpell = 0;
		}
	}

	public bool IsSpellLocked(int spellNumber)
	{
		// Reads the lock flag of the entry at currentSelectedSpell, which the skip loops step
		// before each call; positions 3 and up count as unlocked.
		if (currentSelectedSpell < 3)
		{
			return spellList.ElementAt(currentSelectedSpell).GetComponent<SpellBehaviour>().isLocked;
		}
		return false;
	}

	public void SelectSpell()
	{
		Debug.Log ("SelectSpell");
		// All flags are cleared first so that no more than one entry stays marked.
		foreach (GameObject spell in spellList)
		{
			spell.GetComponent<SpellBehaviour>().isSelected = false;
		}

		if (currentSelectedSpell < 3)
		    spellList.ElementAt(currentSelectedSpell).GetComponent<SpellBehaviour>().isSelected = true;

		// Select moves hide the old detail, so it is reopened here for the new entry.
		if (displayingDetail)
		{
			DisplaySelectedSpellDetail();
		}
	}

	public void DisplaySelectedSpellDetail()
	{
		foreach (GameObject spell in spellList)
		{
			spell.GetComponent<SpellBehaviour>().hideDetail();
		}

		if (currentSelectedSpell < 3)
			spellList.ElementAt(currentSelectedSpell).GetComponent<SpellBehaviour>().showDetail();
	}

	public void HideSelectedSpellDetail()
	{
		if (currentSelectedSpell < 3)
		   spellList.ElementAt(currentSelectedSpell).GetComponent<SpellBehaviour>().hideDetail();
	}
}
