using UnityEngine;
using InControl;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class spellListSelector : MonoBehaviour {

	private int currentPreselectedSpell = 0;
	public List<GameObject> spellList;
	public int numberOfElements = 3;
	
	public void Start () {
		numberOfElements = 0;
		foreach (GameObject spell in spellList)
		{
			if (spell.activeInHierarchy)
				numberOfElements++;
		}
		displayPreSelectedSpell();
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		if (PlayerBindings.Instance.bindings.move.Left.WasPressed)
		{
			presSelectPreviousSpell();
		}
		
		if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
		{
			preSelectNextSpell();
		}
	}

	public void resetCurrentSelectedSpell()
	{
		currentPreselectedSpell = 0;
	}
	
	public void presSelectPreviousSpell()
	{
		decreaseCurrentSelectedSpell();
		
		while(isSpellLocked(currentPreselectedSpell))
			decreaseCurrentSelectedSpell();

		displayPreSelectedSpell();
	}
	
	private void decreaseCurrentSelectedSpell()
	{
		currentPreselectedSpell--;
		if (currentPreselectedSpell  < 0)
		{
			currentPreselectedSpell = numberOfElements - 1;
		}
	}
	
	public void preSelectNextSpell()
	{
		increaseCurrentSelectedSpell();
		
		while(isSpellLocked(currentPreselectedSpell))
			increaseCurrentSelectedSpell();
		
		displayPreSelectedSpell();
	}
	
	public void increaseCurrentSelectedSpell()
	{
		currentPreselectedSpell++;
		if (currentPreselectedSpell  >= numberOfElements)
		{
			currentPreselectedSpell = 0;
		}
	}
	
	public bool isSpellLocked(int spellNumber)
	{
		if (currentPreselectedSpell < 3)
		{
			return spellList.ElementAt(currentPreselectedSpell).GetComponent<SpellBehaviour>().isLocked;
		}
		return false;
	}
	
	public void displayPreSelectedSpell()
	{
		foreach (GameObject spell in spellList)
		{
			spell.GetComponent<SpellBehaviour>().removePreselection();
		}
		
		if (currentPreselectedSpell < 3)
		    spellList.ElementAt(currentPreselectedSpell).GetComponent<SpellBehaviour>().preSelect();
	}
}
