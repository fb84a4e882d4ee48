/*
 * Each instance is one fight slot in monster editing. It draws the monster at its position every
 * frame and acts as both a drag source and a drop target. Dragging a slot clones it onto the
 * canvas and records the clone on the panel. A drop on another slot either adds a monster from the
 * list or swaps positions through the panel, then refresh rebuilds all slots. Clicks open the
 * monster's detail panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MonsterInFightCreation : ObjectInOverlay, IDropHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{

	public int position;
	public Image monsterImage;
	public Monster monster;
	public Vector3 initialPosition;

	void Start () {
		base.Start();
	}
	

	void Update () {
		base.Update();
		if(monster == null)
		{
			monsterImage.sprite = null;
			monsterImage.color = new Color(1,1,1,0);
		}else{
			monsterImage.color = new Color(1,1,1,1);

			// A monster tied to a character uses that character's fight sprite, mirrored by a 180
			// degree Y rotation.
			if(monster.linkedToChar != 0)
			{
				monsterImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/characters/char_"+monster.linkedToChar+"/char_"+monster.linkedToChar+"_fight_0");
				monsterImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0,180,0);

				if(monsterImage.sprite == null){
					Debug.Log("spirte not found = sprites/fight/characters/char_"+monster.linkedToChar+"/char_"+monster.linkedToChar+"_fight_0");
				}

			}else{
				monsterImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/monsters/monster_"+monster.monsterId+"/monster_"+monster.monsterId+"_fight_0");
			}

			float widthScale = 1.4f;
			float heightScale = 1.4f;

			// Sizes are relative to 200: a width of 100 gives 100/200*1.4 = 0.7, and a zero size
			// keeps 1.4.
			if(monster.width != 0)
			{
				widthScale = ((float) monster.width) /200*widthScale;
			}

			if(monster.height != 0)
			{
				heightScale = ((float) monster.height) /200*heightScale;

				// Taller monsters are raised: over 300 to 80, over 250 to 65, otherwise 35.
				if(monster.height > 300)
				{
					monsterImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,80);
				}else if(monster.height > 250)
				{
					monsterImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,65);
				}else{
					monsterImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,35);
				}
			

			}

			monsterImage.transform.localScale = new Vector3(widthScale,heightScale,1);

		}

		// The image must not catch raycasts, so drops reach this slot's own handlers.
		monsterImage.GetComponent<CanvasGroup>().blocksRaycasts = false;
		monsterImage.GetComponent<CanvasGroup>().interactable = false;
		monsterImage.GetComponent<CanvasGroup>().ignoreParentGroups = true;

	}

	public override void OnMouseOver(){
	}

	public override void OnMouseExit(){
	}

	
	void OnMouseDown()
	{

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
		getMonsterEditionPanel().monsterDetailPanel.gameObject.SetActive(false);
	}


	/****DRAG***/
	public void OnDrop(PointerEventData eventData){

		if(getMonsterEditionPanel().isDraggingNewMonster){
			Monster itemMonster = getMonsterEditionPanel().itemBeingDragged.GetComponent<MonsterToPlace>().monster;

			// A boss is refused when the dungeon already has one; a message shows and nothing
			// changes.
			if(itemMonster.isABoss && DungeonModel.Instance.dungeon.hasABoss())
			{
				PlayerModel.Instance.dungeonCreationMain.infoContainer.showInfo(Strings.Get("NO_DUBBLE_BOSS"));
				
				return;
				
			}
			
			
			getMonsterEditionPanel().getRoomSelected().getMonsterGroup().addMonsterAtPos(itemMonster,position);

			getMonsterEditionPanel().refresh();
		}else if(!getMonsterEditionPanel().isDraggingNewMonster)
		{
			
			
			// The drag came from another slot: the dragged clone's position is the source and this
			// slot is the target.
			getMonsterEditionPanel().switchMonsterInPos(getMonsterEditionPanel().itemBeingDragged.GetComponent<MonsterInFightCreation>().position,position);
			getMonsterEditionPanel().refresh();
		}
	}

	public void OnBeginDrag(PointerEventData eventData){
		// An empty slot starts no drag.
		if(monster == null)
		{
			return;
		}
		// A clone is dragged so the slot stays in place; the clone carries this slot's position
		// for the drop target to read.
		GameObject itemBeingDragged = GameObject.Instantiate(gameObject) as GameObject;
		
		getMonsterEditionPanel().isDraggingNewMonster = false;
		getMonsterEditionPanel().itemBeingDragged = itemBeingDragged;
		
		
		
		getMonsterEditionPanel().itemBeingDragged.transform.SetParent(GameObject.Find("Canvas").transform);
		
		// Raycasts are turned off on both, so the pointer hits the slot underneath and OnDrop
		// fires there.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		itemBeingDragged.GetComponent<CanvasGroup>().blocksRaycasts = false;
		initialPosition = getMonsterEditionPanel().itemBeingDragged.transform.localPosition;
		
	}

	public void OnDrag(PointerEventData eventData){
		if(getMonsterEditionPanel().itemBeingDragged == null){
			return;
		}
		getMonsterEditionPanel().itemBeingDragged.transform.position = Input.mousePosition;
	}

	public void OnEndDrag(PointerEventData eventData){
		
		// Returns when there is no live dragged item.
		if(getMonsterEditionPanel().itemBeingDragged == null){
			return;
		}
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		
		if(getMonsterEditionPanel().itemBeingDragged != null)
		{
			GameObject.Destroy(getMonsterEditionPanel().itemBeingDragged);
		}
		getMonsterEditionPanel().itemBeingDragged = null;
		
		// Refresh rebuilds every slot from the room data after the drop has been applied.
		getMonsterEditionPanel().refresh();
	}
}
