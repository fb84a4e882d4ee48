/*
 * Decides which monsters can be targeted on a six-slot board, with even positions in the front
 * line and odd ones in the back line. Every active front-line monster is a target. A back-line
 * monster is excluded when some active monster's position blocks the launcher's position,
 * according to getpositionBlockedListBy. The blocking positions are recorded on the target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TargetingUtil {

	public static List<GameObject> getPossibleTargetWithFrontCalculation(CharInFight launcher , List<GameObject> targetList) { // support only 3v3 fight and 1 PJ 

		List<GameObject> possibleTargetList = new List<GameObject> ();
		foreach (GameObject target in targetList) {
			if (!target.activeSelf) {
				continue;
			} // no need to check dead guys
			MonsterInFight monsterInFight = target.GetComponent<MonsterInFight> ();
			int targetPosition = monsterInFight.position;
			// Reset for each target on every call, so it lists only this call's blockers.
			monsterInFight.listOfMonsterWhichProtectHim = new List<int>();
			if (isFrontLinePosition (targetPosition)) {
				possibleTargetList.Add (target);
				continue;
			} else {
				bool canBeTarget = true;
				foreach (GameObject target2 in targetList) {
					if (!target2.activeSelf) {
						continue;
					} // no need to check dead guys
					int target2Position = target2.GetComponent<MonsterInFight> ().position;
					// Blocking depends on the launcher's position, e.g. a target at 1 with a
					// monster at 0 is blocked for launchers at 0 or 1.
					if (getpositionBlockedListBy (target2Position, targetPosition).Contains (launcher.position)) {
						canBeTarget = false;
						monsterInFight.listOfMonsterWhichProtectHim.Add(target2Position);
					}
				}
				if (canBeTarget) {
					possibleTargetList.Add (target);	
				}
			}
		}
		return possibleTargetList;
	}

	/// <summary>
	/// Blocking table: target 1 is shielded by 0 for launcher positions 0 and 1 and by 2 for 3 and
	/// 4. Target 3 is shielded by 2 for 0 through 4. Target 5 is shielded by 2 for 0 and 1 and by 4
	/// for 3 and 4. Any other pair returns an empty list, meaning no block.
	/// </summary>
	public static List<int> getpositionBlockedListBy(int monsterWhichProtect , int targetPosition) {
		List<int> result = new List<int> ();
		switch (targetPosition) {
		case 1: // 1
			switch (monsterWhichProtect) {
			case 0:
				result.Add (0);result.Add (1);
				break;
			case 2:
				result.Add (3);result.Add (4);
				break;
			}
			break;
		case 3: // 3
			if (monsterWhichProtect == 2) {
				result.Add (0);
				result.Add (1);
				result.Add (2);
				result.Add (3);
				result.Add (4);
			}
			else
				break;
			break;
		case 5: //5
			switch (monsterWhichProtect) {
			case 2:
				result.Add (0);result.Add (1);
				break;
			case 4:
				result.Add (3);result.Add (4);
				break;
			}
			break;
		}
		return result;
	}

	public static bool isFrontLinePosition(int position) {
		return position == 0 || position == 2 || position == 4;
	}

	public static bool isBackLinePosition(int position) {
		return position == 1 || position == 3 || position == 5;
	}

}
