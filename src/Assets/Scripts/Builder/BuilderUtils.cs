/*
 * Works out dungeon-builder limits from building levels. The level table is read once from a JSON
 * resource into a cached private class. A building's level counts the required quests that the
 * player's campaign has reached. The parameterless getters feed the current level of the matching
 * building into the per-level lookups.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class BuilderUtils
{
	private class BuildingLevels
	{
		public Dictionary<BuildingType, List<int>> questRequiredByBuilding;
		public List<int> maxRoomsByLevel;
		public List<int> maxThreatByLevel;
		public List<int> maxTrapsByLevel;
	}

	private const string BUILDINGS_PATH = "jsons/buildings";
	/// <summary>
	/// Stays null until the first getLevels call, and after that it is reused for the rest of the
	/// run.
	/// </summary>
	private static BuildingLevels levels;

	private static BuildingLevels getLevels()
	{
		if (levels == null) {
			string json = JSONLoader.OpenFile(BUILDINGS_PATH);
			if (json == null) {
				throw new FileNotFoundException("game data not found : Resources/" + BUILDINGS_PATH);
			}
			// JsonMapper fills the fields of BuildingLevels by their names.
			levels = JsonMapper.ToObject<BuildingLevels>(json);
		}
		return levels;
	}

	// a building gains a level each time the player's campaign reaches the quest it requires; a dungeon read with the
	// save (the online profile's) is made before the player is there
	public static int getCurrentLevelOfBuilding(BuildingType buildingType)
	{
		int level = 0;
		Player player = PlayerModel.Instance.player;
		// A building missing from the table makes the dictionary lookup throw.
		foreach (int questRequired in getLevels().questRequiredByBuilding[buildingType]) {
			if (player != null && player.currentQuestNumber >= questRequired) {
				level++;
			}
		}
		// The result is at least 1, so a null player or one below every required quest gets level
		// 1. With required quests [1, 10, 25] and current quest 12, the level is 2.
		return Mathf.Max(1, level);
	}

	private static int valueAtLevel(List<int> valueByLevel, int level)
	{
		// The level is clamped to 1..Count, then one is taken away for the index: level 0 reads
		// entry 0, and level 9 on a five-entry list reads entry 4. An empty list makes Clamp
		// throw, because its minimum would exceed its maximum.
		return valueByLevel[System.Math.Clamp(level, 1, valueByLevel.Count) - 1];
	}

	public static int getMaximumRoomNumber(int level)
	{
		return valueAtLevel(getLevels().maxRoomsByLevel, level);
	}

	public static int getMaximumRoomNumber()
	{
		return getMaximumRoomNumber(getCurrentLevelOfBuilding(BuildingType.ARCHITECT));
	}

	public static int getMaximumThreat(int level)
	{
		return valueAtLevel(getLevels().maxThreatByLevel, level);
	}

	public static int getMaximumThreat()
	{
		return getMaximumThreat(getCurrentLevelOfBuilding(BuildingType.BESTIARY));
	}

	public static int getAvailableTraps(int level)
	{
		return valueAtLevel(getLevels().maxTrapsByLevel, level);
	}

	public static int getAvailableTraps()
	{
		return getAvailableTraps(getCurrentLevelOfBuilding(BuildingType.ENGINEER));
	}
}
