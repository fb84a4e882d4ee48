/*
 * Holds the game's static data, read from JSON through JSONLoader, in one shared model that is
 * created the first time Instance is read. The constructor runs Preload, which loads classes,
 * talents, spells, effects, AI behaviours, skills, items, groups, monsters, traps, room types,
 * inspectable elements, achievements, crafters and usable PNJ, and builds dungeon themes by
 * probing sprite resources. Quests are loaded at construction unless lightLoading was set first;
 * otherwise GetQuestList loads them on first request. Lookups scan the loaded lists, while heroic
 * quests are read from JSONLoader on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameModel
{

    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static GameModel instance = null;

    /// <summary>
    /// Read only by the constructor, so it must be set before the first Instance access to defer
    /// quest loading to GetQuestList.
    /// </summary>
    public static bool lightLoading = false;
    /// <summary>
    /// When true, each loading step logs its name and the constructor also logs the counts from
    /// DisplayModel.
    /// </summary>
    private bool DEBUG_MODE_ENABLE = false;
	
    public List<Classe> classeList;
    public List<Spell> spellList;
    public List<Effect> effectList;
    public List<IABehaviour> IABehaviourList;
    public List<Skill> skillList;

    private List<Talent> talentList;
    private List<Item> itemList;

    public List<Group> groupList;
    public List<Monster> monsterList;
    public List<Trap> trapList;
    private List<Quest> questList;

    public int maxRoomType = 15;
    public List<DungeonTheme> dungeonThemeList;
    public List<RoomType> roomTypeList;

    public List<InspectableElement> inspectableElementList;

    public List<Achievement> achievementList;

    public List<Crafter> crafterList;

    public List<string> usablePNJ;
    
    /// <summary>
    /// Construction start time; the constructor and FullLoad log the seconds elapsed since then.
    /// </summary>
    DateTime begin;

    private GameModel()
    {
        this.begin = DateTime.UtcNow;
        this.Preload();
        if (lightLoading == false)
        {
            this.FullLoad();
        }
        if (this.DEBUG_MODE_ENABLE)
        {
            this.DisplayModel();
        }
        double totalSeconds = (DateTime.UtcNow - begin).TotalSeconds;
        Debug.Log("end initialization = " + totalSeconds);
    }

    public static GameModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameModel();
            }
            return instance;
        }
    }

    public void Initialize(){
    }
	
    public void Preload()
    {
        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize JSON");
        }
        this.classeList = JSONLoader.LoadClasses();
        // Talents are loaded per class by class name, so classeList must be filled first. Each
        // talent is tagged with its owner's classeId and name.
        this.talentList = new List<Talent>();
        foreach(Classe classe in this.classeList){
            if (this.DEBUG_MODE_ENABLE){
                Debug.Log("initialize talents : " + classe.name);
            }
            List<Talent> talClasseList = JSONLoader.LoadTalents(classe.name);
            foreach (Talent talClasse in talClasseList){
                talClasse.linkToChar = classe.classeId;
                talClasse.charNameForPicturePath = classe.name;
                this.talentList.Add(talClasse);
            }
        }
        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize spells");
        }
        this.spellList = JSONLoader.LoadSpells();
        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize effect");
        }
        this.effectList = JSONLoader.LoadEffects();
        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize IABehaviourList");
        }
        this.IABehaviourList = JSONLoader.LoadIABehaviourList();
        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize skills");
        }
        this.skillList = JSONLoader.LoadSkills();

        this.itemList = JSONLoader.LoadItems();
        this.groupList = JSONLoader.LoadGroups();
        this.monsterList = JSONLoader.LoadMonsters();

        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize traps");
        }
        this.trapList = JSONLoader.loadTraps();

        this.roomTypeList = JSONLoader.LoadRoomTypes();
        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize themes");
        }
        this.dungeonThemeList = new List<DungeonTheme>();
        this.loadThemeList();

        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize inspectable elements");
        }
        this.inspectableElementList = JSONLoader.LoadInspectableElements();

        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize achievements");
        }

        this.achievementList = JSONLoader.loadAchievements();

        double totalSeconds = (DateTime.UtcNow - begin).TotalSeconds;

        this.crafterList = JSONLoader.loadCrafters();
        this.usablePNJ = JSONLoader.loadUsablePNJ();

    }

    public void FullLoad()
    {
        if (this.DEBUG_MODE_ENABLE){
            Debug.Log("initialize quests");
        }
        this.questList = JSONLoader.LoadQuests();
        double totalSeconds = (DateTime.UtcNow - begin).TotalSeconds;
        Debug.Log("quests = " + totalSeconds);
    }

    /// <summary>
    /// Covers the lightLoading case: quests are loaded on the first request, and the same list is
    /// returned afterwards.
    /// </summary>
    public List<Quest> GetQuestList()
    {
        if (this.questList == null)
        {
            this.FullLoad();
        }
        return this.questList;
    }

    public void DisplayModel()
    {
        Debug.Log(" ----- Model -----");
        Debug.Log("classes = " + this.classeList.Count);
        Debug.Log("items = " + this.itemList.Count);
        Debug.Log("groups = " + this.groupList.Count);
        Debug.Log("monsters = " + this.monsterList.Count);
        Debug.Log("traps = " + this.trapList.Count);
        Debug.Log("quests = " + this.questList.Count);
        Debug.Log("roomtypes = " + this.roomTypeList.Count);
        Debug.Log("crafters = " + this.crafterList.Count);
    }

    /// <summary>
    /// Builds one DungeonTheme per sprites/mapping/theme_N folder by loading room_R_I sprites in
    /// order until one is missing, and records how many images each room type R has. Example:
    /// theme_1 holding room_0_1, room_0_2 and room_1_1 gives counts [2, 1, 0]; the final 0 comes
    /// from the missing room_2_1, which closes the theme. A missing theme_2/room_0_1 then ends the
    /// scan.
    /// </summary>
    public void loadThemeList()
    {
        DungeonTheme theme = new DungeonTheme();
        bool allDone = false;
        int themeId = 1;
        int roomTypeId = 0;
        int imageId = 1;

        // Hard cap on sprite loads. Once it is passed, the loop finishes its current step and
        // stops, and a theme still being scanned is not added.
        int maxIt = 1500;
        int currentIt = 0;

        while (!allDone) {

            currentIt++;
            if(currentIt > maxIt){
                allDone = true;
            }

            string actualImagePath = "sprites/mapping/theme_"+themeId+"/room_"+roomTypeId+"_"+imageId;
            Sprite spriteToLoad = Resources.Load<Sprite>(actualImagePath);
            if(spriteToLoad == null){
                // With no first image for room type 0, there are no more themes.
                if (roomTypeId==0 && imageId == 1) {
                    allDone = true;
                } else if(imageId == 1){
                    theme.numberOfAvailableRoomType.Add(imageId-1);
                    this.dungeonThemeList.Add(theme);
                    theme = new DungeonTheme();
                    themeId++;
                    roomTypeId = 0;
                } else {
                    theme.numberOfAvailableRoomType.Add(imageId-1);
                    roomTypeId++;
                    imageId = 1;
                }
            } else {
                imageId++;
            }
        }
    }

    /// <summary>
    /// Id 0 returns null without logging. Other ids are found by a linear scan; an unknown id logs
    /// an error and returns null.
    /// </summary>
    public Item getItem(int itemId)
    {
        if (itemId == 0){
            return null;
        }
        foreach (Item item in this.itemList)
        {
            if (item.item_id == itemId)
            {
                return item;
            }
        }
        Debug.LogError("ERROR, item id : " + itemId + " not exist");
        return null;
    }

    /// <summary>
    /// Returns the model's own list rather than a copy, so changes made by a caller affect every
    /// later lookup.
    /// </summary>
    public List<Item> getAllItems(){
        return this.itemList;
    }
	
	public List<Item> getAllItemByType(int itemType){
		List<Item> itemsToKeep = new List<Item>();
		foreach(Item item in this.getAllItems()){
			if (item.type  == itemType){
				itemsToKeep.Add(item);
			}
		}
		return itemsToKeep;
	}

	/// <summary>
	/// Keeps items of the type whose lvl_req is at least minLevel, or whose ignoreLevel is set. For
	/// example, with minLevel 5 an item at lvl_req 3 is dropped and one at 7 is kept.
	/// </summary>
	public List<Item> getAllItemByType(int itemType, int minLevel){
		List<Item> itemsToKeep = new List<Item>();
		foreach(Item item in this.getAllItems()){
            
			if (item.type  == itemType){
                if (minLevel <= item.lvl_req || item.ignoreLevel){
				    itemsToKeep.Add(item);
                }
			}
		}
		return itemsToKeep;
	}

    /// <summary>
    /// Linear scan over the talents of all classes; logs an error and returns null when the id is
    /// unknown.
    /// </summary>
    public Talent getTalentWithId(int talentId)
    {
        foreach(Talent talent in this.talentList){
            if (talent.talentId == talentId){
                return talent;
            }
        }
        Debug.LogError("talent not found with id : " + talentId);
        return null;
    }

	public List<Quest> GetHeroicQuestList()
    {
        return JSONLoader.LoadHeroicQuests();
    }


	public Quest GetHeroicQuest(int questId)
    {
		return JSONLoader.LoadHeroicQuest(questId);
	}

}

/// <summary>
/// Image counts for one theme, indexed by room type id and filled by GameModel.loadThemeList.
/// </summary>
[Serializable]
public class DungeonTheme
{
    public List<int> numberOfAvailableRoomType {get;set;}

    public DungeonTheme(){
        this.numberOfAvailableRoomType = new List<int>();
    }

    /// <summary>
    /// Room type ids beyond the recorded counts give 0 instead of throwing.
    /// </summary>
    public int getNumberOfImageAvailableForRoomType(int roomTypeId){
        if (numberOfAvailableRoomType.Count <= roomTypeId){
            return 0;
        } else {
            return numberOfAvailableRoomType.ElementAt(roomTypeId);
        }
    }
}
