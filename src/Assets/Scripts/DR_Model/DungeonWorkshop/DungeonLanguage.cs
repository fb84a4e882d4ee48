/// <summary>
/// Workshop dungeon languages, each pinned to an explicit number from ENGLISH 0 to KOREAN 16.
/// </summary>
public enum DungeonLanguage
{
    ENGLISH = 0,
    FRENCH = 1,
    GERMAN = 2,
    RUSSIAN = 3,
    SPANISH = 4,
    POLISH = 5,
    ITALIAN = 6,
    PORTUGUESE = 7,
    CHINESE = 8,
    SWEDISH = 9,
    CZECH = 10,
    HUNGARIAN = 11,
    DANISH = 12,
    JAPANESE = 13,
    GREEK = 14,
    NORWEGIAN = 15,
    KOREAN = 16
}
