/// <summary>
/// Crafter filter choices: seven crafter kinds, then ALL, numbered 0 to 7.
/// </summary>
public enum CrafterFilter
{
    BLACKSMITH,
    METALWORKER,
    SHOEMAKER,
    CARPENTER,
    JEWELER,
    ALCHEMIST,
    ENCHANTER,
    ALL
}
