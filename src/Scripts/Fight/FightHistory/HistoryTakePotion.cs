/*
 * Marks a history turn as a potion use and stores who used which item.
 */
using UnityEngine;

public class HistoryTakePotion : FightHistoryTurn
{
	public HistoryTakePotion(Fighter launcher, Item potion) {
		takePotion = true;
		this.launcher = launcher;
		potionUsed = potion;
	}
}
