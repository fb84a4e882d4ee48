/*
 * Decides whether a bonus challenge is met from the counters and room lists in DungeonModel. Every
 * challenge is false when no dungeon is loaded, and an unlisted challenge logs an error and is
 * false.
 */
using UnityEngine;

public class BonusChallengeValidator   {

	public static bool doesPlayerHasSuccessBonus(BonusChallenge bonusChallenge) {

		if (DungeonModel.Instance.dungeon == null) {
			return false;
		}

		switch (bonusChallenge) {
		case BonusChallenge.MAX_POTION_3:
			return hasUsedPotions (3);
		case BonusChallenge.NO_POTION:
			return hasUsedPotions (0);
		case BonusChallenge.NO_DEATH:
			return noDeath ();
		case BonusChallenge.EXPLORED_100_POURCENT:
			return dungeonFullExplored ();
		case BonusChallenge.ALL_ES_INSPECTED:
			return allSecondaryEventInspected ();
		case BonusChallenge.NO_TRAP_ACTIVATED:
			return noTrapActivated ();
		case BonusChallenge.ALL_MONSTERS_DEAD:
			return allMonstersDead ();
		case BonusChallenge.NO_SKILL_USED:
			return hasUsedSkills(0);
		case BonusChallenge.MAX_SKILL_3:
			return hasUsedSkills(3);
		default:
			Debug.LogError ("succes type not defined !!");
			return false;
		}

	}

	/// <summary>
	/// True when uses are at most the cap: with 2 potions used, MAX_POTION_3 passes and NO_POTION
	/// fails. hasUsedSkills works the same way.
	/// </summary>
	public static bool hasUsedPotions(int potionNumber) {
		return DungeonModel.Instance.numberOfPotionUsed <= potionNumber;
	}

	public static bool noDeath() {

		var result = true;
		foreach (var warrior in DungeonModel.Instance.team.warriorList) {
			// A single warrior at 0 life or below fails the challenge.
			if (warrior.life <= 0) {
				result = false;
			}
		}
		return result;
	}

	public static bool dungeonFullExplored() {
		// Compares counts only, so it holds once as many indices are visited as there are rooms.
		return DungeonModel.Instance.visitedRoomIndex.Count >= DungeonModel.Instance.dungeon.roomList.Count;
	}

	public static bool allSecondaryEventInspected() {

		var dungeon = DungeonModel.Instance.dungeon;
		
		foreach (var room in dungeon.roomList) {
			// Each room with a secondary event must have its index in cleanedRoomIndex, and a
			// dungeon without such rooms passes; allMonstersDead does the same for rooms with a
			// group.
			if (room.hasSecondaryEvent()) {
				var i = dungeon.roomList.IndexOf(room);
				if (!DungeonModel.Instance.cleanedRoomIndex.Contains(i)) {
					return false;
				}
			} 
		}
		return true;
	}

	public static bool noTrapActivated() {
		return DungeonModel.Instance.numberOfTrapTriggered == 0;
	}

	public static bool allMonstersDead() {
		
		var dungeon = DungeonModel.Instance.dungeon;
		
		foreach (var room in dungeon.roomList) {
			if (room.hasAGroup()) {
				var i = dungeon.roomList.IndexOf(room);
				if (!DungeonModel.Instance.cleanedRoomIndex.Contains(i)) {
					return false;
				}
			} 
		}
		return true;
	}

	public static bool hasUsedSkills(int numberUseOfSkillsMas) {
		return DungeonModel.Instance.numberOfSkillsUsed <= numberUseOfSkillsMas;
	}

}
