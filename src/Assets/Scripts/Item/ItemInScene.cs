/// <summary>
/// The scene an item is shown in; EQUIP shares the value of INVENTORY.
/// </summary>
public enum ItemInScene
{
    INVENTORY,
    EQUIP = INVENTORY,
    UNEQUIP,
    POTIONS,
    SHOP_BUY,
    SHOP_SELL,
    CRAFT,
    DROP_INFO
}
