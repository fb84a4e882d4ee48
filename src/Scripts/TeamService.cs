/*
 * Manages the player's roster through PlayerModel. The team holds up to five warriors in slot
 * positions 0 to 4, while extra or unplaced recruits go to the bench, and position -1 marks a
 * warrior with no slot. Recruiting rejects a class already on the team or bench, places the new
 * warrior, refreshes exploration UI when it exists and saves everything. Equipping moves item ids
 * between the inventory and a warrior's equipment list, resolving two-handed and bow conflicts
 * first, then refreshing stats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamService {
	public TeamService() {}

	public static List<Warrior> GetWarriorList() {
		return PlayerModel.Instance.team.warriorList;
	}

	/// <summary>
	/// Keeps team warriors whose position is not -1; an empty result is logged but still returned.
	/// </summary>
	public static List<Warrior> GetActiveWarriorList() {
		List<Warrior> team = new List<Warrior>();
		foreach(Warrior w in PlayerModel.Instance.team.warriorList) {
			if(w.position != -1) {
				team.Add(w);
			}
		}
		if(team.Count == 0) {
			Debug.Log("ERROR : active warrior list is empty");
		}
		return team;
	}

	public static Warrior recruteCharacter(int classeId, int position) {
		return recruteCharacter(classeId, position, 1);
	}

	public static Warrior recruteCharacter(int classeId, int position, int level) {
		return recruteCharacter(classeId, position, level, 0);
	}

	/// <summary>
	/// Position -1 or a full team sends the recruit to the bench, and a taken slot is swapped for a
	/// random free one. An exp of 0 or less leaves whatever the constructor set. The exploration UI
	/// refresh runs only when exploMain is set.
	/// </summary>
	public static Warrior recruteCharacter(int classeId, int position, int level, int exp) {

		if(doesTeamContainsChar(classeId)) {
			Debug.LogError("Team ALREADY Contains Char !!!");
			return null;
		}
		Warrior character = new Warrior(classeId, level, position);
		character.RefreshStats();
		if(exp > 0) {
			character.exp = exp;
		}

		if(!isTeamFull() && position != -1) {
			if(!isPositionFree(character.position)) {
				// En theorie le cas ne se presente pas
				character.position = getAFreePosition();
			}
			PlayerModel.Instance.team.warriorList.Add(character);
		}
		else {
			PlayerModel.Instance.bench.warriorList.Add(character);
		}

		if(PlayerModel.Instance.exploMain != null) {
			PlayerModel.Instance.exploMain.skillsBar.GetComponent<SkillsBar>().loadSkillsBar();
			PlayerModel.Instance.exploMain.skillsBarDetailedForGamePad.GetComponent<SkillsBar>().loadSkillsBar();
			PlayerModel.Instance.menusInstance.rightMenu.loadTeam();
		}

		EarlyAccessFixShortcut.updateNumberOfCharacters();
		PlayerModel.Instance.saveAll();
		return character;
	}

	public static bool isTeamFull() {
		return PlayerModel.Instance.team.warriorList.Count == 5;
	}

	public static bool isPositionFree(int position) {
		foreach(Warrior w in PlayerModel.Instance.team.warriorList) {
			if(w.position == position) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Removes every occupied position from 0 to 4 and picks one of the rest at random; for
	/// example, taken slots 0, 2 and 3 leave 1 and 4. Random.Range excludes its integer upper
	/// bound, so the index stays inside the list; at least one slot must be free.
	/// </summary>
	public static int getAFreePosition() {
		List<int> possibleValues = new int[5] { 0, 1, 2, 3, 4 }.ToList<int>();
		foreach(Warrior w in PlayerModel.Instance.team.warriorList) {
			possibleValues.Remove(w.position);
		}
		return possibleValues.ElementAt(UnityEngine.Random.Range(0, possibleValues.Count));
	}

	public static bool doesTeamContainsChar(int classeId) {
		foreach(Warrior w in PlayerModel.Instance.team.warriorList) {
			if(w.classeId == classeId) {
				return true;
			}
		}
		foreach(Warrior w in PlayerModel.Instance.bench.warriorList) {
			if(w.classeId == classeId) {
				return true;
			}
		}
		return false;
	}

	public static Warrior GetWarriorOfClass(int classeId) {

		foreach(Warrior w in PlayerModel.Instance.team.warriorList) {
			if(w.classeId == classeId) {
				return w;
			}
		}
		foreach(Warrior w in PlayerModel.Instance.bench.warriorList) {
			if(w.classeId == classeId) {
				return w;
			}
		}
		return null;
	}

	/// <summary>
	/// A null warrior gives an empty slot record with itemId 0, so callers can read itemId without
	/// a null check.
	/// </summary>
	public static ItemOnChar GetItemAtPlace(Place place, Warrior warrior) {

		if(warrior != null) {
			return warrior.GetItemAtPlace(place);
		}
		else {
			return new ItemOnChar(0, place);
		}
	}


	/// <summary>
	/// Equips only items of type 2 that the warrior accepts at the place; each failed check logs
	/// and returns without changes.
	/// </summary>
	public static void EquipItemOnWarrior(int itemId, Warrior warrior, Place place) {

		if(GameModel.Instance.getItem(itemId) == null) {
			Debug.LogError("item : " + itemId + " not present in database");
			return;
		}

		if(warrior == null) {
			Debug.LogError("Impossible to equip, warrior is null !!!");
			return;
		}

		Item item = GameModel.Instance.getItem(itemId);
		if(item.type != 2) {
			Debug.LogError("item : " + itemId + " is not possible to equip");
			return;
		}

		ItemOnChar itemOnWarrior = GetItemAtPlace(place, warrior);

		if(!warrior.canEquipItemAtPlace(item, place)) {
			Debug.Log("impossible to equip " + item.name + " : bad place (" + place + ")");
			return;
		}

		// On enleve l'item equipé eventuellement
		if(itemOnWarrior.itemId != 0) {
			UnequipItemOnWarrior(place, warrior);
		}

		// Read after the slot's own item is removed, so these reflect the other slots before any
		// two-handed or bow adjustment.
		int weaponItemIdOnWarrior = GetItemAtPlace(Place.WEAPON, warrior).itemId;
		int handItemIdOnWarrior = GetItemAtPlace(Place.LEFT_HAND, warrior).itemId;

		// Un item 2 mains libere la main gauche
		if(item.twoHandedWeapon) {
			int lItemId = GetItemAtPlace(Place.LEFT_HAND, warrior).itemId;
			if(lItemId != 0) {
				UnequipItemOnWarrior(Place.LEFT_HAND, warrior);
			}
		}

		// si on equipe une arme autre qu'un arc => On enleve l'arme de la main gauche du porteur d'arc
		if(place == Place.WEAPON) {
			if(handItemIdOnWarrior != 0) {
				Item handItemOnWarrior = GameModel.Instance.getItem(handItemIdOnWarrior);
				if(warrior.hasBowLover() && (handItemOnWarrior.place == Place.WEAPON) && (item.subCategory != SubCategory.bow)) {
					UnequipItemOnWarrior(Place.LEFT_HAND, warrior);
				}
			}
		}

		// si on equipe la main gauche alors qu'une arme 2 mains est equipee
		if(place == Place.LEFT_HAND && weaponItemIdOnWarrior != 0) {
			Item weaponItemOnWarrior = GameModel.Instance.getItem(weaponItemIdOnWarrior);
			bool needRemoveWeaponEquipped = false;
			if(weaponItemOnWarrior.twoHandedWeapon) {
				needRemoveWeaponEquipped = true;
			}
			// A bow-lover holding a bow keeps it even when it is two-handed.
			if(warrior.hasBowLover() && warrior.hasEquippedABow()) {
				needRemoveWeaponEquipped = false;
			}
			if(needRemoveWeaponEquipped) {
				Debug.Log("unequip " + weaponItemOnWarrior.name);
				UnequipItemOnWarrior(Place.WEAPON, warrior);
			}
		}

		itemOnWarrior.itemId = itemId;
		ItemOnChar itemOnWarrior2 = new ItemOnChar(item.item_id, place);
		warrior.equipement.Add(itemOnWarrior2);

		// The item leaves the inventory only after every displaced piece has been returned to it.
		InventoryService.RemoveItem(itemId);

		// In exploration the warrior refreshes through refreshInExploration, elsewhere through
		// RefreshStats.
		if(PlayerModel.Instance.exploMain != null) {
			warrior.refreshInExploration();
		}
		else {
			warrior.RefreshStats();
		}
	}

	/// <summary>
	/// Drops the slot's entry from the equipment list, returns its id to the inventory and zeroes
	/// the record.
	/// </summary>
	public static void UnequipItemOnWarrior(Place place, Warrior warrior) {
		ItemOnChar itemOnWarrior = GetItemAtPlace(place, warrior);
		warrior.equipement.Remove(itemOnWarrior);
		// On met l'id de l'item équipé dans le sac
		InventoryService.AddItem(itemOnWarrior.itemId);
		// On libere la place
		itemOnWarrior.itemId = 0;

		if(PlayerModel.Instance.exploMain != null) {
			warrior.refreshInExploration();
		}
		else {
			warrior.RefreshStats();
		}
	}

	/// <summary>
	/// classeId is used as an index into classeList, so ids must match list order.
	/// </summary>
	public static string getFaceOfClasse(int classeId) {
		Classe classe = GameModel.Instance.classeList.ElementAt(classeId);
		return classe.getFaceName(0);
	}

	public static string getFaceForToken() {
		return getLeader().getFaceName();
	}

	/// <summary>
	/// The leader is the warrior in slot 2, the middle of 0 to 4. Without one it falls back to the
	/// first team entry, and ElementAt throws on an empty team.
	/// </summary>
	public static Warrior getLeader() {
		foreach(Warrior w in PlayerModel.Instance.team.warriorList) {
			if(w.position == 2) {
				return w;
			}
		}
		return PlayerModel.Instance.team.warriorList.ElementAt(0);
	}

}
