/*
 * Acts as the drop area for the monster stock. Dropping a dragged fight slot here removes the
 * monster at that slot's position and refreshes the panel. Drags from the list are ignored, and
 * any exception is only logged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MonsterStockContainer : MonoBehaviour, IDropHandler {

	public MonsterEditionPanel getMonsterEditionPanel()
	{
		return PlayerModel.Instance.dungeonCreationMain.monsterEditionPanel.GetComponent<MonsterEditionPanel>();
	}

	/****DRAG***/
	public void OnDrop(PointerEventData eventData){

		try{
			if(!getMonsterEditionPanel().isDraggingNewMonster){
				int index = getMonsterEditionPanel().itemBeingDragged.GetComponent<MonsterInFightCreation>().position;
				getMonsterEditionPanel().getRoomSelected().getMonsterGroup().removeMonsterAtPos(index);
				getMonsterEditionPanel().refresh();
			}
		}catch(System.Exception ex){
			Debug.Log(ex.StackTrace);
		}
		
	}
}
