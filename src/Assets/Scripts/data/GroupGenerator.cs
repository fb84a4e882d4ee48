/*
 * Builds random enemy groups. The constructor filters the game's monster list once into boss and
 * normal pools by admin flag, an optional id restriction (null or empty means none) and theme.
 * generateGroup then draws from those pools, and placeMonsterAtTheBestPlaceInGroup puts each
 * monster on a free slot among positions 0 to 5, preferring slots that match its placement
 * preference.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GroupGenerator {

	private List<Monster> monsterAvailableList = new List<Monster> ();

	private List<Monster> bossAvailableList = new List<Monster> ();

	public GroupGenerator (int forcedTheme, List<int> restrictionList = null) {

		foreach (Monster monster in GameModel.Instance.monsterList) {
			if (monster.adminOnly) {
				continue;
			}

			if (restrictionList != null && restrictionList.Count > 0 && !restrictionList.Contains (monster.monsterId)) {
				continue;
			}

			// Theme 0 accepts every monster and a positive theme must match exactly. A negative
			// theme accepts any linkedTheme up to its absolute value, so -3 accepts monsters whose
			// linkedTheme is 3 or less.
			bool themeAccepted = forcedTheme == 0
				|| monster.linkedTheme == forcedTheme
				|| (forcedTheme < 0 && monster.linkedTheme <= Mathf.Abs (forcedTheme));

			if (!themeAccepted) {
				continue;
			}

			if (monster.isABoss) {
				bossAvailableList.Add (monster);
			} else {
				monsterAvailableList.Add (monster);
			}
		}

		if (monsterAvailableList.Count == 0) {
			Debug.LogError ("No monster available for theme : " + forcedTheme);
		}
	}

	public Group generateGroup (bool hasABoss, int maxThreatAuthorized) {

		Group group = new Group ();
		int security = 0;

		// The 25-pass counter ends loops where draws cannot raise the threat, such as when the
		// monster pool is empty.
		while (group.getTotalThreat () < maxThreatAuthorized && group.monsterInPositionList.Count < 6 && security < 25) {
			security++;

			if (hasABoss && bossAvailableList.Count > 0 && !group.hasABoss ()) {
				Monster boss = bossAvailableList.ElementAt (UnityEngine.Random.Range (0, bossAvailableList.Count));
				placeMonsterAtTheBestPlaceInGroup (boss, group);
			} else if (monsterAvailableList.Count == 0) {
				Debug.Log ("Monster available list is empty");
			} else {
				Monster monster = monsterAvailableList.ElementAt (UnityEngine.Random.Range (0, monsterAvailableList.Count));
				placeMonsterAtTheBestPlaceInGroup (monster, group);
			}
		}

		if (security >= 20) {
			Debug.Log ("error, security reach for generate group");
		}

		return group;
	}

	public void placeMonsterAtTheBestPlaceInGroup (Monster monster, Group group) {

		List<int> freePositions = getFreePosition (group.getBusyPositions ());

		if (freePositions.Count == 0) {
			return;
		}

		// Only preferred slots that are still free are kept. If none are left, any free slot is
		// used, so a FRONT monster with 0, 2 and 4 taken goes to 1, 3 or 5.
		List<int> candidatePositions = getFreeAndPreferedPositionList (monster.placementPreference, freePositions);

		if (candidatePositions.Count == 0) {
			candidatePositions = freePositions;
		}

		MonsterInPosition monsterInPosition = new MonsterInPosition ();
		monsterInPosition.monsterId = monster.monsterId;
		monsterInPosition.pos = candidatePositions.ElementAt (UnityEngine.Random.Range (0, candidatePositions.Count));
		group.monsterInPositionList.Add (monsterInPosition);
	}

	public List<int> getFreePosition (List<int> busyPositions) {

		List<int> freePositions = new List<int> ();

		foreach (int position in Enumerable.Range (0, 6)) {
			if (!busyPositions.Contains (position)) {
				freePositions.Add (position);
			}
		}

		return freePositions;
	}

	public List<int> getFreeAndPreferedPositionList (PlacementPreference placementPreference, List<int> freePositionList) {

		List<int> preferedFreePositions = new List<int> ();

		foreach (int position in getPositionForPlacementPreference (placementPreference)) {
			if (freePositionList.Contains (position)) {
				preferedFreePositions.Add (position);
			}
		}

		return preferedFreePositions;
	}

	/// <summary>
	/// FRONT maps to the even slots 0, 2, 4 and BACK to the odd slots 1, 3, 5. Any value other than
	/// these and NONE gives an empty list, which makes the caller fall back to every free slot.
	/// </summary>
	public List<int> getPositionForPlacementPreference (PlacementPreference placementPreference) {

		List<int> positions = new List<int> ();

		switch (placementPreference) {
		case PlacementPreference.NONE:
			return Enumerable.Range (0, 6).ToList ();
		case PlacementPreference.FRONT:
			positions.Add (0);
			positions.Add (2);
			positions.Add (4);
			break;
		case PlacementPreference.BACK:
			positions.Add (1);
			positions.Add (3);
			positions.Add (5);
			break;
		}

		return positions;
	}
}
