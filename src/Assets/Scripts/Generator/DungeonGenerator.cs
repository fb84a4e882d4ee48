/*
 * Builds a Dungeon's rooms and fills them with content. generateDungeon asks MazeGenerator for a
 * grid of rooms grown from an entrance at (6,5). It then re-derives each room's type from the
 * rooms around it and places the treasure, then monster groups, then traps. GeneratePirateDungeon
 * instead lays a straight row of rooms toward increasing posX, ending in a treasure room, and
 * splits the threat evenly over the rooms in between. Room, threat and trap limits come from a
 * constructor or, when zero, from BuilderUtils by building level. The static STEP_BY_STEP flag
 * stops both generators once the layout exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonGenerator
{
    public int buildingLevel = 1;
    public int floorLevel = 1;
    /// <summary>
    /// Static, so it is shared by every generator and also read by MazeGenerator, which then skips
    /// growing the next ring on its own.
    /// </summary>
    public static bool STEP_BY_STEP = false;         //true is used for the dungeon creation step by step
    /// <summary>
    /// A zero in any of these three limits is replaced in generateDungeon by a BuilderUtils value
    /// for buildingLevel, and the replacement stays in the field.
    /// </summary>
    public int maxRooms = 90;
    public int maxThreat = 25;
    public int maxTraps = 3;
    /// <summary>
    /// Passed to GroupGenerator and, by absolute value, used to filter the traps that may be
    /// chosen.
    /// </summary>
    public int forcedTheme = 0;

    public Dungeon dungeon;

    public DungeonGenerator() { }

    public DungeonGenerator(int buildingLevel)
    {
        this.buildingLevel = buildingLevel;
    }
  
    /// <summary>
    /// floorLevel is stored one above the level passed in, so level 0 gives floorLevel 1; the
    /// InfiniteDungeonLevel constructor keeps level unchanged.
    /// </summary>
    public DungeonGenerator(ManorLevel manorLevel, int theme, int level)
    {
        Debug.Log("manorLevel.buildingLevel : " + manorLevel.buildingLevel);
        this.buildingLevel = manorLevel.buildingLevel;
        this.floorLevel = level+1;
        this.forcedTheme = theme;

        this.maxRooms = manorLevel.maxRooms;
        this.maxThreat = manorLevel.maxThreat;
        this.maxTraps = manorLevel.maxTrap;
    }

    public DungeonGenerator(InfiniteDungeonLevel infiniteDungeonLevel, int theme, int level)
    {
        this.buildingLevel = infiniteDungeonLevel.buildingLevel;
        this.floorLevel = level;
        this.forcedTheme = theme;

        this.maxRooms = infiniteDungeonLevel.maxRooms;
        this.maxThreat = infiniteDungeonLevel.maxThreat;
        this.maxTraps = infiniteDungeonLevel.maxTrap;


        Debug.Log("buildingLevel = " + buildingLevel + 
            " / floorLevel = " + floorLevel + 
            " / forcedTheme = " + forcedTheme + 
            " / maxRooms = " + maxRooms + 
            " / maxThreat = " + maxThreat + 
            " / maxTraps = " + maxTraps);
    }

    /// <summary>
    /// The restriction list is set on the dungeon first, because the GroupGenerator built later
    /// reads it from there.
    /// </summary>
    public Dungeon generateDungeon(List<int> manorRestrictionList)
    {
        dungeon = new Dungeon();

        dungeon.manorRestrictionList = manorRestrictionList;

        // Example: with maxRooms 0 and buildingLevel 2, the count becomes
        // BuilderUtils.getMaximumRoomNumber(2) before the maze is generated.
        if (maxRooms == 0)
            maxRooms = BuilderUtils.getMaximumRoomNumber(buildingLevel);
        if (maxThreat == 0)
            maxThreat = BuilderUtils.getMaximumThreat(buildingLevel);
        if (maxTraps == 0)
            maxTraps = BuilderUtils.getAvailableTraps(buildingLevel);

        dungeon.roomList = MazeGenerator.generateRoomList(maxRooms);

        if (!DungeonGenerator.STEP_BY_STEP)
        {
            // The maze gives rooms types as it grows, but growth stops at the room cap. Each type
            // is therefore recomputed from the open ways reported by the room's actual neighbours.
            foreach (Room room in dungeon.roomList)
            {
                CellWays cellWays = dungeon.getAdajacentsRoomsForPos(room.posX, room.posY).getOpenWays();
                RoomType roomType = RoomType.getRoomTypeForAccess(cellWays);
                room.setRoomType(roomType.roomId);

            }
        }

        if(DungeonGenerator.STEP_BY_STEP) return dungeon;

        // The order matters. generateMonsterInDungeon looks up the treasure room, so the treasure
        // must exist first. Traps come after groups, so selectInterestedRoom scores rooms that
        // already hold a group as non-empty and skips them.
        placeTreasure();
        generateMonsterInDungeon();
        placeTrapInDungeon();

        Debug.Log(LitJson.JsonMapper.ToJson(dungeon));

        return dungeon;
    }

    /// <summary>
    /// Example with maxRooms 5: the entrance is at x=6, four rooms follow at x=7 to 10, and the one
    /// at x=10 (i == 3) becomes the treasure room. The initial types 13, 1 and 14 are overwritten
    /// by the retyping step unless STEP_BY_STEP is set.
    /// </summary>
    public Dungeon GeneratePirateDungeon()
    {
        dungeon = new Dungeon();

        dungeon.roomList = new List<Room>();
        Room entranceRoom = new Room();
        entranceRoom.posX = 6;
        entranceRoom.posY = 5;
        entranceRoom.setRoomType(13);
        entranceRoom.isEntrance = true;
        dungeon.roomList.Add(entranceRoom);

        Room currentRoom = entranceRoom;
        for (int i = 0; i < maxRooms-1; i++)
        {
            int x = currentRoom.posX + 1;
            int y = currentRoom.posY;

            Room room = new Room();
            room.posX = x;
            room.posY = y;
            room.setRoomType(1);
            room.managed = true;

            if (i == maxRooms-2) //last room
            {
                room.setRoomType(14);
                room.hasTreasure = true;
            }

            dungeon.roomList.Add(room);
            currentRoom = room;
        }

        if (!DungeonGenerator.STEP_BY_STEP)
        {
            foreach (Room room in dungeon.roomList)
            {
                CellWays cellWays = dungeon.getAdajacentsRoomsForPos(room.posX, room.posY).getOpenWays();
                RoomType roomType = RoomType.getRoomTypeForAccess(cellWays);
                room.setRoomType(roomType.roomId);

            }
        }

        if (DungeonGenerator.STEP_BY_STEP)
            return dungeon;

        GroupGenerator groupGenerator = new GroupGenerator(forcedTheme, dungeon.manorRestrictionList);
        // Integer division over every room except the entrance and the treasure room. For example,
        // maxThreat 25 with 7 rooms gives 25/5 = 5 per room. The division assumes at least three
        // rooms.
        int threatInRoom = maxThreat / (dungeon.roomList.Count - 2); //2 for entrance room and treasure room

        for (int i = 0; i < dungeon.roomList.Count; i++)
        {
            if (!dungeon.roomList[i].isEntrance && !dungeon.roomList[i].hasTreasure)
            {
                Group group = groupGenerator.generateGroup(false, threatInRoom);
                dungeon.roomList[i].group = group;
            }
        }

        Debug.Log(LitJson.JsonMapper.ToJson(dungeon));

        Debug.Log("Generation of pirate dungeon finished");

        for (int i = 0; i < dungeon.roomList.Count; i++)
        {
            Debug.Log("dungeon.roomList[" + i + "] : " + dungeon.roomList[i]);
        }

        return dungeon;
    }

    /// <summary>
    /// Scores each treasure candidate by its Manhattan distance from the entrance, plus 2 for dead
    /// ends. For example, a one-exit room at (9,3) with the entrance at (6,5) scores 3+2+2 = 7. All
    /// rooms tied at the highest score are kept and one is picked at random. The candidates come
    /// from MazeGenerator.possibleRoomsForTreasure, so this must follow generateRoomList.
    /// </summary>
    public void placeTreasure()
    {
        List<Room> roomAtBestDistance = new List<Room>();
        Room entranceRoom = dungeon.getEntranceRoom();
        int bestDistance = 0;
        foreach (Room room in MazeGenerator.possibleRoomsForTreasure)
        {
            int distance = Math.Abs(room.posX - entranceRoom.posX) + Math.Abs(room.posY - entranceRoom.posY);
            if (room.getNumberOfExit() == 1)
                distance += 2;

            if (bestDistance == distance)
            {
                roomAtBestDistance.Add(room);
            }
            if(distance > bestDistance)
            {
                roomAtBestDistance = new List<Room>();
                roomAtBestDistance.Add(room);
                bestDistance = distance;
            }
        }

        int rand = UnityEngine.Random.Range(0, roomAtBestDistance.Count); 
        roomAtBestDistance.ElementAt(rand).hasTreasure = true;
        Debug.Log("treasure in place : " + roomAtBestDistance.ElementAt(rand));
    }

    /// <summary>
    /// A boss group is generated only when buildingLevel is -1 and floorLevel is a multiple of 5.
    /// </summary>
    public void generateMonsterInDungeon()
    {
        bool isBoss = false;

        if (floorLevel % 5 == 0 && buildingLevel == -1)
            isBoss = true;

        GroupList groupList = new GroupList();

        GroupGenerator groupGenerator = new GroupGenerator(forcedTheme, dungeon.manorRestrictionList);

        //Generate group near treasure
        int threatMaxNearTreasure = (int) UnityEngine.Random.Range(maxThreat/3.5F, maxThreat/2.5F);
        // The float range is truncated, so maxThreat 25 gives a guard of 7 to 10 threat. This
        // guard goes into a random room next to the treasure and is not added to groupList, so it
        // does not count against the maxThreat budget of the loop below.
        Group groupBeforeTreasure = groupGenerator.generateGroup(isBoss, threatMaxNearTreasure);
        Room treasureRoom = dungeon.getTreasureRoom();
        List<Room> adjacentList = dungeon.getAdajacentsRoomsForPos(treasureRoom.posX,treasureRoom.posY).getAdjacentRoomList();
        
        if(adjacentList.Count == 1)
            adjacentList.ElementAt(0).group = groupBeforeTreasure;
        else
            adjacentList.ElementAt(UnityEngine.Random.Range(0,adjacentList.Count)).group = groupBeforeTreasure;


        // Each group draws from an integer range with an exclusive top; maxThreat 25 gives
        // Range(4, 6), so 4 or 5. The loop ends when the next group would overflow the budget or
        // no room can be found.
        while (groupList.getTotalThreat() < maxThreat)
        {
            int threat = UnityEngine.Random.Range(maxThreat/6, maxThreat/4);
            if (groupList.getTotalThreat() + threat > maxThreat)
            {
                return;
            }

            Group group = groupGenerator.generateGroup(false, threat);
            int counter = 0;

            while (counter < 5)
            {
                Room interestedRoom = selectInterestedRoom(TypeRoom.GROUP_ROOM);
                
                if (interestedRoom != null) 
                {
                    interestedRoom.group = group;
                    groupList.groupList.Add(group);
                    // 50 marks success. Any value below 50 after the inner loop means five lookups
                    // returned null, and generation stops.
                    counter = 50;
                }
                else
                    counter++;
            }

            if (counter < 50)
                return;
        }
    }

    public void placeTrapInDungeon()
    {
        // Stops when the dungeon holds maxTraps traps, after 30 iterations, or as soon as no room
        // is eligible. The trap is chosen without regard to the room it lands in.
        for(int i = 0; dungeon.getNumberOfTraps() < maxTraps  && i < 30;i ++)
        {
            Trap trap = selectATrap();

            Room interestedRoom = selectInterestedRoom(TypeRoom.TRAP_ROOM);
            if (interestedRoom == null)
                return;
            interestedRoom.trapId = trap.trapId;
        }
    }

    private Trap selectATrap()
    {
        List<Trap> list = GameModel.Instance.trapList.Where(o => o.themeMin <= Mathf.Abs(forcedTheme)).ToList(); //Math.abs because we can generate dungeon negative floor
        return list.ElementAt(UnityEngine.Random.Range(0, list.Count));
    }

    /// <summary>
    /// Scores each room: 5 per exit, -10 for each adjacent room holding the same kind of asset
    /// being placed, and -3 for each adjacent room holding any other asset. Occupied rooms are
    /// forced to -1. For example, a group placement in a 3-exit room with one grouped neighbour and
    /// one trapped neighbour scores 15-10-3 = 2. Only positive scores can win, so the result is
    /// null when nothing scores above 0.
    /// </summary>
    public Room selectInterestedRoom(TypeRoom typeRoom)
    {
        int bestRoomPoints = 0;
        Room bestRoom = null;
        List<Room> possibleRooms = new List<Room>();
        foreach (Room room in dungeon.roomList)
        {
            int roomPoint = 0;

            roomPoint += room.getNumberOfExit() * 5;

            int penaltyAdjacent = 10;
            int penaltyOtherAsset = 3;

            foreach (Room adjacent in dungeon.getAdajacentsRoomsForPos(room.posX, room.posY).getAdjacentRoomList())
            {
                if (adjacent.hasATrap() && typeRoom == TypeRoom.TRAP_ROOM)
                {
                    roomPoint -= penaltyAdjacent;
                }
                else if (adjacent.hasAGroup() && typeRoom == TypeRoom.GROUP_ROOM)
                {
                    roomPoint -= penaltyAdjacent;
                }
                else if (adjacent.hasAKey() && typeRoom == TypeRoom.KEY_ROOM)
                {
                    roomPoint -= penaltyAdjacent;
                }
                else if (adjacent.hasADoor() && typeRoom == TypeRoom.DOOR_ROOM)
                {
                    roomPoint -= penaltyAdjacent;
                }
                else
                {
                    if (adjacent.hasATrap() || adjacent.hasAGroup() || adjacent.hasAKey() || adjacent.hasADoor())
                    {
                        roomPoint -= penaltyOtherAsset;
                    }
                }
            }

            if (!room.isEmpty())
                roomPoint = -1;

            if (roomPoint > bestRoomPoints)
            {
                bestRoom = room;
                bestRoomPoints = roomPoint;
                possibleRooms = new List<Room>();
                possibleRooms.Add(bestRoom);
            }
            else if (roomPoint == bestRoomPoints && bestRoom != null)
            {
                possibleRooms.Add(room);
            }
        }

        // Ties at the best score are broken uniformly at random.
        if(possibleRooms.Count > 1)
            bestRoom = possibleRooms.ElementAt(UnityEngine.Random.Range(0, possibleRooms.Count));

        return bestRoom;
    }

}
