/*
 * Acts as the drop target for the trap slot. A trap dragged from the list becomes the selected
 * room's trap, replacing any previous one, and the trap panel refreshes. A drop with no dragged
 * item does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TrapContainer : MonoBehaviour, IDropHandler {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public TrapEditionPanel getTrapEditionPanel()
	{
		return PlayerModel.Instance.dungeonCreationMain.trapEditionPanel.GetComponent<TrapEditionPanel>();
	}

	/****DRAG***/
	public void OnDrop(PointerEventData eventData){
		if(getTrapEditionPanel().itemBeingDragged == null){
			return;
		}
		Trap trap = getTrapEditionPanel().itemBeingDragged.GetComponent<TrapToPlace>().trap;

		
		getTrapEditionPanel().getRoomSelected().trapId = trap.trapId;
		
		getTrapEditionPanel().refresh();
	}
}
