/// <summary>
/// Names of text colour themes, starting with NONE.
/// </summary>
public enum TextThemeColor
{
    NONE,
    BLUE_TEXT,
    DARK_ORANGE_TEXT,
    DARK_YELLOW_TEXT,
    LIGHT_GREY_TEXT,
    LIFE,
    RED,
    MANA,
    BLUE,
    STAMINA,
    CRIT,
    PARADE,
    GREY,
    HEAL,
    GREEN
}
