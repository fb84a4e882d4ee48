/// <summary>
/// Kinds of secondary event, from resources and potions to heals, poison or monsters.
/// </summary>
public enum SecondaryEventType
{
    RESOURCE,
    POTION,
    ITEM,
    WATER,
    BUFF,
    DEBUFF,
    DAMAGE_DEBUFF,
    POISON,
    DRUNK_EFFECT,
    HEAL,
    MANA_HEAL,
    STAMINA_HEAL,
    MONSTERS
}
