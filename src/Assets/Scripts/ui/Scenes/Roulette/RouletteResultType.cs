/// <summary>
/// Possible outcomes of a roulette spin, from nothing to gold, items, a fight or a skin.
/// </summary>
public enum RouletteResultType
{
    NOTHING,
    GOLD,
    BLUEPRINTS,
    RESOURCES,
    ITEM,
    PIRATE_ITEM,
    FIGHT,
    SKIN
}
