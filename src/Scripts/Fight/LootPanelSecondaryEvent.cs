using UnityEngine;
using System.Collections.Generic;

public class LootPanelSecondaryEvent : MonoBehaviour {

	public DropContainer dropContainer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	public void LoadDrops(List<Drop> dropList) {
		// Delegates with zero delay and itemNotInOverlay false.
		dropContainer.loadDrops(dropList);
	}


}
