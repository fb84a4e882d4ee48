/*
 * Data shapes for behaviour tuning: PriorityChange pairs a condition and its threshold with a
 * priority bonus. IABehaviourList wraps the list so it is written as a single JSON object.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PriorityChange {
	public int priorityBonus;
	public PriorityCondition condition;
	public int conditionValue;
}

public class IABehaviourList {
	public List<IABehaviour> list;
}

/// <summary>
/// Dropdown option indexes follow this declaration order, so inserting or reordering members
/// changes which condition an index maps to.
/// </summary>
public enum PriorityCondition {
	NONE,
	HP_MORE_THAN,
	HP_LESS_THAN,
	SHIELD_MORE_THAN,
	SHIELD_LESS_THAN,
	STATUS,
	NOT_STATUS,
	MONEY_MORE_THAN,
	LESS_THAN_POURCENT_HP,
	MORE_THAN_POURCENT_HP,
	MONSTER_IN_FRONT_OF_HIM,
	MONSTER_BEHIND_HIM,
	MONSTERS_LESS_OR_EQUAL,
	MONSTERS_MORE_OR_EQUAL,
	CHARACTERS_LESS_OR_EQUAL,
	CHARACTERS_MORE_OR_EQUAL,
	LAUNCHER_AT_POS
}
