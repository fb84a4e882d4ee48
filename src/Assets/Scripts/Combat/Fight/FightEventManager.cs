/*
 * Marks one character and one monster for crumbling, preferring living fighters who are not
 * already marked. When a side has no such fighter, its whole list is used instead, dead fighters
 * included. Each side's flags are cleared before its random pick, so one fighter per side ends up
 * marked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class FightEventManager  {

	public static void chooseTheTargetsForCrumbling()
	{

		List<GameObject> knightList = new List<GameObject>();
		List<GameObject> monsterList = new List<GameObject>();

		foreach (GameObject target in FightModel.Instance.fightMain.characterObjectList) 
		{
			if(!target.GetComponent<Fighter>().targetedForCrumbling && target.GetComponent<Fighter>().isAlive())
			{
				knightList.Add(target);
			}
		}

		if(knightList.Count == 0)
		{
			knightList = FightModel.Instance.fightMain.characterObjectList;
		}


		foreach (GameObject target in FightModel.Instance.fightMain.monsterObjectList) 
		{
			if(!target.GetComponent<Fighter>().targetedForCrumbling  && target.GetComponent<Fighter>().isAlive())
			{
				monsterList.Add(target);
			}
		}


		if(monsterList.Count == 0)
		{
			monsterList = FightModel.Instance.fightMain.monsterObjectList;
		}

		// Flags are cleared only after both candidate lists are built, so the previous marks still
		// keep their holders out of this pick.
		foreach (GameObject target in FightModel.Instance.fightMain.characterObjectList) 
		{
			target.GetComponent<Fighter>().targetedForCrumbling = false;
		}

		foreach (GameObject target in FightModel.Instance.fightMain.monsterObjectList) 
		{
			target.GetComponent<Fighter>().targetedForCrumbling = false;
		}

		knightList.ElementAt(Random.Range(0,knightList.Count)).GetComponent<Fighter>().targetedForCrumbling = true;
		monsterList.ElementAt(Random.Range(0,monsterList.Count)).GetComponent<Fighter>().targetedForCrumbling = true;
	}
}
