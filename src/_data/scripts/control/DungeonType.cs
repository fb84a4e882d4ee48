/// <summary>
/// CAMPAIGN, NORMAL, CLASSIC and PREGEN_DUNGEON share value 0, so they compare equal.
/// </summary>
public enum DungeonType
{
    CAMPAIGN = 0,
    NORMAL = CAMPAIGN,
    CLASSIC = CAMPAIGN,
    PREGEN_DUNGEON = CAMPAIGN,
    TEST_IT = 1,
    ARENA = 2,
    FRIEND_MATCH = 3,
    WORKSHOP = 4,
    INFINITE = 5,
    PIRATE = 6
}
