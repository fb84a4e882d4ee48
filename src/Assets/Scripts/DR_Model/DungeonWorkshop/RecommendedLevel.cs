/// <summary>
/// Level bands with explicit values, from ALL_LEVEL 0 to LVL_10 5.
/// </summary>
public enum RecommendedLevel
{
    ALL_LEVEL = 0,
    LVL_3_AND_BEFORE = 1,
    LVL_3_TO_5 = 2,
    LVL_5_TO_7 = 3,
    LVL_7_TO_9 = 4,
    LVL_10 = 5
}
