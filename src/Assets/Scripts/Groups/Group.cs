/*
 * Holds a fight group: monsters placed in slots 0 to 5 plus dialog and event data. Adding through
 * addMonsterAtPos keeps at most one entry per slot, while threat and boss checks resolve each
 * monsterId by index into GameModel's monster catalogue. clean returns the group to its base
 * roster by dropping reinforcements and undoing transformations.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class Group
{
	public Group ()
	{
		monsterInPositionList = new List<MonsterInPosition>();
	}

	#region PROPERTIES
	public int id {
		get;
		set;
	}
	
	public string desc {
		get;
		set;
	}
	public List<MonsterInPosition> monsterInPositionList {
		get;
		set;
	}

	public Dialog dialog {
		get;
		set;
	}
	public Group groupIfDialogFinished {
		get;
		set;
	}
	#endregion

	public bool hasHeroicKey;

	public FightEventType fightEventType;

	// obj to apply to every monster in this group
	[XmlIgnore]
	public List<Effect> effectToApplyToGroup;

	public override string ToString ()
	{
		string log="Group with ";
		if (monsterInPositionList != null) {
			log += monsterInPositionList.Count + " monsters : ";
			foreach (MonsterInPosition mip in monsterInPositionList){
				log+=mip.ToString();
			}
		}else{ 
			return "No monster in this group"; 
		}
		return log;
	}
	
	/// <summary>
	/// Removals are collected first because changing a List inside its own foreach throws.
	/// Transformed entries are replaced by their monsterBeforeTransformation at the end of the
	/// list, so list order can change.
	/// </summary>
	public void clean(){
		hasHeroicKey = false;
		if (monsterInPositionList == null) {
			return;
		}
		List<MonsterInPosition> mipToRemove = new List<MonsterInPosition>();
		foreach (MonsterInPosition mip in monsterInPositionList) {
			if (mip.isReinforcement){
				mipToRemove.Add(mip);
			}
		}
		if (mipToRemove.Count > 0) {
			Debug.Log("remove " + mipToRemove.Count + "old reinforcement in this group");
		}
		foreach (MonsterInPosition mip in mipToRemove){
			monsterInPositionList.Remove(mip);
		}

		List<MonsterInPosition> mipInTransformationList = new List<MonsterInPosition>(); 
		foreach (MonsterInPosition mip in monsterInPositionList){
			if (mip.monsterBeforeTransformation != null){
				mipInTransformationList.Add(mip);
			}
		}
		foreach (MonsterInPosition mip in mipInTransformationList){
			monsterInPositionList.Remove(mip);
			monsterInPositionList.Add(mip.monsterBeforeTransformation);
		}
	}

	public MonsterInPosition getMonsterAtPos(int pos){
		foreach (MonsterInPosition monsterInPosition in monsterInPositionList) {
			if (monsterInPosition.pos == pos)
			{
				return monsterInPosition;
			}
		}
		return null;
	}

	public void addMonsterAtPos(Monster monster, int pos){
		addMonsterAtPos(monster.monsterId, pos);
	}
	
	/// <summary>
	/// An occupied slot only gets its monsterId replaced and keeps its other data; otherwise a new
	/// entry is appended.
	/// </summary>
	public void addMonsterAtPos(int monsterId, int pos){
		MonsterInPosition monsterInPos = getMonsterAtPos(pos);
		if (monsterInPos != null) {
			monsterInPos.monsterId = monsterId;
			return;
		}
		MonsterInPosition monster = new MonsterInPosition();
		monster.monsterId = monsterId;
		monster.pos = pos;
		monsterInPositionList.Add(monster);
	}

	public void removeMonsterAtPos(int pos){
		if (getMonsterAtPos(pos) != null){
			monsterInPositionList.Remove(getMonsterAtPos(pos));
		}
	}
	
	
	/// <summary>
	/// Uses monsterId as an index into the catalogue, so ids must match list positions; an
	/// out-of-range id throws.
	/// </summary>
	public bool hasABoss(){
		foreach (MonsterInPosition monsterInPosition in monsterInPositionList) {
			if (GameModel.Instance.monsterList.ElementAt(monsterInPosition.monsterId).isABoss) {
				return true;
			}
		}
		return false;
	}

	public int getTotalThreat(){
		int threat = 0;
		foreach (MonsterInPosition monsterInPosition in monsterInPositionList) {
			threat += GameModel.Instance.monsterList.ElementAt(monsterInPosition.monsterId).threat;
		}
		return threat;
	}

	public List<int> getBusyPositions(){
		List<int> busyPosList = new List<int>();
		foreach (MonsterInPosition mip in monsterInPositionList) {
			busyPosList.Add(mip.pos);
		}
		return busyPosList;
	}

	/// <summary>
	/// True when both slots of any pair (0,1), (2,3) or (4,5) are occupied.
	/// </summary>
	public bool hasMonsterInLines(){
		List<int> busyPos = this.getBusyPositions();
		if (busyPos.Contains(0) && busyPos.Contains(1)) {
			return true;
		} else if (busyPos.Contains(2) && busyPos.Contains(3)){
			return true;
		} else if (busyPos.Contains(4) && busyPos.Contains(5)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shuffles slots 0 to 5 and sends each old slot to the shuffled value at that index, e.g.
	/// shuffled [3,0,5,1,4,2] moves slot 2 to 5. Being a permutation, distinct slots stay distinct;
	/// only monsterId and position go into the new group, and a slot outside 0 to 5 throws.
	/// </summary>
	public Group randomizeAllPosition(){
		Group groupRandomize = new Group();
		
		List<int> posNotAlreadyPicked = new List<int>();
		for (int i=0; i<6;i++){
			posNotAlreadyPicked.Add(i);
		}
		Utils.Shuffle(posNotAlreadyPicked);
		foreach (MonsterInPosition mip in monsterInPositionList) {
			int randomPos = posNotAlreadyPicked.ElementAt(mip.pos);
			groupRandomize.addMonsterAtPos(mip.monsterId, randomPos);
		}
		return groupRandomize;
	}
}
