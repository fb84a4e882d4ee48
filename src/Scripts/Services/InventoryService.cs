/*
 * Reads and changes the player's item stacks held in PlayerModel's inventory list, resolving each
 * id against GameModel's item definitions. Reads go through GetItemsInInventory, which builds a
 * new sorted list, optionally filtered by item type. That list leaves out entries with a count of
 * zero or less and ids with no definition. Adding and removing find the existing stack in that
 * list by item id, since ItemInventory equality ignores counts, and change its count in place. The
 * objects in the filtered list are the same ones stored in the inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class InventoryService
{
    public static List<ItemInventory> GetItemsInInventory()
    {
        return GetItemsInInventory(ItemFilter.ALL);
    }

    public static List<ItemInventory> GetItemsInInventory(ItemFilter itemFilter)
    {
        return GetItemsInInventory(itemFilter, false);

    }

    /// <summary>
    /// Type 2 is equipment, 1 is potions and 3 is resources; in a fight, potions flagged
    /// resetSkills are left out of the POTION filter.
    /// </summary>
    public static List<ItemInventory> GetItemsInInventory(ItemFilter itemFilter, bool inFight)
    {
        List<ItemInventory> itemInventoryListTemp = new List<ItemInventory>();
        foreach(ItemInventory itemInventory in PlayerModel.Instance.inventory.itemInventoryList)
        {
            Item item=GameModel.Instance.getItem(itemInventory.itemId);
            if (itemInventory.number <= 0  || item==null){
                continue;
            }
            switch(itemFilter)
            {
                case ItemFilter.ALL:
                    itemInventoryListTemp.Add(itemInventory);
                    break;
                case ItemFilter.EQUIPEMENT:
                    if(item.type == 2){
                        itemInventoryListTemp.Add(itemInventory);
                    }
                    break;
                case ItemFilter.POTION:
                    if(item.type == 1)
                    {
                        if (!(inFight && item.resetSkills)){
                            itemInventoryListTemp.Add(itemInventory);
                        }
                    }
                    break;
                case ItemFilter.RESOURCES:
                    if(item.type == 3){
                        itemInventoryListTemp.Add(itemInventory);
                    }
                    break;
            }
        }
        // Sort uses ItemInventory's comparison, ordering by item type first and then by finer
        // fields.
        itemInventoryListTemp.Sort();
        return itemInventoryListTemp;
    }

    /// <summary>
    /// Fills the inventory with one of each id below 125 that has a definition and a loadable
    /// sprite. It then adds 99 of each id from 1001 to 1011 and 3 of each id from 10001 to 10011.
    /// </summary>
    public static void fakeInventory()
    {
        for (int i = 0; i < 125; i++)
        {
            Item item = GameModel.Instance.getItem(i);
            if (item != null)
            {
                Sprite sprite = Resources.Load<Sprite>(item.getSpriteName());
                if (sprite != null)
                {
                    AddItem(i);
                }
            }
        }
        for (int i = 1001; i < 1012; i++)
        {
            AddNumberOfItem(i, 99);
        }
        for (int i = 10001; i <= 10011; i++)
        {
            AddNumberOfItem(i, 3);
        }
    }

    public static void cleanInventory()
    {
        PlayerModel.Instance.inventory.itemInventoryList.Clear();
    }

    public static ItemInventory getItemInInventoryForItemId(int itemId)
    {
        // Ids not held come back as a fresh stack with a count of 0, so GetNumberOfItem returns 0
        // for them.
        ItemInventory item = new ItemInventory(itemId, 0);
        if (!InventoryService.GetItemsInInventory().Contains(item))
        {
            return new ItemInventory(itemId, 0);
        }
        return InventoryService.GetItemsInInventory().ElementAt(InventoryService.GetItemsInInventory().IndexOf(item));
    }

    public static int GetNumberOfItem(int itemId)
    {
        return getItemInInventoryForItemId(itemId).number;
    }

    public static void AddItem(int itemId)
    {
        AddNumberOfItem(itemId, 1);
    }

    public static void AddNumberOfItem(int itemId, int number)
    {
        ItemInventory item = new ItemInventory(itemId, number);
        // A matching stack gets its count raised; otherwise the new stack object itself is
        // appended to the inventory.
        if (InventoryService.GetItemsInInventory().Contains(item))
        {
            ItemInventory itemInInventory = InventoryService.GetItemsInInventory().ElementAt(InventoryService.GetItemsInInventory().IndexOf(item));
            itemInInventory.number += number;
        }
        else
        {
            PlayerModel.Instance.inventory.itemInventoryList.Add(item);
        }
    }

    public static void RemoveItem(int itemId)
    {
        RemoveNumberOfItem(itemId, 1);
    }

    public static void RemoveNumberOfItem(int itemId, int number)
    {
        ItemInventory itemToRemove = new ItemInventory(itemId, number);
        if (InventoryService.GetItemsInInventory().Contains(itemToRemove))
        {
            ItemInventory item = InventoryService.GetItemsInInventory().ElementAt(InventoryService.GetItemsInInventory().IndexOf(itemToRemove));
            // Insufficient stock is only logged; the subtraction still happens.
            if (item.number < number)
            {
                UnityEngine.Debug.Log("Error : not enough item, please check number before use this function");
            }
            item.number -= number;
            if(item.number == 0)
            {
                InventoryService.GetItemsInInventory().Remove(item);
            }
        }
    }

}
