/*
 * Thin wrapper over the Dropdown on the same object: Load replaces its options, changeValue sets
 * the selected index and redraws the caption, and getValue reads the index back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Dropdown))]
public class DRDropdown : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void Load(List<String> stringList, List<Dropdown.OptionData> optionsList) {
		GetComponent<Dropdown>().options.Clear();
		foreach(Dropdown.OptionData d in optionsList) {
			GetComponent<Dropdown>().options.Add(d);
		}
	}

	public void  changeValue(int value) {
		GetComponent<Dropdown>().value = value;
		// Redraws the caption so the new selection shows right away.
		GetComponent<Dropdown>().RefreshShownValue();
	}
	public int  getValue() {
		return GetComponent<Dropdown>().value;
	}
}
