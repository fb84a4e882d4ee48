/*
 * Static helpers that start each kind of dungeon run and keep the run state on the DungeonModel
 * singleton: keys, cleaned rooms, timer, heroic flag and mode. Each entry point resets the timer
 * and heals the team. All of them except BeginDungeon also clear the heroic flag, set the dungeon
 * type and load the exploration scene. The remaining methods read or update that shared state,
 * filter the drop pool by item level, and find rooms on a grid by coordinates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DungeonService {
    /// <summary>
    /// Holds the number of the quest being played; every entry point other than BeginDungeon sets
    /// it to 0.
    /// </summary>
    public static int currentQuestId = 0;

    public static Quest GetHeroicVersionOfThis(Quest quest)
    {
        return GameModel.Instance.GetHeroicQuest(quest.number);
    }

    public static void BeginDungeon(Quest quest)
    {
        // The heroic swap happens before the instance is created, so both the dungeon and
        // currentQuestId use the heroic quest. BeginDungeon neither sets dungeonType nor loads a
        // scene.
        if (DungeonModel.Instance.isHeroic)
        {
            quest = GetHeroicVersionOfThis(quest);
        }
        DungeonModel.Instance.createDungeonInstance(quest);
        currentQuestId = quest.number;
        DungeonModel.Instance.timer = 0;

        healTeam();
    }

    public static void BeginDungeonToTestIt(Dungeon dungeon)
    {
        DungeonModel.Instance.isHeroic = false;
        DungeonModel.Instance.instantiateDungeon(dungeon);
        DungeonModel.Instance.dungeonType = DungeonType.TEST_IT;
        currentQuestId = 0;
        DungeonModel.Instance.timer = 0;

        healTeam();

        // healTeam runs before the scene load, so the team starts the run fully restored.
        SceneTransition.LoadScene("ExplorationScene");
    }

    public static void BeginWorkshopDungeon(Dungeon dungeon, ulong dungeonWorkshopId, string dungeonName)
    {
        DungeonModel.Instance.isHeroic = false;
        DungeonModel.Instance.instantiateDungeon(dungeon);
        DungeonModel.Instance.dungeonType = DungeonType.WORKSHOP;
        DungeonModel.Instance.workshopDungeonId = dungeonWorkshopId;
        DungeonModel.Instance.workshopDungeonName = dungeonName;
        currentQuestId = 0;
        DungeonModel.Instance.timer = 0;

        healTeam();

        SceneTransition.LoadScene("ExplorationScene");
    }


    public static void BeginMatch(OnlineMatch match)
    {
        DungeonModel.Instance.isHeroic = false;
        DungeonModel.Instance.instantiateDungeon(match.player.dungeon);
        DungeonModel.Instance.dungeonType = DungeonType.ARENA;
        DungeonModel.Instance.match = match;
        currentQuestId = 0;
        DungeonModel.Instance.timer = 0;

        healTeam();

        SceneTransition.LoadScene("ExplorationScene");
    }

    public static void BeginFriendMatch(OnlineMatch match)
    {
        DungeonModel.Instance.isHeroic = false;
        DungeonModel.Instance.instantiateDungeon(match.player.dungeon);
        DungeonModel.Instance.dungeonType = DungeonType.FRIEND_MATCH;
        DungeonModel.Instance.match = match;
        currentQuestId = 0;
        DungeonModel.Instance.timer = 0;

        healTeam();
        Debug.Log("### BEGIN MATCH : " + match.matchId);
        SceneTransition.LoadScene("ExplorationScene");
    }

    /// <summary>
    /// Types without a case, such as WORKSHOP, log an error and return an empty string rather than
    /// a localized label.
    /// </summary>
    public static string getModeText()
    {
        string modeKey = string.Empty;
        switch (DungeonModel.Instance.dungeonType)
        {
            case DungeonType.CAMPAIGN:
                modeKey = "NORMAL_MODE";
                if (DungeonModel.Instance.isHeroic)
                {
                    modeKey = "HEROIC_MODE";
                }
                break;
            case DungeonType.TEST_IT:
                modeKey = "TEST_MODE";
                break;
            case DungeonType.ARENA:
                modeKey = "ARENA_MODE";
                break;
            case DungeonType.FRIEND_MATCH:
                modeKey = "FRIENDS_MODE";
                break;
            case DungeonType.INFINITE: 
                modeKey = "INFINITE_MODE";
                break;
            case DungeonType.PIRATE:
                modeKey = "PIRATE_MODE";
                break;
            default:
                Debug.LogError("Warning, mode " + DungeonModel.Instance.dungeonType + " hasn't key defined");
            break;
        }

        if (modeKey.Equals(string.Empty)){
            return modeKey;
        }
        Debug.Log("mode : "+ Strings.Get(modeKey));
        return Strings.Get(modeKey);     
    }

    public static void healTeam()
    {
        // Each warrior gets RefreshStats followed by fullRefresh, in that order.
        foreach (Warrior w in PlayerModel.Instance.team.warriorList)
        {
            w.RefreshStats();
            w.fullRefresh();
        }
    }

    public static string timeFromBegin()
    {
        return getTimeFormatFromSeconds(DungeonModel.Instance.timer);
    }
    public static string getTimeFormatFromSeconds(int seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        // Only the minutes and seconds components are shown, so hours are dropped: 3725 seconds
        // (1h 2m 5s) prints "02 : 05".
        return t.Minutes.ToString("00") + " : " + t.Seconds.ToString("00");
    }

    public static bool isRoomCleaned(int roomIndex)
    {
        // A list that was never created means no room has been cleaned yet; the lookup is a linear
        // scan.
        if (DungeonModel.Instance.cleanedRoomIndex == null) return false;
        foreach (int cleanedRoom in DungeonModel.Instance.cleanedRoomIndex)
        {
            if (cleanedRoom == roomIndex)
            {
                return true;
            }
        }
        return false;
    }

    public static void setRoomAsCleaned(int roomIndex)
    {
        // The duplicate check keeps each room index in the list at most once, and the list is
        // created on first use.
        if (!isRoomCleaned(roomIndex))
        {
            if (DungeonModel.Instance.cleanedRoomIndex == null) DungeonModel.Instance.cleanedRoomIndex = new List<int>();
            DungeonModel.Instance.cleanedRoomIndex.Add(roomIndex);
        }
    }

    public static List<Item> getDropPossibleList(int itemLevel){
        Debug.Log("give drop with max level : " + itemLevel);
        List<Item> itemList = new List<Item>();
        int minLevel = ItemLevelUtil.getMinLevelForItemLevel(itemLevel);

        foreach (Item item in GameModel.Instance.getAllItems())
        {
            // Unlike getItemForSecondaryEvent, this pool also requires the item to be global,
            // while still excluding drop-only items.
            if (!item.global || item.onlyAvailableInDrop)
            {
                continue;
            }

            bool meetLevelCondition = (item.lvl_req <= itemLevel && item.lvl_req >= minLevel);
            if (item.ignoreLevel || meetLevelCondition)
            {
                itemList.Add(item);
            }
        }

        return itemList;
    }


    public static bool hasEnoughKey(int keyNumber)
    {
        return DungeonModel.Instance.numberOfKey >= keyNumber;
    }

    public static void addAKey()
    {
        DungeonModel.Instance.numberOfKey++;
    }

    public static void removeKeys(int number)
    {
        // No lower bound is applied, so the count goes below zero when number exceeds it.
        DungeonModel.Instance.numberOfKey -= number;
    }

    public static int getNumberOfKey()
    {
        return DungeonModel.Instance.numberOfKey;
    }

    public static bool hasAHeroicKey()
    {
        return DungeonModel.Instance.hasHeroicKey;
    }

    public static void obtainHeroicKey()
    {
        DungeonModel.Instance.hasHeroicKey = true;
    }

    public static bool canTakeAnotherPotion()
    {
        return true;
    }

    public static bool doesPlayerRespectDialogCondition(DialogCondition condition, string conditionValue)
    {
        // Only HAS_READ_DIALOG is checked; any other condition counts as met.
        switch (condition)
        {
            case DialogCondition.HAS_READ_DIALOG:
                return PlayerModel.Instance.hasAlreadyReadDialogForCondition(conditionValue);
            default:
                return true;
        }
    }

    public static AdjacenteRooms getAdajacentsRoomsForPosInList(int posX, int posY, List<Room> roomList)
    {
        AdjacenteRooms ar = new AdjacenteRooms();

        // Up is posY + 1 and bottom is posY - 1, so y grows upward. A side that is missing or not
        // accessible is left unassigned on the result.
        Room roomUp = getRoomForPositions(posX, posY + 1, roomList);
        if (roomUp != null && roomUp.isRoomAccessible())
        {
            ar.roomUp = roomUp;
        }

        Room roomRight = getRoomForPositions(posX + 1, posY, roomList);
        if (roomRight != null && roomRight.isRoomAccessible())
        {
            ar.roomRight = roomRight;
        }

        Room roomBottom = getRoomForPositions(posX, posY - 1, roomList);
        if (roomBottom != null && roomBottom.isRoomAccessible())
        {
            ar.roomBottom = roomBottom;
        }

        Room roomLeft = getRoomForPositions(posX - 1, posY, roomList);
        if (roomLeft != null && roomLeft.isRoomAccessible())
        {
            ar.roomLeft = roomLeft;
        }
        return ar;
    }

    public static Room getRoomForPositions(int posX, int posY, List<Room> roomList)
    {
        // Returns the first room at those coordinates, or null when none matches.
        foreach (Room r in roomList) {
            if (r.posX == posX && r.posY == posY) {
                return r;
            }
        }
        return null;
    }

    public static int getDistanceToTreasure(Room room)
    {
        Room treasureRoom = DungeonModel.Instance.dungeon.getTreasureRoom();
        // Manhattan distance: treasure at (3,1) and room at (0,4) give 3 + 3 = 6.
        return Math.Abs(treasureRoom.posX - room.posX) + Math.Abs(treasureRoom.posY - room.posY);
    }
}
