/*
 * Builds and caches the shop's stock and handles buying and selling against the player's gold and
 * inventory. GetItemInShop returns the cached stock until player.needRefreshShop is set again. It
 * then draws random items allowed by the player's level, with per-type caps, and stores them on
 * the player. Buying and selling change inventory and gold through InventoryService and
 * PlayerService, then save the whole player model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopService
{

    /// <summary>
    /// Per-type caps used while drawing stock: type 2 against the weapon cap, type 1 against
    /// potions and type 3 against resources.
    /// </summary>
    private static int numberMaxOfWeaponsInShop = 2;
    private static int numberMaxOfPotionsInShop = 3;
    private static int numberMaxOfResourcesInShop = 6;

    public static int GetCountdownBeforeRefresh()
    {
        return 900;
    }
    
    public static List<Item> GetItemInShop()
    {

        if (!PlayerModel.Instance.player.needRefreshShop)
        {
            return PlayerModel.Instance.player.itemsInShopList;
        }

        // The flag is cleared before building, so later calls return the cached list until
        // something sets it again.
        PlayerModel.Instance.player.needRefreshShop = false;

        List<Item> itemList = new List<Item>();


        // Candidates are the shop-available items whose lvl_req does not exceed the item level for
        // the player's current quest.
        List<Item> possibleItemList = GameModel.Instance.getAllItems().Where(obj => obj.lvl_req <= PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber) && obj.isAvailableInShop()).ToList();
        int numberOfItems = possibleItemList.Count;
        int weaponCount = 0;
        int potionCount = 0;
        int resourceCount = 0;

        // Players below quest 10 always get item 10000 first, and it counts toward the potion cap.
        if(PlayerModel.Instance.player.currentQuestNumber < 10)
        {
            // on force l'ajout d'une  potion base dans le shop pour ceux qui ne sont pas encore avancé
            itemList.Add(GameModel.Instance.getItem(10000));
            potionCount++;
        }

        // 150 try loop
        for (int i = 150; itemList.Count < 8 && i > 0 ; i--)
        {
            int random = UnityEngine.Random.Range(0, numberOfItems);

            Item item = possibleItemList.ElementAt(random);

            if(item.type== 2 && weaponCount + 1 <= numberMaxOfWeaponsInShop)
            {
                weaponCount++;
                itemList.Add(item);
            }
            if (item.type == 1 && potionCount + 1 <= numberMaxOfPotionsInShop)
            {
                potionCount++;
                itemList.Add(item);
            }
            if (item.type == 3 && resourceCount +1 <= numberMaxOfResourcesInShop)
            {
                itemList.Add(item);
                resourceCount++;
            }
        }
        

        PlayerModel.Instance.player.itemsInShopList = itemList;

        return itemList;
    }

    /// <summary>
    /// True when gold is at least the price, so an exact match is enough.
    /// </summary>
    public static bool canPlayerBuyItem(Item item)
    {
        Debug.Log("check if can buy : " + item.name);
        return PlayerModel.Instance.player.gold >= item.price;
    }

    public static void buyItem(Item item)
    {
        if (!canPlayerBuyItem(item))
        {
            Debug.Log("ERROR : not enough gold to buy this item, please call canPlayerBuyItem before buy");
        }
        InventoryService.AddItem(item.item_id);
        PlayerService.removeGold(item.price);
        PlayerModel.Instance.saveAll();
    }

    public static bool canPlayerSellItem(Item item)
    {
        return InventoryService.GetNumberOfItem(item.item_id) >= 1;
    }
    
    /// <summary>
    /// Sells one unit for half the price, rounded down by integer division (price 15 gives 7 gold).
    /// Returns the count of that item left in the inventory.
    /// </summary>
    public static int sellItem(Item item)
    {
        if(InventoryService.GetNumberOfItem(item.item_id) < 1)
        {
            Debug.Log("ERROR : not enough of this item " + item.item_id + " to sell it");
        }
        InventoryService.RemoveItem(item.item_id);
        PlayerService.addGold(item.price / 2);
        PlayerModel.Instance.saveAll();

        return InventoryService.GetNumberOfItem(item.item_id);
    }

    /// <summary>
    /// Half price is rounded down before multiplying: price 15 times 3 items gives 7 * 3 = 21 gold.
    /// </summary>
    public static int sellMultipleItem(Item item, int numberOfItem)
    {
        if (InventoryService.GetNumberOfItem(item.item_id) < numberOfItem)
        {
            Debug.Log("ERROR : not enough of this item " + item.item_id + " to sell it");
        }
        InventoryService.RemoveNumberOfItem(item.item_id, numberOfItem);
        PlayerService.addGold( (item.price / 2) * numberOfItem);
        PlayerModel.Instance.saveAll();

        return InventoryService.GetNumberOfItem(item.item_id);
    }


}
