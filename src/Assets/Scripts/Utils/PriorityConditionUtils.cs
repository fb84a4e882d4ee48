/*
 * Computes an AI spell's priority: the spell's base priority plus the bonus of each IABehaviour
 * entry for that spell whose condition holds. Conditions are checked against the launcher and the
 * current monster and character lists. They cover launcher life percentage, the number of living
 * monsters or characters, and launcher position. Two helpers check for a living monster in the
 * slot directly in front of or behind a position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PriorityConditionUtils {

	/// <summary>
	/// Scans the whole behaviour list on each call, and every entry for the spell is added, so
	/// several can apply together.
	/// </summary>
	public static List<PriorityChange> getPriorityChangeListForSpell(int spellId) {
		List<PriorityChange> priorityChangeList = new List<PriorityChange>();
		foreach (IABehaviour behaviour in GameModel.Instance.IABehaviourList) {
			if (behaviour.spellId == spellId) {
				priorityChangeList.Add (behaviour.priorityChange);
			}
		}
		return priorityChangeList;
	}	

	public static int getPriorityOfSpell(Spell spell, Fighter launcher, List<GameObject> monsterList, List<GameObject> characterList) {
		List<PriorityChange> priorityChangeList = getPriorityChangeListForSpell (spell.spellId);
		if (priorityChangeList.Count == 0) {
			return spell.priority;
		}
		// E.g. base 10 with matching changes of +5 and -3 gives 12.
		int priority = spell.priority;
		foreach (PriorityChange priorityChange in priorityChangeList) {
			if (isConditionRespected(priorityChange.condition, priorityChange.conditionValue, launcher, monsterList, characterList)) {
				Debug.Log ("Spell : " + spell.name + " has condition : " + priorityChange.condition + " respected for value : " + priorityChange.conditionValue + " add " + priorityChange.priorityBonus);
				priority += priorityChange.priorityBonus;
			}
		}
		return priority;
	}

	public static bool isConditionRespected(PriorityCondition condition, int conditionValue, Fighter launcher, List<GameObject> monsterList , List<GameObject> characterList) {
		switch (condition) {
		case PriorityCondition.LESS_THAN_POURCENT_HP:
			// Uses integer math, e.g. 25 life of 120 gives 2500 / 120 = 20, so a threshold of 20
			// passes.
			return launcher.getFighter().life*100 / launcher.getFighter().maxLife <= conditionValue;
		case PriorityCondition.MORE_THAN_POURCENT_HP:
			return launcher.getFighter().life*100 / launcher.getFighter().maxLife >= conditionValue;
		// These two conditions return false whatever the lists contain.
		case PriorityCondition.MONSTER_IN_FRONT_OF_HIM:
			return false;
		case PriorityCondition.MONSTER_BEHIND_HIM:
			return false;
		case PriorityCondition.MONSTERS_LESS_OR_EQUAL:
			return getNumberOfFighterAlive(monsterList) <= conditionValue;
		case PriorityCondition.MONSTERS_MORE_OR_EQUAL:
			return getNumberOfFighterAlive(monsterList) >= conditionValue;
		case PriorityCondition.CHARACTERS_LESS_OR_EQUAL:
			return getNumberOfFighterAlive(characterList) <= conditionValue;
		case PriorityCondition.CHARACTERS_MORE_OR_EQUAL:
			return getNumberOfFighterAlive(characterList) >= conditionValue;
		case PriorityCondition.LAUNCHER_AT_POS:
			return launcher.position == conditionValue;
		default:
			// An unhandled condition is logged and then treated as respected, so its bonus still
			// applies.
			Debug.LogError ("Priority condition not implemented : " + condition);
			break;
		}
		return true;
	}

	public static int getNumberOfFighterAlive(List<GameObject> fighterList) {
		int result = 0;
		foreach (GameObject go in fighterList) {
			// A fighter counts as alive only with a non-null getFighter() and life above zero.
			if (go.GetComponent<Fighter>().getFighter() != null && go.GetComponent<Fighter>().getFighter().life > 0) {
				result++; 
			}
		}
		return result;
	}

	/// <summary>
	/// Behind the front-line check, only the slot at position minus one is examined, e.g. launcher
	/// 3 looks for a living monster at 2.
	/// </summary>
	public static bool hasAMonsterInFrontOfHim(int launcherPosition , List<GameObject> monsterList) {
		if (TargetingUtil.isFrontLinePosition (launcherPosition)) { // front line launcher has no one in front of him.
			return false;
		}
		int positionWhoCouldBeInFront = launcherPosition - 1;
		foreach(GameObject monsterGo in monsterList) {
			if (monsterGo.GetComponent<Fighter>().getFighter() != null && monsterGo.GetComponent<Fighter>().getFighter().life > 0) {
				if (monsterGo.GetComponent<Fighter>().position == positionWhoCouldBeInFront) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only position plus one is examined, e.g. launcher 2 looks for a living monster at 3.
	/// </summary>
	public static bool hasAMonsterBehindHim(int launcherPosition , List<GameObject> monsterList) {
		if (TargetingUtil.isBackLinePosition (launcherPosition)) { // back line launcher has no one behind him.
			return false;
		}
		int positionWhoCouldBeBehind = launcherPosition + 1;
		foreach(GameObject monsterGo in monsterList) {
			if (monsterGo.GetComponent<Fighter>().getFighter() != null && monsterGo.GetComponent<Fighter>().getFighter().life > 0) {
				if (monsterGo.GetComponent<Fighter>().position == positionWhoCouldBeBehind) {
					return true;
				}
			}
		}
		return false;
	}
}
