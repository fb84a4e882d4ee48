/*
 * Prices and resolves random item draws for the gambling buttons. A price is a base amount per
 * category times a theme multiplier. bet picks a GamblingType from a weighted rate table, counts
 * the draw in a platform stat, and turns the type into an item id. The select helpers filter
 * GameModel's full item list by type, level and flags, then pick one match uniformly at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class GamblingUtils {

	/// <summary>
	/// Gold prices are 40, 60, 120, 160 or 220 for categories 0 to 4. Any other category logs an
	/// error and yields 0. For example, category 4 and theme 2 give 220 × 1.5 = 330.
	/// </summary>
	public static int getPriceForCategoryAndTheme(int priceCategory,int currentTheme){
		int price= 0;
		switch (priceCategory) {
		case 0:
            price = 40;
			break;
		case 1:
            price = 60;
			break;
		case 2:
            price = 120;
			break;
		case 3:
            price = 160;
			break;
		case 4:
            price = 220;
			break;
		default:
			Debug.LogError ("price cat not found");
			break;
		}
		return (int)(price*getPriceMultiplicator(currentTheme));
	}

	/// <summary>
	/// Blueprint prices are 3, 5 or 10 for categories 0 to 2, and 0 otherwise. The cast truncates,
	/// so category 0 and theme 2 give 3 × 1.5 = 4.5, which becomes 4.
	/// </summary>
	public static int getPriceBlueprintForCategoryAndTheme(int priceCategory,int currentTheme){
		int price= 0;
		switch (priceCategory) {
		case 0:
			price = 3;	
			break;
		case 1:
			price = 5;	
			break;
		case 2:
			price = 10;	
			break;
		default:
			Debug.LogError ("blueprint price cat not found");
			break;
		}
		return (int)(price*getPriceMultiplicator(currentTheme));
	}

	/// <summary>
	/// Themes 1 to 4 map to 1, 1.5, 2 and 3. Any other theme is logged and priced as theme 1.
	/// </summary>
	public static float getPriceMultiplicator(int currentTheme){
		switch (currentTheme) {
		case 1:
			return 1f;
		case 2:
			return 1.5f;
		case 3:
			return 2f;
		case 4:
			return 3f;
		default:
			Debug.Log ("theme "+currentTheme+" not managed in gambling !!");
			return 1f;
		}
	}

	/// <summary>
	/// The blueprint flag only chooses which rate table is read. Item selection is the same for
	/// both currencies.
	/// </summary>
	public static int bet(int priceCategory,int theme,bool blueprint=false){
		List<GamblingRate> rates;
		if (!blueprint) {
			rates = GamblingLD.getGamblingRateFor (priceCategory, theme);	
		} else {
			rates = GamblingLDBlueprint.getGamblingRateFor (priceCategory, theme);	
		}


		// The integer overload of Random.Range excludes its maximum, so the roll is 0 to 100
		// inclusive: 101 possible values.
		int diceValue = UnityEngine.Random.Range (0, 101);
		int currentRate= 0;
		// Kept when the running total never reaches the roll. For example, weights summing to 90
		// with a roll of 95 give POTION_LEVEL_1.
		GamblingType selectedType = GamblingType.POTION_LEVEL_1;
		// Takes the first entry whose running total is at least the roll. For example, weights 30,
		// 50 and 20 with a roll of 45 pass 30 and stop at 80, selecting the second type.
		foreach (GamblingRate rate in rates) {
			currentRate+=rate.rate;
			if(diceValue<= currentRate){
				Debug.Log("Type of gambling selected : "+rate.type+" with a chance of "+rate.rate+"% dice value = "+diceValue);
				selectedType = rate.type;
				break;
			}
		}

		// Adds 1 to the "GAMBLING" stat on every draw. Both callbacks only log, so a failure there
		// does not stop the draw.
		PlatformIntegrationManager.Instance.platformService.IncreaseGameState("GAMBLING", 1,new SetGameStatCallback(value =>{Debug.Log("gambling stat : "+value);},msg=>{Debug.Log("Error : "+msg);}));


		int itemId = getItemForGamblingType (selectedType,theme);
		return itemId;
	}

	/// <summary>
	/// The lower level bound comes from the theme, and the upper bound from the player's item level
	/// for the current quest. Potion tiers use fixed ranges instead. HEROIC_ITEM is served by
	/// selectArmor, the same pool as ARMOR. Unlisted types return item id 0.
	/// </summary>
	public static int getItemForGamblingType(GamblingType type,int theme){
		int minLevel = getLevelMinForTheme (theme);
		switch (type) {
		case GamblingType.POTION_LEVEL_1:
			return selectPotion (1,3);
		case GamblingType.POTION_LEVEL_2:
			return selectPotion (3,5);
		case GamblingType.POTION_LEVEL_3:
			return selectPotion (6,10);
		case GamblingType.BEER:
			return selectBeer ();
		case GamblingType.WEAPON:
			return selectWeapon (minLevel,PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber));
		case GamblingType.ARMOR:
			return selectArmor (minLevel, PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber));
		case GamblingType.HEROIC_ITEM:
			return selectArmor (minLevel, PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber));
		case GamblingType.SUPER_POTION:
            return selectSuperPotion (1, 3);
		case GamblingType.RESOURCE:
			return selectResource (minLevel, PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber));
		case GamblingType.ENCHANTED:
			return selectEnchantedItem (7, 9);
		default:
			return 0;
		}
	}

	/// <summary>
	/// Themes 1 to 4 map to minimum levels 1, 3, 5 and 7. Any other theme maps to 1.
	/// </summary>
	public static int getLevelMinForTheme(int theme){
		switch (theme) {
		case 1:
			return 1;
		case 2:
			return 3;
		case 3:
			return 5;
		case 4:
			return 7;	
		default:
			return 1;
		}
	}

	/// <summary>
	/// Both level bounds are inclusive. If no item matches, Range(0, 0) returns 0 and ElementAt on
	/// the empty list throws ArgumentOutOfRangeException; every select helper below behaves the
	/// same way.
	/// </summary>
	public static int selectPotion(int minLevel, int maxLevel){
		Debug.Log ("get a potion with level "+minLevel+" and "+maxLevel);
		List<Item> items = GameModel.Instance.getAllItems ().Where (obj => obj.lvl_req<=maxLevel && obj.lvl_req>=minLevel && obj.type == 1 && !obj.isSuperPotion && !obj.applyDrunk).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectBeer(){
		// Matches any type 1 item that applies drunkenness and is not a super potion, at any
		// level.
		List<Item> items = GameModel.Instance.getAllItems ().Where (obj => obj.type == 1 && !obj.isSuperPotion && obj.applyDrunk==true).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectSuperPotion(int minLevel, int maxLevel){
        // Picks among all type 1 items flagged as super potions, without a level filter.
        List<Item> items = GameModel.Instance.getAllItems().Where(obj => obj.type == 1 && obj.isSuperPotion == true).ToList();
        return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectWeapon(int minLevel, int maxLevel){
		// Only non-heroic type 2 items in the weapon slot that are available in the shop.
		List<Item> items = GameModel.Instance.getAllItems ().Where (
			obj => obj.lvl_req<=maxLevel && 
			obj.lvl_req>=minLevel && 
			obj.type == 2 && (int)obj.place == (int)ItemTypePlace.WEAPON && 
			!obj.isHeroic 
			&& obj.isAvailableInShop()).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectArmor(int minLevel, int maxLevel){
		// Takes every type 2 slot except the weapon slot, still non-heroic and available in the
		// shop.
		List<Item> items = GameModel.Instance.getAllItems ().Where (
			obj => obj.lvl_req<=maxLevel && 
			obj.lvl_req>=minLevel && 
			obj.type == 2 && (int) obj.place != (int)ItemTypePlace.WEAPON && 
			!obj.isHeroic
			&& obj.isAvailableInShop()).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectHeroic(int minLevel, int maxLevel){
		// Unlike selectWeapon and selectArmor, this applies no shop-availability filter.
		List<Item> items = GameModel.Instance.getAllItems ().Where (obj => obj.lvl_req<=maxLevel && obj.lvl_req>=minLevel && obj.type == 2 && obj.isHeroic==true).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectResource(int minLevel, int maxLevel){
		// Type 3 items are kept only if they do not ignore level and are available in the shop.
		List<Item> items = GameModel.Instance.getAllItems ().Where (obj => obj.lvl_req<=maxLevel && obj.lvl_req>=minLevel && obj.type == 3 && obj.ignoreLevel==false && obj.isAvailableInShop()).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectEnchantedItem(int minLevel, int maxLevel){
		// Any type 2 item flagged enchanted within the level range, heroic or not.
		List<Item> items = GameModel.Instance.getAllItems ().Where (obj => obj.lvl_req<=maxLevel && obj.lvl_req>=minLevel && obj.type == 2 && obj.isEnchanted==true).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectNonHeroicItem(int minLevel, int maxLevel){
        // Covers weapons and armor together: any non-heroic type 2 item available in the shop.
        List<Item> items = GameModel.Instance.getAllItems().Where(obj => obj.lvl_req <= maxLevel && obj.lvl_req >= minLevel && obj.type == 2 && obj.isHeroic == false && obj.isAvailableInShop()).ToList();
        return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}

	public static int selectPirateItem(){
		// No level bounds apply: any non-heroic type 2 item flagged as pirate.
		List<Item> items = GameModel.Instance.getAllItems ().Where (obj => obj.isPirate == true && obj.type == 2 && obj.isHeroic==false).ToList ();
		return items.ElementAt (UnityEngine.Random.Range(0,items.Count)).item_id;
	}
}
