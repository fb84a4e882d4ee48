public enum ItemInScene
{
    INVENTORY,
    EQUIP,
    UNEQUIP,
    POTIONS,
    SHOP_BUY,
    SHOP_SELL,
    CRAFT,
    DROP_INFO
}
