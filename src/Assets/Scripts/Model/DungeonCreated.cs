/*
 * Wraps a Dungeon with the metadata used when it is listed or shared on the workshop: name,
 * category, language, size, status, recommended level and workshop fields. The stored size only
 * changes when refreshSize recounts the rooms.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DungeonCreated
{

    public string dungeonName;

    public Dungeon dungeon;
    public DungeonCategory category;
    public DungeonLanguage language;
    public DungeonSize size;

    public DungeonWorkshopStatus status;

    public RecommendedLevel recommendedLevel;
    public PreviewAvailableEnum previewType;

    public string customPath;

    public bool sharedOnWorkshop;
    public ulong workshopId;
    public string workshopTitle;
    public string workshopDescription;
    /// <summary>
    /// A new entry holds a fresh starter Dungeon and a default name built from the player's
    /// nickname.
    /// </summary>
    public DungeonCreated()
    {
        dungeon = new Dungeon();
        dungeonName = getDefaultName();
        workshopDescription = string.Empty;
    }
    public string getDefaultName()
    {
        return Strings.Get("MY_DUNGEON").Replace("[NICKNAME]", PlayerModel.Instance.player.onlineProfile.playerName);
    }

    /// <summary>
    /// True when this dungeon's unique id equals that of the dungeon on the player's online
    /// profile; false if either dungeon is missing.
    /// </summary>
    public bool isActive()
    {
        if (dungeon == null || PlayerModel.Instance.player.onlineProfile.dungeon == null)
        {
            return false;
        }
        Debug.Log("dungeon id : " + dungeon.dungeonUniqueId);
        Debug.Log("current id : " + PlayerModel.Instance.player.onlineProfile.dungeon.dungeonUniqueId);

        return (dungeon.dungeonUniqueId.Equals(PlayerModel.Instance.player.onlineProfile.dungeon.dungeonUniqueId));
    }
    public DungeonSize refreshSize()
    {
        size = calculateDungeonSize();
        return size;
    }

    /// <summary>
    /// Thresholds by room count are: up to 20 SMALL, 21–40 MEDIUM, 41–75 BIG, and above that GIANT.
    /// The five-room starter is SMALL, and 50 rooms give BIG.
    /// </summary>
    DungeonSize calculateDungeonSize()
    {
        if (dungeon.roomList.Count <= 20)
        {
            return DungeonSize.SMALL;
        }

        if (dungeon.roomList.Count <= 40)
        {
            return DungeonSize.MEDIUM;
        }

        if (dungeon.roomList.Count <= 75)
        {
            return DungeonSize.BIG;
        }
        return DungeonSize.GIANT;
    }
}
