/*
 * Holds the state of one dungeon run in a lazily created shared instance: the team, the quest or
 * dungeon being played, the current room index, the visited, accessible and cleaned room indices,
 * counters, and effects queued for monster groups. A run starts with createDungeonInstance(Quest),
 * which calls createDungeonInstance(Dungeon), which calls instantiateDungeon. That last step
 * refills the team, resets the run state, picks room images, places the heroic key and secondary
 * events, and moves to the entrance. Leaving goes through checkNeedSaveBeforeExit, which saves
 * online results first, and exitDungeon, which loads the scene for dungeonType. Grid helpers add,
 * remove and retype rooms by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonModel
{
    /// <summary>
    /// Set by instantiateTeam to the player's own Team object, so changes to warriors during the
    /// run act on the player's team.
    /// </summary>
    public Team team { get; set;}
    public Quest currentQuest;
    public DungeonCreated dungeonCreated;
    public Quest manorSelected;
    public int manorLevel;
    public int timer;
    public DungeonType dungeonType;
    /// <summary>
    /// Read by instantiateDungeon, so it must be set before a dungeon is instantiated for a group
    /// to receive the heroic key.
    /// </summary>
    public bool isHeroic { get; set; }
    public bool isArenaDungeon { get; set; }
    public ulong workshopDungeonId;
    public string workshopDungeonName;

    public bool isMoving = false;
    public int moveToIndex = 0;

    /// <summary>
    /// Effects queued per monster group: filled by addEffectOnGroup, read by getEffectListForGroup
    /// and replaced by an empty list in clearDungeonInfos.
    /// </summary>
    public List<EffectOnGroup> effectToApplyToGroupList = new List<EffectOnGroup>();
        
    public bool thorgrimUsedOnlyOnMe;
    public OnlineMatch match;

    /// <summary>
    /// Backing field for Instance; exitDungeon reads dungeonType through this static field rather
    /// than through the object it runs on.
    /// </summary>
    private static DungeonModel instance;

    public DungeonModel()
    {
    }

    public Dungeon dungeon { get; set; }
    public int infiniteDungeonLevel { get; set; }
    public Quest currentQuestModified { get; set; }
    /// <summary>
    /// An index into dungeon.roomList, not a grid position; the room index lists below use the same
    /// indexing, so removing a room from roomList shifts every later index.
    /// </summary>
    public int currentRoomIndex { get; set; }
    public List<int> accessibleRoomIndex { get; set; }
    public List<int> visitedRoomIndex { get; set; }
    public List<int> cleanedRoomIndex { get; set; }
    public List<VaseType> vaseDiscoveredList { get; set; }
    public int numberOfPotionUsed { get; set; }
    public int numberOfKey { get; set; }
    public bool hasHeroicKey { get; set; }
    public int numberOfTrapTriggered { get; set; }
    public int numberOfSkillsUsed { get; set; }

    /// <summary>
    /// Creates the shared model on first access and clears it at once, so its lists are non-null
    /// before any caller uses them.
    /// </summary>
    public static DungeonModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DungeonModel();
                instance.clearDungeonInfos();
            }
            return instance;
        }
    }

    /// <summary>
    /// True only after createDungeonInstance(Quest) has run with a quest flagged isManor.
    /// </summary>
    public bool isManor()
    {
        return manorSelected != null;
    }

    /// <summary>
    /// Looks up the player's item level using the current quest's number when a quest is set, and
    /// otherwise the player's currentQuestNumber.
    /// </summary>
    public int getCurrentItemLevel()
    {
        return currentQuest != null ? PlayerModel.Instance.player.getItemLevel(currentQuest.number) : PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber);
    }

    /// <summary>
    /// Resets per-run progress: the room index and timer go to 0, every list becomes a new empty
    /// one, the counters go to zero and the heroic key flag goes off. It leaves dungeon, team,
    /// quest, dungeonType and isHeroic as they are.
    /// </summary>
    public void clearDungeonInfos()
    {
        currentRoomIndex = 0;
        timer = 0;
        accessibleRoomIndex = new List<int>();
        visitedRoomIndex = new List<int>();
        cleanedRoomIndex = new List<int>();
        vaseDiscoveredList = new List<VaseType>();
        effectToApplyToGroupList = new List<EffectOnGroup>();
        numberOfKey = 0;
        this.hasHeroicKey = false;
        numberOfPotionUsed = 0;
        numberOfTrapTriggered = 0;
        numberOfSkillsUsed = 0;
    }

    public void cleanRoomInformations()
    {
        dungeon.clean();
    }

    /// <summary>
    /// The trap level is copied from the dungeon theme before instantiation. manorSelected is set
    /// after the dungeon is built, and it is cleared for a non-manor quest so that an earlier manor
    /// is not kept.
    /// </summary>
    public void createDungeonInstance(Quest quest)
    {
        currentQuest = quest;
        quest.dungeon.trapLevel = quest.dungeon.theme;
        createDungeonInstance(quest.dungeon);
        if (quest.isManor)
            manorSelected = quest;
        else
            manorSelected = null;
    }

    public void createDungeonInstance(Dungeon dungeon)
    {
        instantiateDungeon(dungeon);
        // dungeonType is set after instantiation and always to CAMPAIGN, overwriting any earlier
        // value.
        dungeonType = DungeonType.CAMPAIGN;
    }
    
    
    /// <summary>
    /// The order matters here. The team is refilled, the run state is cleared, room images are
    /// generated and dungeon.clean() is called before any content is added, so the heroic key and
    /// secondary events are placed after that reset.
    /// </summary>
    public void instantiateDungeon(Dungeon dungeon)
    {
        instantiateTeam();
        this.dungeon = dungeon;
        clearDungeonInfos();
        dungeon = generateRandomRoomImageForDungeon(dungeon);
        cleanRoomInformations();

        // Heroic mode marks one monster group, picked at random among rooms that hold a group and
        // whose DungeonService.getDistanceToTreasure value is above 1. With no such room, no group
        // gets the key.
        if(isHeroic)
        {
            List<Group> groupAtLeastOneCaseFarFromEntrance = new List<Group>();
            foreach(Room lRoom in dungeon.roomList)
            {
                if(DungeonService.getDistanceToTreasure(lRoom) > 1 && lRoom.hasAGroup())
                {
                    groupAtLeastOneCaseFarFromEntrance.Add(lRoom.getMonsterGroup());
                }
            }

            Debug.Log("number of available group : "+groupAtLeastOneCaseFarFromEntrance.Count);
            if (groupAtLeastOneCaseFarFromEntrance.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so the index runs from 0
                // to Count - 1; with 4 candidates it is 0 to 3.
                Group lHeroicKeyGroup = groupAtLeastOneCaseFarFromEntrance.ElementAt(UnityEngine.Random.Range (0, groupAtLeastOneCaseFarFromEntrance.Count));
                lHeroicKeyGroup.hasHeroicKey = true;
                Debug.Log("groupSelectedForHeroicKey : "+lHeroicKeyGroup.ToString());
            }

        }

        // Dead-end rooms, those with exactly one exit, are the first candidates for secondary
        // events.
        List<Room> lRoomWithEnd = dungeon.roomList.Where(o => o.getNumberOfExit() == 1).ToList<Room>();

        int lNumberOfSecondaryEvent = dungeon.getMaxSecondaryEvent();

        // When there are too few dead ends, every two-exit room is appended. For example, a
        // maximum of 3 with 2 dead ends adds all two-exit rooms, not just one.
        if (lRoomWithEnd.Count < lNumberOfSecondaryEvent)
        {
            List<Room> lRoomWithCorner = dungeon.roomList.Where(o => o.getNumberOfExit() == 2).ToList<Room>();
            foreach (Room r in lRoomWithCorner)
            {
                lRoomWithEnd.Add(r);
            }
        }

        var rnd = new System.Random();
        // Shuffles by sorting on a fresh random key per room, so the rooms that receive events
        // vary between runs, and dead ends lose their place at the front.
        List<Room> lRandomRoomWithEnd = lRoomWithEnd.OrderBy(item => rnd.Next()).ToList();

        int numberOfAddedSecondaryEvent = 0;
        foreach (Room lRoom in lRandomRoomWithEnd)
        {
            if (numberOfAddedSecondaryEvent >= lNumberOfSecondaryEvent)
            {
                break;
            }
            // Only rooms that are empty or already hold a secondary event qualify; an existing
            // event is replaced by a newly generated one and still counts toward the maximum.
            // Fewer events than the maximum are placed when the candidates run out.
            if (lRoom.isEmpty() || lRoom.hasSecondaryEvent())
            {
                SecondaryEvent lSecondaryEvent = new SecondaryEvent();
                lSecondaryEvent.generateSecondaryEvent();
                lRoom.secondaryEvent = lSecondaryEvent;
                numberOfAddedSecondaryEvent++;
			}
		}
		
		Room entrance = this.dungeon.getEntranceRoom ();
		// IndexOf compares with Room.Equals, which matches on position, so the index found is that
		// of the room at the entrance's coordinates.
		int indexEntranceRoom = this.dungeon.roomList.IndexOf (entrance);
		
		DungeonModel.Instance.currentRoomIndex = indexEntranceRoom;
		// The entrance counts as visited from the start.
		this.visitedRoomIndex.Add(indexEntranceRoom);
	}
	
	public void instantiateTeam()
    {
        // RefreshStats runs before the refill, so life, mana and stamina are set to the max values
        // as they stand after it.
        team = PlayerModel.Instance.team;
        foreach (Warrior lWarrior in team.warriorList)
        {
			lWarrior.RefreshStats();
            lWarrior.life = lWarrior.maxLife;
            lWarrior.mana = lWarrior.maxMana;
            lWarrior.stamina = lWarrior.maxStamina;
            lWarrior.initEffectManager();
        }
    }

    /// <summary>
    /// The List indexer throws when currentRoomIndex is outside roomList.
    /// </summary>
    public Room getCurrentRoom()
    {
        return dungeon.roomList[currentRoomIndex];
    }

    public bool hasVisitedRoomIndex(int roomIndex)
    {
        return visitedRoomIndex.Contains(roomIndex);
    }

    /// <summary>
    /// Ignores an index already in the list, which keeps duplicates out of visitedRoomIndex.
    /// </summary>
    public void addRoomAsVisited(int roomIndex)
    {
        if (visitedRoomIndex.Contains(roomIndex))
            return;
        visitedRoomIndex.Add(roomIndex);
    }

    /// <summary>
    /// Online modes save a result before leaving, while the other modes exit at once. For ARENA and
    /// FRIEND_MATCH, exitDungeon is not called here; the save services are started instead.
    /// </summary>
    public void checkNeedSaveBeforeExit(SaveGameResultService saveGameService)
    {
        switch (dungeonType)
        {
            case DungeonType.CAMPAIGN:
                Instance.exitDungeon();
                break;
            case DungeonType.TEST_IT:
                Instance.exitDungeon();
                break;
            case DungeonType.WORKSHOP:
                Instance.exitDungeon();
                break;
            case DungeonType.INFINITE:
                Instance.exitDungeon();
                break;
            case DungeonType.PIRATE:
                Instance.exitDungeon();
                break;
            case DungeonType.ARENA:
                try
                {
                    // When the match is already saved, the save is skipped entirely; break leaves
                    // the switch without exiting the dungeon.
                    if (Instance.match.alreadySaved) break;
                    Debug.Log("save before exit in arena");
                    DungeonResult dungeonResult = new DungeonResult();
                    dungeonResult.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
                    dungeonResult.matchId = Instance.match.matchId;
                    // The result is filled with fixed values: result 1, no gold, 0 percent
                    // achieved, plus the current team.
                    dungeonResult.result = 1;
                    dungeonResult.gold = 0;
                    dungeonResult.pourcentAchieved = 0;
                    dungeonResult.team = team;
                    
                    saveGameService.dungeonResult = dungeonResult;
                    saveGameService.Start();
                    // Players counted as arena experts also get an analytics event labelled LOSE
                    // sent with this save.
                    if (DRAnalyticsUtils.IsAnExpertPlayerInArena())
                    {
                        DRAnalyticsUtils.SendAnalyticsForExpertPlayer("LOSE");
                    }
                }
                catch (Exception e)
                {
                    // On any exception while building or starting the save, the error is reported
                    // to the fight screen and saveSuccess is still called there. Nothing is done
                    // when no fight screen exists.
                    if (FightModel.Instance.fightMain != null)
                    {
                        FightModel.Instance.fightMain.sendSaveError(e.Message);
                        FightModel.Instance.fightMain.saveSuccess();
                    }

                }
                break;
            case DungeonType.FRIEND_MATCH:

                Debug.Log("save before exit in arena");
                MatchResultRequest lMatchResultRequest = new MatchResultRequest();
                lMatchResultRequest.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
                lMatchResultRequest.matchId = Instance.match.matchId;
                lMatchResultRequest.result = 1;
                lMatchResultRequest.team = team;
                // The service is stored on the exploration screen and reports back through that
                // screen's saveSuccess and saveError methods.
                PlayerModel.Instance.exploMain.matchResultService = (new MatchResultService(new System.Action(PlayerModel.Instance.exploMain.saveSuccess), new System.Action(PlayerModel.Instance.exploMain.saveError), lMatchResultRequest, false));
                PlayerModel.Instance.exploMain.matchResultService.Start();

                break;
            default:
                Debug.LogError("DUNGEON TYPE NOT MANAGED");
                break;
        }
    }

    /// <summary>
    /// Stops the recording, marks the dungeon unloaded, and shows a loading mask on whichever of
    /// the exploration and fight screens exist. It then fully refreshes every warrior and loads the
    /// scene for the dungeon type. WORKSHOP and FRIEND_MATCH both lead to FriendsScene, and an
    /// unknown type logs an error and falls back to ArenaScene.
    /// </summary>
    public void exitDungeon()
    {
        ExploRecordingUtils.Instance.StopRecord();

        PlayerModel.Instance.dungeonLoaded = false;
        if (PlayerModel.Instance.exploMain != null)
            PlayerModel.Instance.exploMain.ShowLoadingMask();
        if (FightModel.Instance.fightMain != null)
            FightModel.Instance.fightMain.ShowLoadingMask();

        foreach (Warrior lWarrior in PlayerModel.Instance.team.warriorList)
        {
            lWarrior.fullRefresh();
        }

        switch (instance.dungeonType)
        {
            case DungeonType.CAMPAIGN:
                SceneTransition.LoadScene("CampaignScene");
                break;
            case DungeonType.TEST_IT:
                SceneTransition.LoadScene("DungeonCreationScene");
                break;
            case DungeonType.ARENA:
                SceneTransition.LoadScene("ArenaScene");
                break;
            case DungeonType.FRIEND_MATCH:
                SceneTransition.LoadScene("FriendsScene");
                break;
            case DungeonType.WORKSHOP:
                SceneTransition.LoadScene("FriendsScene");
                break;
            case DungeonType.INFINITE:
                SceneTransition.LoadScene("InfiniteDungeonScene");
                break;
            case DungeonType.PIRATE:
                SceneTransition.LoadScene("RouletteScene");
                break;
            default:
                Debug.LogError("DUNGEON TYPE NOT MANAGED");
                SceneTransition.LoadScene("ArenaScene");
                break;
        }
    }

    
    /// <summary>
    /// Gives each room an image path for the dungeon's theme and returns the same dungeon object
    /// that was passed in.
    /// </summary>
    public Dungeon generateRandomRoomImageForDungeon(Dungeon dungeon)
    {
        foreach(Room iRoom in dungeon.roomList) 
        {
            iRoom.generateImage(dungeon);
        }
        return dungeon;
    }

    public Room getRoomAtPos(int posX, int posY)
    {
        return dungeon.getRoomForPositions(posX, posY);
    }
	public AdjacenteRooms getAdajacentsRoomsForPos(int posX, int posY)
	{
		return dungeon.getAdajacentsRoomsForPos (posX, posY);
	}
    /// <summary>
    /// Reads the four neighbours from the dungeon creation screen's grid, not from the dungeon,
    /// with y growing upward: for (2, 3), top is (2, 4), right (3, 3), bottom (2, 2) and left (1,
    /// 3).
    /// </summary>
    public AdjacenteCells getAdjacenteCells(int posX, int posY)
    {
        AdjacenteCells s = new AdjacenteCells();
        s.cellTop = PlayerModel.Instance.dungeonCreationMain.getCellCreationAtPos(posX, posY + 1);
        s.cellRight = PlayerModel.Instance.dungeonCreationMain.getCellCreationAtPos(posX + 1, posY);
        s.cellBottom = PlayerModel.Instance.dungeonCreationMain.getCellCreationAtPos(posX, posY - 1);
        s.cellLeft = PlayerModel.Instance.dungeonCreationMain.getCellCreationAtPos(posX - 1, posY);
        return s;
    }

    /// <summary>
    /// Removes only the first room found at the position and returns at once, so the foreach does
    /// not step on after the list has changed, which a List enumerator rejects with an exception.
    /// When no room is found, an error is logged and nothing changes.
    /// </summary>
    public void removeRoomAtPos(int posX, int posY)
    {
        foreach(Room lRoom in dungeon.roomList)
        {
            if(lRoom.posX == posX && lRoom.posY == posY)
            {
                dungeon.roomList.Remove(lRoom);
                return;
            }
        }

        Debug.LogError("We didn't found any room at pos : "+posX+"/"+posY);

    }

	/// <summary>
	/// The open ways come from the neighbouring rooms, not from a room stored at this position.
	/// </summary>
	public CellWays getOpenCellWaysOfPos(int posX, int posY)
	{
		return this.getAdajacentsRoomsForPos (posX, posY).getOpenWays();
	}
    
	/// <summary>
	/// Computing the type also opens the facing exits of neighbours, so the new room is connected
	/// both ways before it is appended.
	/// </summary>
	public Room addRoom(int posX, int posY) {
        return addRoomInDungeon(getCalculatedRoomTypeForPos(posX, posY), posX, posY);
	}
    
	public RoomType getCalculatedRoomTypeForRoom(Room room) {
        return getCalculatedRoomTypeForPos(room.posX, room.posY);
	}
    
    /// <summary>
    /// This is not a pure query. Each accessible neighbour first gets the exit facing this position
    /// opened (the room above gets BOTTOM, the room on the right gets LEFT), and only then are the
    /// neighbours' ways mapped to a room type. Calling it for an existing room through
    /// getCalculatedRoomTypeForRoom changes that room's neighbours too.
    /// </summary>
    public RoomType getCalculatedRoomTypeForPos(int posX, int posY)
    {
        AdjacenteRooms lAdjacenrooms = getAdajacentsRoomsForPos(posX, posY);

        if (lAdjacenrooms.roomUp != null && lAdjacenrooms.roomUp.isRoomAccessible())
        {
            lAdjacenrooms.roomUp.setRoomType(lAdjacenrooms.roomUp.getRoomType().getNewRoomTypeByOpenAccess(CaseDirection.BOTTOM).roomId);
        }
        if (lAdjacenrooms.roomRight != null && lAdjacenrooms.roomRight.isRoomAccessible())
        {
            lAdjacenrooms.roomRight.setRoomType(lAdjacenrooms.roomRight.getRoomType().getNewRoomTypeByOpenAccess(CaseDirection.LEFT).roomId);
        }
        if (lAdjacenrooms.roomBottom != null && lAdjacenrooms.roomBottom.isRoomAccessible())
        {
            lAdjacenrooms.roomBottom.setRoomType(lAdjacenrooms.roomBottom.getRoomType().getNewRoomTypeByOpenAccess(CaseDirection.TOP).roomId);
        }
        if (lAdjacenrooms.roomLeft != null && lAdjacenrooms.roomLeft.isRoomAccessible())
        {
            lAdjacenrooms.roomLeft.setRoomType(lAdjacenrooms.roomLeft.getRoomType().getNewRoomTypeByOpenAccess(CaseDirection.RIGHT).roomId);
        }
        
        CellWays lCellWays = lAdjacenrooms.getWays();

        RoomType lRoomType = RoomType.getRoomTypeForAccess(lCellWays);

        return lRoomType;
    }
    
	/// <summary>
	/// Stores the given type's id as roomType and appends the room at the end of roomList, so
	/// existing room indices keep their meaning.
	/// </summary>
	public Room addRoomInDungeon(RoomType roomType, int posX, int posY) {
		Room room = new Room ();
		room.posX = posX;
		room.posY = posY;
		room.setRoomType (roomType.roomId);
		
		this.dungeon.roomList.Add (room);
        return room;
    }

    /// <summary>
    /// An entry equal to one already queued, by EffectOnGroup's own equality, is not added a second
    /// time.
    /// </summary>
    public void addEffectOnGroup(Effect effect, Group group)
    {
        EffectOnGroup effectOnGroup = new EffectOnGroup(effect, group);
        if(effectToApplyToGroupList.Contains(effectOnGroup))
            return;
        effectToApplyToGroupList.Add(effectOnGroup);
    }

    /// <summary>
    /// Returns a new list of the effects queued for the group, in queue order, matching groups with
    /// Group.Equals; the list is empty when none match.
    /// </summary>
    public List<Effect> getEffectListForGroup(Group group)
    {
        List<Effect> lEffectList = new List<Effect>();
        foreach (EffectOnGroup lEffectOnGroup in effectToApplyToGroupList)
        {
            if (lEffectOnGroup.group.Equals(group))
            {
                lEffectList.Add(lEffectOnGroup.effect);
            }
        }
        return lEffectList;
    }

    /// <summary>
    /// Forgets every visited room except the current one, which stays marked as visited.
    /// </summary>
    public void resetAllVisitedRoom()
    {
        visitedRoomIndex = new List<int>();
        visitedRoomIndex.Add(currentRoomIndex);
    }
}
