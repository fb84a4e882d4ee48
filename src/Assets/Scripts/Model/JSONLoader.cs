/*
 * Loads the game's static data from JSON text assets under Resources and maps it with LitJson.
 * Load throws FileNotFoundException when an asset is absent, while OpenFile returns null. The
 * quest loaders use that null to probe numbered files. Most lists come from a wrapper object whose
 * list field is returned, and crafters get their recipes attached after both files are read.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

public class JSONLoader
{
	private const string QUEST_PATH = "jsons/quests/quest-";
	private const string HEROIC_QUEST_PATH = "jsons/heroic_quests/quest-";

	/// <summary>
	/// Resources.Load takes a path relative to a Resources folder, without the file extension; null
	/// here means there is no such asset.
	/// </summary>
	public static string OpenFile(string path)
	{
		TextAsset file = Resources.Load<TextAsset>(path);
		if (file == null) {
			return null;
		}
		return file.text;
	}

	private static T Load<T>(string path)
	{
		string json = OpenFile(path);
		if (json == null) {
			throw new FileNotFoundException("game data not found : Resources/" + path);
		}
		return JsonMapper.ToObject<T>(json);
	}

	public static List<Classe> LoadClasses()
	{
		return Load<List<Classe>>("jsons/classes");
	}

	public static List<Talent> LoadTalents(string className)
	{
		return Load<TalentList>("jsons/talents/" + className).talentList;
	}

	public static List<Spell> LoadSpells()
	{
		return Load<SpellList>("jsons/spells").spellList;
	}

	public static List<Effect> LoadEffects()
	{
		return Load<List<Effect>>("jsons/effects");
	}

	public static List<IABehaviour> LoadIABehaviourList()
	{
		return Load<IABehaviourList>("jsons/ia_behaviours").list;
	}

	public static List<Skill> LoadSkills()
	{
		return Load<SkillList>("jsons/skills").skillList;
	}

	public static List<Item> LoadItems()
	{
		return Load<ItemList>("jsons/items").itemList;
	}

	public static List<Group> LoadGroups()
	{
		return Load<GroupList>("jsons/groups").groupList;
	}

	public static List<Monster> LoadMonsters()
	{
		return Load<MonsterList>("jsons/monsters").monsterList;
	}

	public static List<Trap> loadTraps()
	{
		return Load<TrapList>("jsons/traps").trapList;
	}

	public static List<RoomType> LoadRoomTypes()
	{
		return Load<RoomTypeList>("jsons/room_types").roomTypeList;
	}

	public static List<InspectableElement> LoadInspectableElements()
	{
		return Load<InspectableElementList>("jsons/inspectable_elements").inspectableElementList;
	}

	public static List<Achievement> loadAchievements()
	{
		return Load<List<Achievement>>("jsons/achievements");
	}

	public static List<Crafter> loadCrafters()
	{
		List<Crafter> crafterList = Load<List<Crafter>>("jsons/crafters");
		// Each recipe is added, in file order, to every crafter whose id equals its crafterId. A
		// recipe goes to no crafter if none matches, and to several if ids repeat.
		foreach (Recipe recipe in Load<RecipeList>("jsons/recipes").recipeList) {
			foreach (Crafter crafter in crafterList) {
				if (crafter.id == recipe.crafterId) {
					crafter.recipeList.Add(recipe);
				}
			}
		}
		return crafterList;
	}

	public static List<string> loadUsablePNJ()
	{
		return Load<UsablePNJList>("jsons/usable_pnj").usablePNJList;
	}

	public static List<Quest> LoadQuests()
	{
		List<Quest> questList = new List<Quest>();
		// Counts up from quest-0 and stops at the first missing number, so a gap hides every later
		// file. For example, quest-0, quest-1 and quest-3 yield two quests.
		for (int number = 0; OpenFile(QUEST_PATH + number) != null; number++) {
			questList.Add(Load<Quest>(QUEST_PATH + number));
		}
		return questList;
	}

	public static List<Quest> LoadHeroicQuests()
	{
		List<Quest> questList = new List<Quest>();
		// Walks the regular quest numbers, not the heroic ones. Heroic quest n is loaded only if
		// quest-n and every lower regular quest exist.
		for (int number = 0; OpenFile(QUEST_PATH + number) != null; number++) {
			if (OpenFile(HEROIC_QUEST_PATH + number) != null) {
				questList.Add(LoadHeroicQuest(number));
			}
		}
		return questList;
	}

	public static Quest LoadHeroicQuest(int questId)
	{
		return Load<Quest>(HEROIC_QUEST_PATH + questId);
	}
}
