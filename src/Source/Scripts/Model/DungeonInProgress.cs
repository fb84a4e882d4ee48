/*
 * Keeps a snapshot of a dungeon run in progress. fillWithDungeonModel copies the run's state out
 * of a DungeonModel into these fields, and fillDungeonModelWithInstance writes the same set of
 * fields back into a DungeonModel. The two methods copy the same fields, so a field added to one
 * direction must be added to the other or it will not survive the round trip. Lists and objects
 * are copied by reference, so after either copy both sides share the same list instances.
 */
using UnityEngine;
using System.Collections.Generic;


public class DungeonInProgress : LocalDataObject
{
	public string STORAGE_FILE = "dip.json";

    #region Attributes

    public Quest currentQuest;

    public bool isHeroic { get; set; }
    public Team team { get; set; }
    public Dungeon dungeon { get; set; }
    public Quest manorSelected;
    public int manorLevel;
    public int infiniteDungeonLevel;
    public int currentRoomIndex { get; set; }
    public bool isArenaDungeon { get; set; }
    public List<int> accessibleRoomIndex { get; set; }
    public List<int> visitedRoomIndex { get; set; }
    public List<int> cleanedRoomIndex { get; set; }

    public List<VaseType> vaseDiscoveredList { get; set; }

    /// <summary>
    /// Starts as an empty list so that an instance that was never filled still has a non-null list;
    /// fillWithDungeonModel replaces it with the model's own list.
    /// </summary>
    public List<EffectOnGroup> effectToApplyToGroupList = new List<EffectOnGroup>();
    public int timer;

    public int numberOfPotionUsed { get; set; }
    public int numberOfKey { get; set; }
    public int numberOfTrapTriggered { get; set; }
    public int numberOfSkillsUsed { get; set; }
    public bool hasHeroicKey { get; set; }

    public DungeonType dungeonType;

    public ulong workshopDungeonId;
    public string workshopDungeonName;

    #endregion


    #region Constructors

    /// <summary>
    /// Leaves every field at its default: the room lists and vaseDiscoveredList stay null until one
    /// of the fill calls runs.
    /// </summary>
    public DungeonInProgress()
    {

    }

    /// <summary>
    /// Builds a snapshot straight from a live model by running the same copy as
    /// fillWithDungeonModel.
    /// </summary>
    public DungeonInProgress(DungeonModel dungeonModel) 
    {
        fillWithDungeonModel(dungeonModel);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Copies the model's run state into this snapshot. Reference fields are shared, not
    /// duplicated, so later edits to the model's lists also show here until the model swaps in new
    /// lists.
    /// </summary>
    public void fillWithDungeonModel(DungeonModel dungeonModel)
    {
        this.team = dungeonModel.team;
        this.currentQuest = dungeonModel.currentQuest;
        this.isHeroic = dungeonModel.isHeroic;
        this.isArenaDungeon = dungeonModel.isArenaDungeon;
        this.dungeon = dungeonModel.dungeon;
        this.manorSelected = dungeonModel.manorSelected;
        this.manorLevel = dungeonModel.manorLevel;
        this.infiniteDungeonLevel = dungeonModel.infiniteDungeonLevel;

        this.currentRoomIndex = dungeonModel.currentRoomIndex;
        Debug.Log("currentRoomIndex saved : " + this.currentRoomIndex);

        this.accessibleRoomIndex = dungeonModel.accessibleRoomIndex;
        this.visitedRoomIndex = dungeonModel.visitedRoomIndex;
        this.cleanedRoomIndex = dungeonModel.cleanedRoomIndex;
        this.effectToApplyToGroupList = dungeonModel.effectToApplyToGroupList;
        this.vaseDiscoveredList = dungeonModel.vaseDiscoveredList;
        this.timer = dungeonModel.timer;

        this.numberOfPotionUsed = dungeonModel.numberOfPotionUsed;
        this.numberOfKey = dungeonModel.numberOfKey;

        this.hasHeroicKey = dungeonModel.hasHeroicKey;

        this.dungeonType = dungeonModel.dungeonType;

        this.workshopDungeonId = dungeonModel.workshopDungeonId;
        this.workshopDungeonName = dungeonModel.workshopDungeonName;
    }

    /// <summary>
    /// Reverse of fillWithDungeonModel: overwrites the model's fields with this snapshot's values,
    /// so it should run only once the snapshot holds a complete run.
    /// </summary>
    public void fillDungeonModelWithInstance(DungeonModel dungeonModel)
    {
        dungeonModel.team = this.team;
        dungeonModel.currentQuest = this.currentQuest;
        dungeonModel.isHeroic = this.isHeroic;
        dungeonModel.isArenaDungeon = this.isArenaDungeon;
        dungeonModel.dungeon = this.dungeon;
        dungeonModel.manorSelected = this.manorSelected;
        dungeonModel.manorLevel = this.manorLevel;
        dungeonModel.infiniteDungeonLevel = this.infiniteDungeonLevel;

        dungeonModel.currentRoomIndex = this.currentRoomIndex;
        Debug.Log("currentRoomIndex loaded : " + this.currentRoomIndex);
        dungeonModel.accessibleRoomIndex = this.accessibleRoomIndex;
        dungeonModel.visitedRoomIndex = this.visitedRoomIndex;
        dungeonModel.cleanedRoomIndex = this.cleanedRoomIndex;
        dungeonModel.effectToApplyToGroupList = this.effectToApplyToGroupList;
        dungeonModel.vaseDiscoveredList = this.vaseDiscoveredList;
        dungeonModel.timer = this.timer;

        dungeonModel.numberOfPotionUsed = this.numberOfPotionUsed;
        dungeonModel.numberOfKey = this.numberOfKey;

        dungeonModel.hasHeroicKey = this.hasHeroicKey;

        dungeonModel.dungeonType = this.dungeonType;

        dungeonModel.workshopDungeonId = this.workshopDungeonId;
        dungeonModel.workshopDungeonName = this.workshopDungeonName;
    }

    #endregion
}
