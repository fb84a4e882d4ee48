/*
 * Drives the trap tab of cell editing. It shows the selected room's trap detail at the engineer
 * building's level, rebuilds the list of placeable traps, and can clear the trap. refresh redraws
 * both parts from the room's trapId.
 */
using UnityEngine;

public class TrapEditionPanel : GenericEditionPanel {

	public GameObject trapDetailContainer;
	public TrapDetail trapDetail;
	public GameObject containerToHide;
	public GameObject textMultipleToken;
	public GameObject noTrapSelectedText;
	public GameObject trapListGameObject;


	public GameObject itemBeingDragged;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void refresh(){
		
		refreshSelectedTrap();
		loadTrapList();

	}

	public void refreshSelectedTrap()
	{
		// A trapId of 0 or less means no trap.
		int trapId = getRoomSelected().trapId;

		// With other tokens in the cell, only the message shows, and the tabs are not refreshed.
		if(linkedCellEdition.hasSomethingElseThanATrap())
		{
			textMultipleToken.SetActive(true);
			containerToHide.SetActive(false);
			return;
		}
		
		textMultipleToken.SetActive(false);
		containerToHide.SetActive(true);


		if(trapId > 0){
			
			noTrapSelectedText.SetActive(false);
			trapDetailContainer.SetActive(true);
			
			trapDetail.loadUI(trapId,BuilderUtils.getCurrentLevelOfBuilding(BuildingType.ENGINEER));
			
		}else{
			noTrapSelectedText.SetActive(true);
			trapDetailContainer.SetActive(false);
		}
		linkedCellEdition.refreshTabs();

	}

	public void loadTrapList()
	{
		GameObject[] trapsToPlaceGameObject = GameObject.FindGameObjectsWithTag("TrapToPlace");
		foreach(GameObject trapToPlaceGameObject in trapsToPlaceGameObject){
			
			Destroy(trapToPlaceGameObject);
		}
		
		
		
		foreach(Trap m in GameModel.Instance.trapList)
		{
			// Traps with an id of 0 or below are not offered.
			if(m.trapId > 0)
			{

				GameObject mif = (GameObject) Instantiate(Resources.Load("prefabs/dungeonCreation/cellEdition/trapToPlace"));
				mif.transform.SetParent(trapListGameObject.transform);
				mif.transform.localScale = new Vector2(1,1);
				mif.transform.localPosition = new Vector2(0,0);
				
				mif.GetComponent<TrapToPlace>().trap = m;
			}
		}
	}

	public void deleteTrap()
	{
		// Setting 0 clears the trap, and refresh then shows the no-trap text.
		getRoomSelected().trapId = 0;
		refresh();
	}

}
