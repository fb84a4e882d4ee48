/*
 * Each instance is one entry in the list of placeable monsters. It shows the monster's face, opens
 * its details on click, and is itself dragged onto fight slots. Starting a drag marks the panel as
 * dragging a new monster. Ending the drag destroys this entry and rebuilds the list, after a
 * slot's OnDrop has read its monster.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MonsterToPlace : ObjectInOverlay , IBeginDragHandler, IDragHandler, IEndDragHandler
{

	public Vector3 initialPosition;
	public Monster monster;
	public bool isDragging;
	public bool isPlayingIdle;

	// Use this for initialization
	void Start () {
		base.Start();
		isDragging = false;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
	}

	void LateUpdate()
	{
		if(monster == null){
			return;
		}

		// Every frame this stops the idle animation and reapplies the face sprite, unit scale and
		// full opacity.
		isPlayingIdle = false;

		GetComponent<Animator>().SetTrigger("disableIdle");
		transform.localScale = new Vector2(1,1);
		GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(monster.getFaceName());
		GetComponent<Image>().color = new Color(1,1,1,1);
	}

	public override void OnMouseOver(){
		
	}
	
	public override void OnMouseExit(){
	}
	
	public override void OnMouseUp()
	{
		loadMonsterInfo();
	}
	
	public override void OnRightClick(){
		loadMonsterInfo();
	}
	
	
	public MonsterEditionPanel getMonsterEditionPanel()
	{
		return PlayerModel.Instance.dungeonCreationMain.monsterEditionPanel.GetComponent<MonsterEditionPanel>();
	}
	
	public void loadMonsterInfo(){

		
		getMonsterEditionPanel().monsterDetailPanel.loadForMonster(monster);
	}
	
	public void hideMonsterInfo(){
	}

	/*DRAG*/
	public void OnBeginDrag(PointerEventData eventData){


		isDragging = true;
		
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		
		getMonsterEditionPanel().isDraggingNewMonster = true;
		getMonsterEditionPanel().itemBeingDragged = gameObject;
		
		
		
		// Reparenting to the canvas makes the entry draw above the list while it follows the
		// pointer.
		getMonsterEditionPanel().itemBeingDragged.transform.SetParent(GameObject.Find("Canvas").transform);
		
		initialPosition = getMonsterEditionPanel().itemBeingDragged.transform.localPosition;
		
	}

	public void OnDrag(PointerEventData eventData){
		isDragging = true;
		transform.position = Input.mousePosition;
	}

	public void OnEndDrag(PointerEventData eventData){
		
		
		isDragging = false;
		
		hideMonsterInfo();
		
		
		if(getMonsterEditionPanel().itemBeingDragged == null){
			return;
		}

		GetComponent<CanvasGroup>().blocksRaycasts = true;
		
		getMonsterEditionPanel().itemBeingDragged.transform.localPosition = initialPosition;

		// The entry is not returned to the list; loadMonsterList recreates all entries instead.
		Destroy(gameObject);
		getMonsterEditionPanel().loadMonsterList();
	}


}
