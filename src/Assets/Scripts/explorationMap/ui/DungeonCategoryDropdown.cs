/*
 * Fills the dropdown with one localized entry per DungeonCategory value, in the order
 * Enum.GetValues returns them, so an option's index is that value's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using UnityEngine.UI;


public class DungeonCategoryDropdown : DRDropdown
{
	
	public DungeonCategoryDropdown()
	{
	}

	public void Load(){
		List<string> options = new List<string> ();
		List<Dropdown.OptionData> imageOptions = new List<Dropdown.OptionData> ();

		foreach (DungeonCategory category in Enum.GetValues(typeof(DungeonCategory))) {
			string categoryString = Strings.Get(category.ToString());
			options.Add (categoryString);
			imageOptions.Add (new Dropdown.OptionData (categoryString));
			
		}

		// The same localized text goes into both the string list and the option data.
		Load (options, imageOptions);

	}


	

}
