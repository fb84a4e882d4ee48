/*
 * Holds a dungeon as a grid of rooms, each placed by posX/posY, together with dungeon-wide
 * settings, and answers queries over that room list. The queries are counts, lookups by position,
 * portal id or toggle-switch id, and lists of unvisited monster or trap rooms, which are read from
 * the player's exploration map. A new instance starts with a fixed five-room layout. The
 * treasure-reachability check walks the grid of DungeonModel.Instance.dungeon by depth-first
 * recursion. It shares a visited list and the key flag across calls, and moves between two rooms
 * only when both open toward each other.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Dungeon
{
    public string dungeonUniqueId
    {
        get;
        set;
    }
    public int posX
    {
        get;
        set;
    }
    public int posY
    {
        get;
        set;
    }

    public int trapLevel
    {
        get;
        set;
    }

    public List<UnityEngine.Event> eventList
    {
        get;
        set;
    }

    public List<Room> roomList
    {
        get;
        set;
    }

    public Treasure treasure
    {
        get;
        set;
    }

    public int theme
    {
        get;
        set;
    }
    /// <summary>
    /// -1 means no explicit cap, so getMaxSecondaryEvent derives one from the room count. Being
    /// XmlIgnore, it is not written by XmlSerializer, and a deserialized dungeon gets -1 again from
    /// the constructor.
    /// </summary>
    [XmlIgnore]
    public int maxSecondaryEvent;
    /// <summary>
    /// Builds the starter layout: the entrance at (6,5), rooms at (6,6), (7,6) and (8,6), and the
    /// treasure room at (7,7). Room type numbers are passed to setRoomType as they stand. trapLevel
    /// is read from the current ENGINEER building level, and the unique id comes from
    /// UUIDGenerator.
    /// </summary>
    public Dungeon()
    {
        theme = 1;
        maxSecondaryEvent = -1;
        trapLevel = BuilderUtils.getCurrentLevelOfBuilding(BuildingType.ENGINEER);
        dungeonUniqueId = UUIDGenerator.GetUniqueID();
        manorRestrictionList = new List<int>();
        roomList = new List<Room>();

        Room entranceRoom = new Room();
        entranceRoom.posX = 6;
        entranceRoom.posY = 5;
        entranceRoom.setRoomType(12);
        entranceRoom.isEntrance = true;
        roomList.Add(entranceRoom);

        Room room1 = new Room();
        room1.posX = 6;
        room1.posY = 6;
        room1.setRoomType(9);
        roomList.Add(room1);

        Room room2 = new Room();
        room2.posX = 7;
        room2.posY = 6;
        room2.setRoomType(5);
        roomList.Add(room2);

        Room room3 = new Room();
        room3.posX = 8;
        room3.posY = 6;
        room3.setRoomType(14);
        roomList.Add(room3);

        Room room4 = new Room();
        room4.posX = 7;
        room4.posY = 7;
        room4.setRoomType(11);
        room4.hasTreasure = true;
        roomList.Add(room4);
    }
    /// <summary>
    /// Set by roomHasAccessToTreasure once the search reaches a room with hasKey. While it is true,
    /// rooms with a door are searched like any other room. It is not serialized.
    /// </summary>
    [XmlIgnore]
    public bool DUNGEON_VALIDATOR_HAS_FOUND_KEY;
    public List<int> manorRestrictionList { get; set; }
    /// <summary>
    /// Resets per-run state on every room so the dungeon can be played again. Trapped rooms take
    /// the dungeon's trapLevel, and rooms holding a key or a door lose their monster group:
    /// monsterGroupId is zeroed and an empty Group is assigned.
    /// </summary>
    public void clean()
    {
        foreach (Room room in roomList)
        {
            room.isRevealedByToggle = false;
            room.cleanDynamicData();

            if (room.trapId != 0)
            {
                room.trapLevel = this.trapLevel;
            }

            if (room.hasAGroup())
            {
                if (room.hasAKey() || room.hasADoor())
                {
                    room.monsterGroupId = 0;
                    room.group = new Group();
                }
                // Runs after any replacement, so key and door rooms end up with a cleaned empty
                // group.
                room.getMonsterGroup().clean();
            }
            if (room.hasSecondaryEvent())
            {
                // Drops any effect chosen for the secondary event during a previous run.
                room.secondaryEvent.selectedEffect = null;
            }
        }
    }
    /// <summary>
    /// Example: with the -1 default and 25 rooms, 25 / 10f = 2.5 truncates to 2, plus 1 gives 3. An
    /// empty room list gives 1.
    /// </summary>
    public int getMaxSecondaryEvent()
    {
        if (maxSecondaryEvent == -1)
            return (int)(roomList.Count / 10f) + 1;
        return maxSecondaryEvent;
    }

    public Room getRoomForPositions(int posX, int posY)
    {
        return DungeonService.getRoomForPositions(posX, posY, roomList);
    }

    public int getNumberOfTraps()
    {
        int trapsCount = 0;

        foreach (Room tmpRoom in roomList)
        {
            if (tmpRoom.hasATrap())
            {
                trapsCount++;
            }
        }
        return trapsCount;
    }

    /// <summary>
    /// Sums the threat of every monster in every room's group. monsterId is used as an index into
    /// GameModel.Instance.monsterList, so ids must be positions in that list.
    /// </summary>
    public int getThreat()
    {
        int threat = 0;

        foreach (Room tmpRoom in roomList)
        {
            if (tmpRoom.hasAGroup())
            {
                foreach (MonsterInPosition monsterInPosition in tmpRoom.getMonsterGroup().monsterInPositionList)
                {
                    Monster monster = GameModel.Instance.monsterList.ElementAt(monsterInPosition.monsterId);
                    threat += monster.threat;
                }
            }
        }

        return threat;
    }

    /// <summary>
    /// Returns the first room flagged hasTreasure in list order, or null after logging if there is
    /// none.
    /// </summary>
    public Room getTreasureRoom()
    {
        foreach (Room tmpRoom in roomList)
        {
            if (tmpRoom.hasTreasure)
            {
                return tmpRoom;
            }
        }
        Debug.Log("Big error, treasure not found");
        return null;

    }

    public List<Room> getAllSecondaryEventRoom()
    {
        List<Room> secondaryRoomList = new List<Room>();

        foreach (Room tmpRoom in roomList)
        {
            if (tmpRoom.hasSecondaryEvent())
            {
                secondaryRoomList.Add(tmpRoom);
            }
        }

        return secondaryRoomList;
    }

    /// <summary>
    /// Lists rooms with a monster group that have not yet been visited in the current exploration.
    /// Each room's position is mapped to a cell of the player's exploration map, and the room is
    /// skipped if that cell's roomIndex is in DungeonModel's visitedRoomIndex. With bossAuthorized
    /// false, groups with a boss are skipped as well. The local roomList shadows the property,
    /// which is read through this.roomList.
    /// </summary>
    public List<Room> getAllRoomsWithMonsters(bool bossAuthorized)
    {
        List<Room> roomList = new List<Room>();
        foreach (Room room in this.roomList)
        {
            if (room.hasAGroup())
            {
                if (bossAuthorized || !room.getMonsterGroup().hasABoss())
                {
                    Cell cell = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(room.posX, room.posY);
                    bool isVisitedRoom = DungeonModel.Instance.visitedRoomIndex.Contains(cell.roomIndex);
                    if (!isVisitedRoom)
                    {
                        roomList.Add(room);
                    }
                }
            }
        }
        return roomList;
    }
    /// <summary>
    /// Applies the same visited-room filter as getAllRoomsWithMonsters, here to rooms with a trap.
    /// </summary>
    public List<Room> getAllRoomsWithTraps()
    {
        List<Room> roomList = new List<Room>();
        foreach (Room room in this.roomList)
        {
            if (room.hasATrap())
            {
                Cell cell = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(room.posX, room.posY);
                bool isVisitedRoom = DungeonModel.Instance.visitedRoomIndex.Contains(cell.roomIndex);
                if (!isVisitedRoom)
                {
                    roomList.Add(room);
                }
            }
        }
        return roomList;
    }
    /// <summary>
    /// Returns the first room flagged isEntrance, or null after logging.
    /// </summary>
    public Room getEntranceRoom()
    {
        foreach (Room tmpRoom in roomList)
        {
            if (tmpRoom.isEntrance)
            {
                return tmpRoom;
            }
        }
        Debug.Log("Big error, entrance not found");
        return null;

    }

    public bool hasABoss()
    {
        foreach (Room tmpRoom in roomList)
        {
            if (tmpRoom.hasAGroup() && tmpRoom.getMonsterGroup().hasABoss())
            {
                return true;
            }
        }
        return false;
    }

    public AdjacenteRooms getAdajacentsRoomsForPos(int posX, int posY)
    {
        return DungeonService.getAdajacentsRoomsForPosInList(posX, posY, roomList);
    }

    /// <summary>
    /// Starts the search at the entrance, with the entrance already marked visited. If the search
    /// fails but the key was found along the way, it runs once more with a fresh visited list,
    /// because any door met before the key was skipped. Example: a door above the entrance and the
    /// key to the right. Pass one skips the door, reaches the key and fails; pass two goes through
    /// the door.
    /// </summary>
    public bool hasWayBetweenEntranceAndTreasure()
    {
        Room entranceRoom = getEntranceRoom();
        List<Room> visitedRoomByAlgo = new List<Room>();
        visitedRoomByAlgo.Add(entranceRoom);

        bool hasAccessToTreasure = roomHasAccessToTreasure(entranceRoom, visitedRoomByAlgo);
        if (!hasAccessToTreasure && DUNGEON_VALIDATOR_HAS_FOUND_KEY)
            hasAccessToTreasure = roomHasAccessToTreasure(entranceRoom, new List<Room> { entranceRoom });
        if (!hasAccessToTreasure)
        {
            Debug.Log("WARNING : no way to treasure sorry");
        }
        return hasAccessToTreasure;
    }

    /// <summary>
    /// Depth-first search from room, trying directions in the order top (posY + 1), right (posX +
    /// 1), left (posX - 1) and bottom (posY - 1). A neighbour counts only if it exists and opens
    /// back toward room. A treasure neighbour returns true, and a door neighbour is skipped while
    /// no key has been found. Any other unvisited neighbour is marked visited and searched
    /// recursively. A null room returns false.
    /// </summary>
    public bool roomHasAccessToTreasure(Room room, List<Room> visitedRoomByAlgo)
    {
        if (room == null)
        {
            return false;
        }
        // Reaching a key room sets the shared flag, which opens door rooms for the rest of this
        // search and for later calls.
        if (room.hasKey)
        {
            DUNGEON_VALIDATOR_HAS_FOUND_KEY = true;
        }

        if (room.canGoTop())
        {
            Room topRoom = DungeonModel.Instance.dungeon.getRoomForPositions(room.posX, room.posY + 1);

            if (topRoom != null && topRoom.canGoBottom())
            {
                if (topRoom.hasTreasure)
                {
                    return true;
                }
                // A door room is entered only after the key flag is set.
                if (topRoom.hasADoor() && !DUNGEON_VALIDATOR_HAS_FOUND_KEY)
                {
                    // locked door: this direction is not explored
                }
                else if (!visitedRoomByAlgo.Contains(topRoom))
                {
                    visitedRoomByAlgo.Add(topRoom);
                    bool isRoomLinkedToTreasure = roomHasAccessToTreasure(topRoom, visitedRoomByAlgo);

                    if (isRoomLinkedToTreasure)
                    {
                        return true;
                    }
                }
            }
        }


        if (room.canGoRight())
        {
            Room rightRoom = DungeonModel.Instance.dungeon.getRoomForPositions(room.posX + 1, room.posY);
            if (rightRoom != null && rightRoom.canGoLeft())
            {
                if (rightRoom.hasTreasure)
                {
                    return true;
                }
                if (rightRoom.hasADoor() && !DUNGEON_VALIDATOR_HAS_FOUND_KEY)
                {
                    // locked door: this direction is not explored
                }
                else if (!visitedRoomByAlgo.Contains(rightRoom))
                {
                    visitedRoomByAlgo.Add(rightRoom);
                    bool isRoomLinkedToTreasure = roomHasAccessToTreasure(rightRoom, visitedRoomByAlgo);
                    if (isRoomLinkedToTreasure)
                    {
                        return true;
                    }
                }
            }
        }
        if (room.canGoLeft())
        {
            Room leftRoom = DungeonModel.Instance.dungeon.getRoomForPositions(room.posX - 1, room.posY);
            if (leftRoom != null && leftRoom.canGoRight())
            {
                if (leftRoom.hasTreasure)
                {
                    Debug.Log("treasure in room : " + leftRoom.posX + "/" + leftRoom.posY);
                    return true;
                }
                if (leftRoom.hasADoor() && !DUNGEON_VALIDATOR_HAS_FOUND_KEY)
                {
                    // locked door: this direction is not explored
                }
                else if (!visitedRoomByAlgo.Contains(leftRoom))
                {
                    visitedRoomByAlgo.Add(leftRoom);
                    bool isRoomLinkedToTreasure = roomHasAccessToTreasure(leftRoom, visitedRoomByAlgo);
                    if (isRoomLinkedToTreasure)
                    {
                        return true;
                    }
                }
            }
        }

        if (room.canGoBottom())
        {
            Room bottomRoom = DungeonModel.Instance.dungeon.getRoomForPositions(room.posX, room.posY - 1);
            if (bottomRoom != null && bottomRoom.canGoTop())
            {
                // Below the room, the door check comes before the treasure check, so a door room
                // holding the treasure counts only once the key is found. In the other three
                // directions, a treasure neighbour counts even behind a door.
                if (bottomRoom.hasADoor() && !DUNGEON_VALIDATOR_HAS_FOUND_KEY)
                {
                    // locked door: this direction is not explored
                }
                else if (bottomRoom.hasTreasure)
                {
                    Debug.Log("treasure in room : " + bottomRoom.posX + "/" + bottomRoom.posY);
                    return true;
                }
                else if (!visitedRoomByAlgo.Contains(bottomRoom))
                {
                    visitedRoomByAlgo.Add(bottomRoom);
                    bool isRoomLinkedToTreasure = roomHasAccessToTreasure(bottomRoom, visitedRoomByAlgo);

                    if (isRoomLinkedToTreasure)
                    {
                        return true;
                    }
                }
            }
        }

        // No direction led to the treasure, so the caller one level up moves on to its next
        // direction.
        return false;
    }

    /// <summary>
    /// Checks roomToCheck itself for the treasure. If the room is not yet visited, it marks it and
    /// runs the full search from there. An already visited room returns false without searching.
    /// </summary>
    public bool doesRoomOrAdjacentContainsTreasure(Room roomToCheck, List<Room> visitedRoomByAlgo)
    {
        if (roomToCheck.hasTreasure)
        {
            Debug.Log("treasure in room : " + roomToCheck.posX + "/" + roomToCheck.posY);
            return true;
        }
        if (!visitedRoomByAlgo.Contains(roomToCheck))
        {
            visitedRoomByAlgo.Add(roomToCheck);
            bool isRoomLinkedToTreasure = roomHasAccessToTreasure(roomToCheck, visitedRoomByAlgo);

            if (isRoomLinkedToTreasure)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns one more than the highest toggleId among rooms with a toggle switch: ids 2 and 5
    /// give 6, and no switches gives 1. Gaps below the maximum are not reused.
    /// </summary>
    public int getNextToggleSwitchId()
    {
        int id = 0;
        foreach (Room room in roomList)
        {
            if (room.hasAToggleSwitch())
            {
                if (room.toggleSwitch.toggleId > id)
                    id = room.toggleSwitch.toggleId;
            }
        }
        id++;
        return id;
    }

    /// <summary>
    /// Returns the first room whose linked toggle-switch action carries toggleSwitchId, or null
    /// after logging an error.
    /// </summary>
    public Room getRoomWithActionOfToggleSwitchId(int toggleSwitchId)
    {
        foreach (Room room in this.roomList)
        {
            if (room.hasAToggleSwitchAction())
            {
                Debug.Log("with a have room with switch id : " + room.toggleSwitchActionLinked.toggleSwitchId);
                if (room.toggleSwitchActionLinked.toggleSwitchId == toggleSwitchId)
                {
                    return room;
                }
            }
        }
        Debug.LogError("no room with this toggleSwitchId : " + toggleSwitchId);
        return null;
    }

    /// <summary>
    /// Uses the same max-plus-one rule as getNextToggleSwitchId, applied to portalId.
    /// </summary>
    public int getNextPortalId()
    {
        int id = 0;
        foreach (Room room in roomList)
        {
            if (room.portal != null)
            {
                if (room.portal.portalId > id)
                    id = room.portal.portalId;
            }
        }
        id++;
        return id;
    }

    /// <summary>
    /// Returns the first room whose portal has portalId, or null after logging an error.
    /// </summary>
    public Room getRoomWithPortalId(int portalId)
    {
        foreach (Room room in roomList)
        {
            if (room.portal != null)
            {
                Debug.Log("with a have room with portal id : " + room.portal.portalId);
                if (room.portal.portalId == portalId)
                {
                    return room;
                }
            }
        }
        Debug.LogError("no room with this portail Id : " + portalId);
        return null;
    }

    /// <summary>
    /// A room with linkedToPortalId above 0 is the entry side of a link, so the answer is the room
    /// owning that portal id. Otherwise room must own a portal, and the answer is the first room
    /// whose linkedToPortalId equals that portal's id, or null if none matches.
    /// </summary>
    public Room getOtherPortalRoom(Room room)
    {
        if (room.linkedToPortalId > 0)
        {
            Debug.Log("look for from room");
            return getRoomWithPortalId(room.linkedToPortalId);
        }
        else
        {
            foreach (Room tmpRoom in roomList)
            {
                Debug.Log("look for to room");
                if (room.portal.portalId == tmpRoom.linkedToPortalId)
                {
                    return tmpRoom;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Sorts the ids of all portal rooms and uses portalId's rank as an index into a colour list
    /// sized by the portal count, so colours do not depend on room order. Example: portals 7 and 3
    /// sort to [3, 7], and portal 7 takes index 1 of two colours. portalId must belong to one of
    /// the rooms.
    /// </summary>
    public Color getPortalColor(int portalId)
    {
        List<int> portalIdList = new List<int>();
        foreach (Room tmproom in roomList)
        {
            if (tmproom.hasAPortal())
            {
                portalIdList.Add(tmproom.getPortalId());
            }
        }

        portalIdList.Sort();

        int index = portalIdList.IndexOf(portalId);
        return ColorsUtil.getPortalColorList(portalIdList.Count).ElementAt(index);
    }


    /// <summary>
    /// Reads from the dungeon argument, not from this instance. Rooms without a dialog are skipped.
    /// </summary>
    public List<Dialog> getAllDialogsInDungeon(Dungeon dungeon)
    {
        List<Dialog> dialogList = new List<Dialog>();

        foreach (Room room in dungeon.roomList)
        {
            if (room.dialog != null)
            {
                dialogList.Add(room.dialog);
            }
        }
        return dialogList;
    }

    /// <summary>
    /// Collects up to five distinct face names of characters speaking in the dungeon's dialogs. A
    /// charImage containing "char" is reduced to a class index: "char_3_face" loses "_face" and
    /// then "char_", giving 3. The face is entry 3 of classeList, face 0. The count is checked
    /// before each add, and any other text left after the two removals makes int.Parse throw.
    /// </summary>
    public List<string> getAllDialogCharactersFaceInDungeon(Dungeon dungeon)
    {
        List<string> charImageList = new List<string>();
        List<Dialog> dialogList = getAllDialogsInDungeon(dungeon);

        foreach (Dialog dial in dialogList)
        {
            foreach (DialogSentence diag in dial.dialogSentenceList)
            {
                if (charImageList.Count < 5 && diag.charImage.Contains("char"))
                {
                    string charToReplace = diag.charImage.Replace("_face", string.Empty);
                    int charId = int.Parse(charToReplace.Replace("char_", string.Empty));
                    string faceToAdd = GameModel.Instance.classeList.ElementAt(charId).getFaceName(0);
                    if (!charImageList.Contains(faceToAdd))
                    {
                        charImageList.Add(faceToAdd);
                    }
                }

            }
        }
        return charImageList;
    }
}
