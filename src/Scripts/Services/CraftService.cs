/*
 * Checks and performs crafting against the player's inventory and workshop. realiseCraft first
 * confirms every ingredient through canCraft. It then consumes the ingredients, adds the result
 * and gives the recipe's crafter experience. Finally it refreshes the blueprint counter, the save
 * data and the recipe list, in that order. Crafter levels come from PlayerModel's workshop and are
 * created on demand when a recipe's crafter has none yet.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.Linq;

public class CraftService
{
    public CraftService()
    {
    }

    public List<CrafterLevel> getAllCrafterLevels()
    {
        return PlayerModel.Instance.workshop.crafterLevelList;
    }

    /// <summary>
    /// True when the crafter's level is at least lvlRequired; for example, level 3 against a
    /// requirement of 4 fails.
    /// </summary>
    public static bool doesCrafterHasTheLevelRequired(Recipe recipe)
    {
        if(getCrafterLevelForRecipe(recipe).level < recipe.lvlRequired)
        {
            return false;
        }
        return true;
    }

    public static bool canCraft(Recipe recipe)
    {
        if (recipe == null)
        {
            return false;
        }
        List<ItemInventory> itemInventoryList = InventoryService.GetItemsInInventory();
        // Each needed item must appear among inventory entries with a positive count and must hold
        // at least the required number; needing 3 of an item while holding 2 returns false at
        // once.
        foreach (CraftItem craftItem in recipe.craftNeedList)
        {
            bool isItemInInventory = false;
            foreach(ItemInventory itemInventory in itemInventoryList)
            {
                if (itemInventory.itemId == craftItem.itemId)
                {
                    if (itemInventory.number < craftItem.number)
                    {
                        return false;
                    }
                    isItemInInventory = true;
                }
            }
            if (!isItemInInventory)
            {
                return false;
            }
        }
        return true;
    }

    public static void realiseCraft(Recipe recipe)
    {
        if (!canCraft(recipe)) 
        {
            return;
        }
        foreach (CraftItem craftItem in recipe.craftNeedList)
        {
            InventoryService.RemoveNumberOfItem(craftItem.itemId, craftItem.number);
        }
        InventoryService.AddNumberOfItem(recipe.craftResult.itemId, recipe.craftResult.number);
        // Experience depends on how many ingredient entries the recipe lists, not on their
        // quantities: three entries give 3 × 8 = 24.
        CrafterLevel crafterLevel = getCrafterLevelForRecipe(recipe);
        Debug.Log("add "+getExpForRecipe(recipe)+" exp");
		crafterLevel.winExp(getExpForRecipe(recipe));
        PlayerModel.Instance.menusInstance.bottomBar.loadBlueprints();
        PlayerModel.Instance.saveAll();
        PlayerModel.Instance.craftMain.reloadRecipes(true);
    }

    public static Crafter getCrafterForRecipe(Recipe recipe)
    {
        foreach (Crafter crafter in GameModel.Instance.crafterList)
        {
            if (crafter.id == recipe.crafterId)
            {
                return crafter;
            }
        }
        return null;
    }

    public static CrafterLevel getCrafterLevelForRecipe(Recipe recipe)
    {
        foreach (CrafterLevel crafterLevel in PlayerModel.Instance.workshop.crafterLevelList)
        {
            if (crafterLevel.crafterId == recipe.crafterId)
            {
                return crafterLevel;
            }
        }
        // A missing level record is created through initializeCrafter instead of failing the
        // lookup.
        Debug.Log("ERROR : crafter level not found for this recipe : " + recipe);
        return PlayerModel.Instance.workshop.initializeCrafter(recipe.crafterId);
    }

    public static int getExpForRecipe(Recipe recipe)
    {
        return ExpCalculator.getExpForNumberOfIngredients(recipe.craftNeedList.Count);
    }
}
