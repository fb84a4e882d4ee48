/*
 * Drives the monster tab of cell editing. It rebuilds six fight slots from the selected room's
 * monster group and a filtered, sorted list of placeable monsters, and it applies moves from one
 * slot to another. List items and slots start drags by setting isDraggingNewMonster and
 * itemBeingDragged here, so drop targets know whether to add a monster or move one. Every edit
 * writes straight into the room's monster group and is followed by refresh, which destroys the
 * tagged objects and builds fresh ones.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class MonsterEditionPanel : GenericEditionPanel {

	public GameObject monsterListGameObject;
	public GameObject monsterInFightCreationContainer;
	public GameObject containerToHide;
	public GameObject textMultipleToken;
	public MonsterDetailPanel monsterDetailPanel;
	public Image backgroundImage;
	/// <summary>
	/// True while a list item is dragged and false while a fight slot is dragged; drop handlers
	/// branch on it.
	/// </summary>
	public bool isDraggingNewMonster;
	/// <summary>
	/// Either the dragged list item itself or a clone of the dragged slot.
	/// </summary>
	public GameObject itemBeingDragged;

	void Start () {
	}

	void Update () {
	}

	public override void refresh(){
		

		// A cell that holds other tokens gets only the message, and the slots and list keep their
		// old content.
		if(linkedCellEdition.hasSomethingElseThanMonster())
		{
			textMultipleToken.SetActive(true);
			containerToHide.SetActive(false);
		}else{
			textMultipleToken.SetActive(false);
			containerToHide.SetActive(true);

			loadMonsterInFight();
			loadMonsterList();
		}

		loadBackgroundTheme();
	}

	public void loadBackgroundTheme()
	{
		// The key uses the static selected theme, not the room. A missing sprite is logged and
		// still assigned, which clears the image.
		string key = "sprites/fight/themes/theme_"+DungeonCreationMain.selectedTheme+"/theme_"+DungeonCreationMain.selectedTheme+"_background";
		Sprite spr = SpriteCacheGetter.GetSpriteCache().GetSprite(key);
		
		if(spr == null){
			Debug.Log("can't found : "+key);
		}
		
		backgroundImage.sprite = spr;
	}

	public void loadMonsterInFight()
	{
		// Old slots are found by tag and destroyed before six new ones, for positions 0 to 5, are
		// built.
		GameObject[] ennemyGameObjects = GameObject.FindGameObjectsWithTag("MonsterInFightCreation");
		foreach(GameObject ennemyGameObject in ennemyGameObjects){
			Destroy(ennemyGameObject);
		}

		for(int i=0;i<6;i++)
		{
			GameObject mif = (GameObject) Instantiate(Resources.Load("prefabs/dungeonCreation/cellEdition/MonsterInFightCreation"));
			mif.transform.SetParent(monsterInFightCreationContainer.transform);
			mif.transform.localScale = new Vector2(1,1);
			mif.transform.localPosition = new Vector2(0,0);
			mif.GetComponent<MonsterInFightCreation>().position = i;

			MonsterInPosition monsterAtPos = getRoomSelected().getMonsterGroup().getMonsterAtPos(i);
			if(monsterAtPos != null)
			{
				// The monster id is used as an index into the global monster list.
				mif.GetComponent<MonsterInFightCreation>().monster = GameModel.Instance.monsterList.ElementAt(monsterAtPos.monsterId);
			}else{
				mif.GetComponent<MonsterInFightCreation>().monster = null;
			}

		}

		linkedCellEdition.refreshTabs();
	}

	public void deleteAllMonsters(){
		GameObject[] mifs = GameObject.FindGameObjectsWithTag("MonsterInFightCreation");
		foreach(GameObject mif in mifs)
		{
			// Clearing the slots first empties their images at once; the group itself is cleared
			// below.
			mif.GetComponent<MonsterInFightCreation>().monster = null;
		}

		getRoomSelected().getMonsterGroup().fightEventType = FightEventType.NONE;

		for(int i=0;i<6;i++)
		{
			getRoomSelected().getMonsterGroup().removeMonsterAtPos(i);
		}

		linkedCellEdition.refreshTabs();
	}

	public void loadMonsterList()
	{
		GameObject[] monstersToPlaceGameObject = GameObject.FindGameObjectsWithTag("MonsterToPlace");
		foreach(GameObject monsterToPlaceGameObject in monstersToPlaceGameObject){

			Destroy(monsterToPlaceGameObject);
		}

		List<Monster> list = new List<Monster>();
		foreach(Monster m in GameModel.Instance.monsterList){	
			list.Add(m);
		}

		// Sorting a copy leaves the global list in its own order.
		list.Sort(new MonsterComparator());

		foreach(Monster m in list)
		{
			if(m.adminOnly && !Application.isEditor)
			{
				continue;
			}


			if(m.preProdOnly && !AbstractService.isPreprod())
			{
				continue;
			}

			// Themes above the bestiary building's level are hidden: at level 2, a monster of
			// theme 3 is skipped.
			if(m.linkedTheme > BuilderUtils.getCurrentLevelOfBuilding(BuildingType.BESTIARY))
			{
				continue;
			}

			
			GameObject mif = (GameObject) Instantiate(Resources.Load("prefabs/dungeonCreation/cellEdition/monsterToPlace"));
			mif.transform.SetParent(monsterListGameObject.transform);
			mif.transform.localPosition = new Vector2(0,0);

			mif.GetComponent<MonsterToPlace>().monster = m;
		}
	}

	/// <summary>
	/// Moves or swaps the monsters at two positions by editing monsterInPositionList. If both
	/// positions are occupied, their ids are swapped in place. If only one is occupied, its entry
	/// is removed and a new entry is added at the empty position. Example: pos 0 holds id 5 and pos
	/// 3 is empty, so m1Id is 5 and m2Id is -1; the pos 0 entry is removed, and a new entry at pos
	/// 3 with id 5 is added. If both are empty, it only logs.
	/// </summary>
	public void switchMonsterInPos(int pos1,int pos2)
	{
		MonsterInPosition m1 = getRoomSelected().getMonsterGroup().getMonsterAtPos(pos1);
		MonsterInPosition m2 = getRoomSelected().getMonsterGroup().getMonsterAtPos(pos2);

		int m1Id = -1;
		int m2Id = -1;

		if(m1 != null)
		{
			m1Id = m1.monsterId;
		}

		if(m2 != null)
		{
			m2Id = m2.monsterId;
		}

		if(m1 != null)
		{
			if(m2Id > -1)
			{
				m1.monsterId = m2Id;
			}else{
				// step 2, consider like monster is destroyed
				getRoomSelected().getMonsterGroup().monsterInPositionList.Remove(m1);
			}
		}else{
			if(m2Id > -1)
			{
				// step 1 : consider like new m1 is created
				m1 = new MonsterInPosition();
				m1.pos = pos1;
				m1.monsterId = m2Id;
				getRoomSelected().getMonsterGroup().monsterInPositionList.Add(m1);
			}
		}

		if(m2 != null)
		{
			if(m1Id > -1)
			{
				m2.monsterId = m1Id;
			}else{
				// step 2, consider like monster is destroyed
				getRoomSelected().getMonsterGroup().monsterInPositionList.Remove(m2);
			}
		}else{
			
			if(m1Id > -1)
			{
				// step 1 : consider like new m2 is created
				m2 = new MonsterInPosition();
				m2.pos = pos2;
				m2.monsterId = m1Id;
				getRoomSelected().getMonsterGroup().monsterInPositionList.Add(m2);
			}else
			{
				Debug.Log("problem in monster add position !!");
			}
			
		}


		
	}

}
