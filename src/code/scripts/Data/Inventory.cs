/*
 * A local list of inventory items that starts empty and names inventory.json as its storage file.
 */
using System.Collections.Generic;

public class Inventory : LocalDataObject
{
    public string STORAGE_FILE = "inventory.json";

    public Inventory()
    {
        itemInventoryList = new List<ItemInventory>();
    }

    public List<ItemInventory> itemInventoryList { get; set; }
}
