/// <summary>
/// Workshop dungeon category, each member pinned to an explicit value from 0 to 3.
/// </summary>
public enum DungeonCategory
{
    STORY = 0,
    PUZZLE = 1,
    CHALLENGING = 2,
    FUN = 3
}
