/*
 * Fills the dropdown with one entry per DungeonLanguage value, showing the raw enum name rather
 * than a localized string, in the order Enum.GetValues returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using UnityEngine.UI;


public class DungeonLanguageDropdown : DRDropdown
{
	public DungeonLanguageDropdown()
	{
	}

	public void Load(){
		List<string> options = new List<string> ();
		List<Dropdown.OptionData> imageOptions = new List<Dropdown.OptionData> ();

		foreach (DungeonLanguage language in Enum.GetValues(typeof(DungeonLanguage))) {
			string languageString = language.ToString();
			options.Add (languageString);
			imageOptions.Add (new Dropdown.OptionData (languageString));

		}
		
		// Both lists carry identical text for each option.
		Load (options, imageOptions);
		
	}
}
