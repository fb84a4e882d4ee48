/*
 * Binds the support spell buttons to the character whose turn it is, numbering each button by its
 * list index, then clears any selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI ;


public class SupportSpellContainer : MonoBehaviour 
{
	public List<SpellBehaviour> spellSupportList;

	#region MonoBehaviour Functions
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	#endregion

	public void  loadSupportSpellForCharInFight(CharInFight launcher)
	{
		int i = 0 ;
		foreach(SpellBehaviour spell in spellSupportList)
		{
			spell.launcherFighter = launcher ;
			spell.spellPosition = i ;
			i++;
		}
		unselectAll();	
	}

	public void unselectAll()
	{
		foreach(SpellBehaviour spell in spellSupportList)
		{
			spell.unselect();
		}
	}
}
