/*
 * Maps game stat names to the Game Center achievements they advance, and each achievement to the
 * count that completes it, all from one static table. getiOSAchievementIdForGameStat reads the
 * table from a stat to its achievement ids. getMaxNumberForAchievement reads it the other way,
 * from an achievement id to its target count.
 */
using System.Collections.Generic;
using System.Linq;

public class AchievementsMapper {
    // game stat -> Game Center achievements that count it, each with the number that completes it
    private static Dictionary<string, Dictionary<string, int>> achievementsForGameStat = new Dictionary<string, Dictionary<string, int>> {
        { "CRAFT", new Dictionary<string, int> { { "dr.craft_10", 10 }, { "dr.craft_100", 100 } } },
        { "CRAFT_POTION", new Dictionary<string, int> { { "dr.craft_potion_20", 20 } } },
        { "GAMBLING", new Dictionary<string, int> { { "dr.gambling_10", 10 } } },
        { "DUNGEON_FINISHED", new Dictionary<string, int> { { "dr.dungeon_finished_10", 10 }, { "dr.dungeon_finished_50", 50 } } },
        { "FINISH_A_FULL_MANOR", new Dictionary<string, int> { { "dr.full_manor", 1 } } },
        { "WIN_ARENA_MATCH", new Dictionary<string, int> { { "dr.win_arena_10", 10 } } },
        { "PLAY_MATCH_WITH_FRIEND", new Dictionary<string, int> { { "dr.friend_match", 1 } } },
        { "BAIT_SKILL_USED", new Dictionary<string, int> { { "dr.bait_skill_50", 50 } } },
        { "SCOUT_SKILL_USED", new Dictionary<string, int> { { "dr.scout_skill_50", 50 } } },
        { "SECONDARY_EVENT_INSPECTED", new Dictionary<string, int> { { "dr.inspect_100", 100 } } },
        { "TRAP_DETECTION", new Dictionary<string, int> { { "dr.trap_detection_50", 50 } } },
        { "BUILD_VAMPIRIC_DAGGER", new Dictionary<string, int> { { "dr.vampiric_dagger", 1 } } },
        { "SHARE_DUNGEON", new Dictionary<string, int> { { "dr.share_dungeon", 1 } } }
    };

    /// <summary>
    /// An unknown stat gives an empty list rather than an exception. For example, CRAFT gives
    /// dr.craft_10 and dr.craft_100.
    /// </summary>
    public static List<string> getiOSAchievementIdForGameStat(string gameStat) {
        if (!achievementsForGameStat.ContainsKey(gameStat)) {
            return new List<string>();
        }
        return achievementsForGameStat[gameStat].Keys.ToList();
    }

    /// <summary>
    /// Searches every stat's map and returns the first hit, and an id found nowhere gives 1. For
    /// example, dr.dungeon_finished_50 returns 50, and an unlisted id returns 1.
    /// </summary>
    public static int getMaxNumberForAchievement(string achievementId) {
        foreach (Dictionary<string, int> achievements in achievementsForGameStat.Values) {
            if (achievements.ContainsKey(achievementId)) {
                return achievements[achievementId];
            }
        }
        return 1;
    }
}
