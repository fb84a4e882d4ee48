/// <summary>
/// Workshop dungeon size from SMALL 0 to GIANT 3, with explicit values.
/// </summary>
public enum DungeonSize
{
    SMALL = 0,
    MEDIUM = 1,
    BIG = 2,
    GIANT = 3
}
