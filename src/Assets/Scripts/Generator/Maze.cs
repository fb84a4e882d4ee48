/*
 * Grows a connected set of rooms outward from an entrance at (6,5), ring by ring. All state is
 * static, so only one generation runs at a time, and DungeonGenerator reads roomList and
 * possibleRoomsForTreasure afterwards. addChildrenOnCase gives a room its exits. When nothing is
 * pending, it queues a child cell behind each exit of the rooms finished in the current ring.
 * generateNextRooms then works through that queue, recursing into addChildrenOnCase for each
 * child. Queuing stops once roomList reaches maxNumberOfCase, and the ring's rooms then become
 * treasure candidates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class MazeGenerator
{
    /// <summary>
    /// Room cap, overwritten by each generateRoomList call; roomList.Count is compared against it.
    /// </summary>
    private static int maxNumberOfCase = 25;
    /// <summary>
    /// Counts rings; reset to 1 per generation and incremented each time a new ring is grown.
    /// </summary>
    private static int currentLevel = 1;

    /// <summary>
    /// Rooms appended during the current ring, checked by isAnyPossibleExitForThisLevel to decide
    /// whether a dead end must be rerolled.
    /// </summary>
    public static List<Room> roomListAtThisLevel = new List<Room>();
    private static List<RoomNode> roomManagedInThisFloor = new List<RoomNode>();
    private static List<RoomNode> roomToManageInThisFloor = new List<RoomNode>();

    public static List<Room> roomList;
    /// <summary>
    /// Filled only in addChildrenOnCase once the cap is reached; placeTreasure picks from it.
    /// </summary>
    public static List<Room> possibleRoomsForTreasure;

    /// <summary>
    /// Counts addChildrenOnCase calls; generateRoomList never resets it, and generateRoomType
    /// declares its own local of the same name.
    /// </summary>
    static int security = 0;

    public MazeGenerator() { }

    /// <summary>
    /// Resets all static state, so each call starts fresh. The entrance gets type 11, 12 or 13,
    /// since the integer Range excludes 3. The whole maze is built recursively before this returns,
    /// unless STEP_BY_STEP is set.
    /// </summary>
    public static List<Room> generateRoomList(int maxRoomNumber)
    {
        Debug.Log("generate " + maxRoomNumber + " rooms");

        roomList = new List<Room>();
        possibleRoomsForTreasure = new List<Room>();
        roomManagedInThisFloor = new List<RoomNode>();
        roomToManageInThisFloor = new List<RoomNode>();
        roomListAtThisLevel = new List<Room>();
        currentLevel = 1;
        maxNumberOfCase = maxRoomNumber;

        int rand = Random.Range(0, 3);
        int caseId = 11 + rand;
        Room firstRoom = new Room();
        firstRoom.posX = 6;
        firstRoom.posY = 5;
        firstRoom.setRoomType(caseId);
        firstRoom.isEntrance = true;

        roomList.Add(firstRoom);
        // The entrance is registered as managed in ring 1 so that the first pass queues children
        // behind its exits.
        roomManagedInThisFloor.Add(new RoomNode(firstRoom, null));
        addChildrenOnCase(firstRoom, null);

        return roomList;
    }


    /// <summary>
    /// The entrance keeps its preset type; other rooms get a random type opening back toward their
    /// parent.
    /// </summary>
    public static void addChildrenOnCase(Room room, Room parentRoom)
    {
        security++;

        if (!room.isEntrance)
        {
            generateRoomType(room, parentRoom);

            //hard op to force number of exit for beining sure to not having a maze with dead end
            while (room.getNumberOfExit() == 1 && (roomList.Count < (maxNumberOfCase*0.75) && !isAnyPossibleExitForThisLevel()))
            {
                // Example: with a cap of 90 the limit is 67.5. A one-exit room is rerolled while
                // fewer than 68 rooms exist and no other room in the ring can continue.
                generateRoomType(room, parentRoom);
            }
        }



        room.managed = true;

        if (roomToManageInThisFloor.Count == 0) //roomToManage list had been emptied by the user of this generator, we need to add the root node of this floor
        {
            foreach (RoomNode roomNode in roomManagedInThisFloor)
            {
                Room roomToManage = roomNode.room;
                if (roomList.Count < maxNumberOfCase) //no more room, don't manage new room
                {
                    if (roomToManage.canGoBottom()) //bas
                        MazeGenerator.tryAddChildrenAtPos(CaseDirection.BOTTOM, roomToManage);

                    if (roomToManage.canGoRight())//droite
                        MazeGenerator.tryAddChildrenAtPos(CaseDirection.RIGHT, roomToManage);

                    if (roomToManage.canGoTop())//haut
                        MazeGenerator.tryAddChildrenAtPos(CaseDirection.TOP, roomToManage);

                    if (roomToManage.canGoLeft())//gauche
                        MazeGenerator.tryAddChildrenAtPos(CaseDirection.LEFT, roomToManage);
                }
                else
                {
                    foreach (RoomNode rm in roomManagedInThisFloor)
                    {
                        // This branch runs once for each remaining room in the outer loop, so a
                        // room can be added to the candidates more than once, which weights it in
                        // placeTreasure's random pick.
                        possibleRoomsForTreasure.Add(rm.room);
                    }
                }
            }

            //we reset room managed for the level and generate new room just to be sure to have only 2 floors
            roomManagedInThisFloor = new List<RoomNode>();

            // With STEP_BY_STEP set, the pending children stay queued for generateNextLevelRooms.
            if(!DungeonGenerator.STEP_BY_STEP) generateNextRooms();

        }
        
    }

    //roomManagedInThisFloor : already add children

    //roomToManageInThisFloor : wait to add  children

    //when recursive add children find that a room don't need to add child on a floor, 
    //she does not go to the next level

    //if in the same level all rooms are managed, I move theme to roomManagedInThisFloor
    //and I retrigger the update system

    //so I have to check if some rooms can go to the next floor
    private static bool isAnyPossibleExitForThisLevel()
    {
        if (roomToManageInThisFloor.Count > 0)
            return true;

        foreach (Room room in roomListAtThisLevel)
        {
            if (room.getNumberOfExit() > 1)
            {
                return true;
            }

        }
        return false;
    }

    //adding new room
    public static void generateNextRooms()
    {
        currentLevel++;

        // Iterates over a copy, because the recursive addChildrenOnCase calls add to
        // roomToManageInThisFloor, and changing a List while enumerating it throws.
        List<RoomNode> recopyRoomToManageInThisFloor = new List<RoomNode>();

        foreach (RoomNode roomNode in roomToManageInThisFloor)
        {
            recopyRoomToManageInThisFloor.Add(roomNode);
        }

        roomListAtThisLevel = new List<Room>();

        foreach (RoomNode roomNode in recopyRoomToManageInThisFloor)
        {
            roomManagedInThisFloor.Add(new RoomNode(roomNode.room, roomNode.parent));
            roomToManageInThisFloor.Remove(new RoomNode(roomNode.room, roomNode.parent));

            // The room's exits are chosen, and deeper rings may be grown recursively, before the
            // room itself is appended to roomList.
            addChildrenOnCase(roomNode.room, roomNode.parent);

            roomList.Add(roomNode.room);            
            roomListAtThisLevel.Add(roomNode.room);
        }
    }

   // adding new room on multiple floor
    public static void generateNextLevelRooms()
    {
        roomList = DungeonModel.Instance.dungeon.roomList;

        currentLevel++;

        List<RoomNode> recopyRoomToManageInThisFloor = new List<RoomNode>();

        foreach (RoomNode roomNode in roomToManageInThisFloor)
        {
            recopyRoomToManageInThisFloor.Add(roomNode);
        }

        roomListAtThisLevel = new List<Room>();

        foreach (RoomNode roomNode in recopyRoomToManageInThisFloor)
        {
            roomManagedInThisFloor.Add(new RoomNode(roomNode.room, roomNode.parent));
            roomToManageInThisFloor.Remove(new RoomNode(roomNode.room, roomNode.parent));

            addChildrenOnCase(roomNode.room, roomNode.parent);

            roomList.Add(roomNode.room);
            roomListAtThisLevel.Add(roomNode.room);
        }
    }

    /// <summary>
    /// The integer Range gives 1 to 99: 1 to 34 means 2 exits, 35 to 89 means 3, 90 to 94 means 4,
    /// and 95 to 99 means 1. The room starts with one door facing its parent; a room to the
    /// parent's right (larger posX) opens left. Random sides are then added until the exit count is
    /// reached or 25 attempts have passed. A drawn side that is already open adds nothing.
    /// </summary>
    public static void generateRoomType(Room room, Room parentRoom)
    {
        if (parentRoom == null) return;

        int rand = Random.Range(1, 100);

        int numberOfExit = 0;

        if (rand < 35)
        {
            numberOfExit = 2;
        }
        else if (rand < 90)
        {
            numberOfExit = 3;
        }
        else if (rand < 95)
        {
            numberOfExit = 4;
        }
        else if (rand <= 100)
        {
            numberOfExit = 1;
        }

        CellWays cellWaysFromParent = new CellWays();

        if (room.posX > parentRoom.posX)
            cellWaysFromParent.left = true;
        if (room.posX < parentRoom.posX)
            cellWaysFromParent.right = true;
        if (room.posY < parentRoom.posY)
            cellWaysFromParent.top = true;
        if (room.posY > parentRoom.posY)
            cellWaysFromParent.bottom = true;

        room.setRoomType(RoomType.getRoomTypeForAccess(cellWaysFromParent).roomId);



        int security = 0;
        while (numberOfExit > room.getNumberOfExit() && security < 25)
        {
            int rand2 = Random.Range(1, 5);
            // Starts from the current ways so that each attempt adds at most one door and keeps
            // the parent door.
            CellWays possibleCellWays = CellWays.cellWayFromRoom(room);
            switch (rand2)
            {
                case 1:
                    possibleCellWays.right = true;
                    break;
                case 2:
                    possibleCellWays.left = true;
                    break;
                case 3:
                    possibleCellWays.bottom = true;
                    break;
                case 4:
                    possibleCellWays.top = true;
                    break;
                default:
                    break;
            }

            security++;
            room.setRoomType(RoomType.getRoomTypeForAccess(possibleCellWays).roomId);
        }

        if (security >= 20)
        {
            Debug.Log("error, impossible to fin a good roomtype");
        }
    }

    /// <summary>
    /// TOP means posY + 1 and BOTTOM means posY - 1, which matches generateRoomType: a child above
    /// its parent gets a bottom door. Cells already in roomList are skipped.
    /// </summary>
    public static void tryAddChildrenAtPos(CaseDirection direction, Room parentRoom)
    {
        int x;
        int y;

        switch (direction)
        {
            case CaseDirection.TOP:
                x = parentRoom.posX;
                y = parentRoom.posY + 1;
                break;
            case CaseDirection.BOTTOM:
                x = parentRoom.posX;
                y = parentRoom.posY - 1;
                break;
            case CaseDirection.LEFT:
                x = parentRoom.posX - 1;
                y = parentRoom.posY;
                break;
            case CaseDirection.RIGHT:
                x = parentRoom.posX + 1;
                y = parentRoom.posY;
                break;
            default:
                Debug.Log("Error, direction " + direction + " not defined");
                return;
        }

        if (doesRoomAlreayExistAtPositions(x, y))
        {
            return;
        }

        addChildrenAtPos(x, y, parentRoom);
    }

    /// <summary>
    /// When two parents reach the same cell within one ring, only one pending node is created,
    /// linked to whichever parent queued it first.
    /// </summary>
    public static void addChildrenAtPos(int posX, int posY, Room parentRoom)
    {
        if (doesRoomAlreadyInRoomToManage(posX, posY)) // we have already need a room node to manage this position
        {
            return;
        }

        Room room = new Room();
        room.posX = posX;
        room.posY = posY;

        roomToManageInThisFloor.Add(new RoomNode(room, parentRoom));
    }

    /// <summary>
    /// Linear scan over roomList. Rooms still being expanded in generateNextRooms are not yet in
    /// this list.
    /// </summary>
    public static bool doesRoomAlreayExistAtPositions(int posX, int posY)
    {
        foreach (Room room in roomList)
        {
            if (room.posX == posX && room.posY == posY)
            {
                return true;
            }
        }

        return false;
    }

    public static bool doesRoomAlreadyInRoomToManage(int posX, int posY)
    {
        foreach (RoomNode roomNode in roomToManageInThisFloor)
        {
            if (roomNode.room.posX == posX && roomNode.room.posY == posY)
            {
                return true;
            }
        }

        return false;
    }
}
