/*
 * Pairs an item id with a held count and defines identity and sort order for inventory lists.
 * Equality and the hash code use only the id, so list lookups match any entry with the same id
 * whatever its count. Sorting looks up both items' definitions in GameModel and compares them
 * field by field.
 */
using System;

public class ItemInventory: IComparable {
    public ItemInventory()
    {}

    public ItemInventory(int _itemId, int _number)
    {
        itemId = _itemId;
        number = _number;
    }

    public int itemId { get; set; }

    public int number { get; set; }

    private Item linkedItem;

    public override bool Equals(object obj)
    {
        ItemInventory item = obj as ItemInventory;
        if (item == null)
        {
            return false;
        }
        return itemId.Equals(item.itemId);
    }
    public override int GetHashCode()
    {
        return this.itemId;
    }

    /// <summary>
    /// Compares type, then potionCategory, place, subCategory and lvl_req, and returns at the first
    /// difference; for example, equal types with potion categories 1 and 2 give -1. Only this
    /// side's definition is cached, in linkedItem.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
        ItemInventory itemInvenlory2 = (ItemInventory)obj;
        Item item2 = GameModel.Instance.getItem(itemInvenlory2.itemId);

        if (linkedItem == null)
        {
            linkedItem = GameModel.Instance.getItem(itemId);
        }
        Item item1 = linkedItem;

        if (item1.type < item2.type)
        {
            return -1;
        }
        else if (item1.type > item2.type)
        {
            return 1;
        }
        if (item1.potionCategory < item2.potionCategory){
            return -1;
        }else if(item1.potionCategory > item2.potionCategory){
            return 1;
        }
        if (item1.place < item2.place)
        {
            return -1;
        }
        else if (item1.place > item2.place)
        {
            return 1;
        }
        if (item1.subCategory < item2.subCategory)
        {
            return -1;
        }
        else if (item1.subCategory > item2.subCategory)
        {
            return 1;
        }
        if (item1.lvl_req < item2.lvl_req)
        {
            return -1;
        }
        else if (item1.lvl_req > item2.lvl_req)
        {
            return 1;
        }

        return 0;
    }
}
