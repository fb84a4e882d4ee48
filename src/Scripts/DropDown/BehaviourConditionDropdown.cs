/*
 * Fills the dropdown with one option per PriorityCondition name, in the order Enum.GetValues
 * returns. This makes each option's index equal to the enum's numeric value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class BehaviourConditionDropdown : DRDropdown {
	public void Load() {
		List<string> listString = new List<string>();
		List<Dropdown.OptionData> listOpt = new List<Dropdown.OptionData>();
		foreach(PriorityCondition d in Enum.GetValues(typeof(PriorityCondition))) {
			string s = d.ToString();
			listString.Add(s);
			listOpt.Add(new Dropdown.OptionData(s, null));
		}
		Load(listString, listOpt);
	}
	
}
