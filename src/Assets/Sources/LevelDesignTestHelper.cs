/*
 * Builds preset player states: each builder creates Warrior objects, calls RefreshStats on them,
 * puts them in a new Team and sometimes a new Bench, and may equip items and unlock spells. Many
 * builders also write the result into the PlayerModel.Instance singleton, together with gold and
 * InventoryService contents. The three equipWarriorWithItems overloads chain into each other, so a
 * call with more slots first fills the slots of the shorter overloads, and every slot goes through
 * TeamService.EquipItemOnWarrior. Builders differ in what they store globally: some assign team,
 * bench and gold, some only the bench or the gold, and some just return the Team for the caller to
 * store. The static unlockAllSpells reads PlayerModel.Instance.team, so it has to run after a team
 * has been assigned there.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static and the class has no fields, so its only lasting effects are the writes
/// into PlayerModel.Instance and InventoryService.
/// </summary>
public class LevelDesignTestHelper
{
	/// <summary>
	/// Base of the overload chain. The weapon is always passed to TeamService.EquipItemOnWarrior,
	/// and the left hand only when its value is nonzero. Example: (w, 4, 1) equips 4 as weapon and
	/// 1 in the left hand, while (w, 3, 0) equips only 3.
	/// </summary>
	public static void equipWarriorWithItems (Warrior warrior, int weapon, int leftHand)
	{
		TeamService.EquipItemOnWarrior (weapon, warrior, Place.WEAPON);
		
		// Zero means the left hand is left alone. No other slot in any overload has such a check,
		// so a 0 passed for helmet, ring or the rest still reaches EquipItemOnWarrior.
		if (leftHand != 0) {
			TeamService.EquipItemOnWarrior (leftHand, warrior, Place.LEFT_HAND);
		}
	}
	
	/// <summary>
	/// Handles weapon and left hand through the three-argument overload first, then equips helmet,
	/// armor and boots in that order.
	/// </summary>
	public static void equipWarriorWithItems (Warrior warrior, int weapon, int leftHand, int helmet, int armor, int boots)
	{
		equipWarriorWithItems (warrior, weapon, leftHand);
		
		TeamService.EquipItemOnWarrior (helmet, warrior, Place.HELMET);
		TeamService.EquipItemOnWarrior (armor, warrior, Place.ARMOR);
		TeamService.EquipItemOnWarrior (boots, warrior, Place.BOOTS);
	}
	
	/// <summary>
	/// Top of the chain: it calls the six-argument overload, then belt, amulet and ring, so one
	/// call makes eight EquipItemOnWarrior calls, or seven when leftHand is 0. Example: (w, 108, 0,
	/// 106, 109, 113, 26, 110, 49) gives weapon 108, no left hand, helmet 106, armor 109, boots
	/// 113, belt 26, amulet 110, ring 49.
	/// </summary>
	public static void equipWarriorWithItems (Warrior warrior, int weapon, int leftHand, int helmet, int armor, int boots, int belt, int amulet, int ring)
	{
		equipWarriorWithItems (warrior, weapon, leftHand, helmet, armor, boots);
		
		TeamService.EquipItemOnWarrior (belt, warrior, Place.BELT);
		TeamService.EquipItemOnWarrior (amulet, warrior, Place.AMULET);
		TeamService.EquipItemOnWarrior (ring, warrior, Place.RING);
	}
	
	/// <summary>
	/// Returns a Warrior built with the parameterless constructor and four TalentLevel entries
	/// appended to its talentLevelList. It gets no RefreshStats call and no team, and is not stored
	/// in PlayerModel.
	/// </summary>
	public static Warrior fakeWarriorForSkillTree ()
	{
		Warrior fakeWarrior = new Warrior ();
		
		fakeWarrior.talentLevelList.Add (new TalentLevel (0, 1));
		fakeWarrior.talentLevelList.Add (new TalentLevel (1, 2));
		fakeWarrior.talentLevelList.Add (new TalentLevel (2, 2));
		fakeWarrior.talentLevelList.Add (new TalentLevel (5, 2));
		
		return fakeWarrior;
	}
	
	/// <summary>
	/// Builds a one-warrior team, equips it, and makes it the current PlayerModel team. It also
	/// stores a new empty Bench and sets gold to 100, overwriting whatever was there before.
	/// </summary>
	public static Team fakeTeamOnlyElian ()
	{
		Team team = new Team ();
		Bench bench = new Bench ();
		
		Warrior warrior1 = new Warrior (0, 5, 2);
		warrior1.RefreshStats ();
		// Replaces the spell list with an empty one after RefreshStats. Most other builders call
		// unlockAllSpells at this point, so this warrior is the one whose unlockedSpell list ends
		// up empty.
		warrior1.unlockedSpell = new List<int> ();
		
		team.warriorList.Add (warrior1);
		
		// Uses the three-argument overload: weapon 4 and left hand 1, and since 1 is nonzero both
		// slots are equipped.
		equipWarriorWithItems (warrior1, 4, 1);
		
		PlayerModel.Instance.player.gold = 100;
		PlayerModel.Instance.team = team;
		PlayerModel.Instance.bench = bench;
		
		return team;
	}
	
	/// <summary>
	/// Same shape as fakeTeamOnlyElian with a second warrior added. Both warriors unlock all spells
	/// on the warrior itself, and only the first is equipped (weapon 1, left hand 9).
	/// </summary>
	public static Team FakeTeamElianAndThorgrim ()
	{
		Team team = new Team ();
		Bench bench = new Bench ();
		
		Warrior warrior1 = new Warrior (0, 5, 2);
		warrior1.RefreshStats ();
		warrior1.unlockAllSpells ();
		
		team.warriorList.Add (warrior1);
		
		Warrior warrior2 = new Warrior (1, 5, 0);
		warrior2.RefreshStats ();
		warrior2.unlockAllSpells ();
		
		team.warriorList.Add (warrior2);
		
		equipWarriorWithItems (warrior1, 1, 9);
		
		PlayerModel.Instance.player.gold = 100;
		PlayerModel.Instance.team = team;
		PlayerModel.Instance.bench = bench;
		
		return team;
	}
	
	/// <summary>
	/// Returns nothing, so its whole effect is on PlayerModel.Instance: a five-warrior team, a
	/// five-warrior bench and 100000 gold.
	/// </summary>
	public static void fullTeamDemoDungeonBuilder ()
	{
		Team team = new Team ();
		Bench bench = new Bench ();

		Warrior warrior1 = new Warrior (0, 1, 2);
		// exp is assigned before RefreshStats. If that method reads exp, the refreshed stats take
		// 147 into account, and moving the assignment below it would leave them computed without
		// it.
		warrior1.exp = 147;
		warrior1.RefreshStats ();
		// Only the first two warriors here call unlockAllSpells. The other eight keep whatever
		// spell state their constructor left.
		warrior1.unlockAllSpells ();
		
		team.warriorList.Add (warrior1);
		
		equipWarriorWithItems (warrior1, 4, 1);
		
		Warrior warrior2 = new Warrior (1, 7, 0);
		warrior2.RefreshStats ();
		warrior2.unlockAllSpells ();
		
		team.warriorList.Add (warrior2);
		
		// Six-argument overload: weapon 3, left hand skipped because it is 0, then helmet 7, armor
		// 8 and boots 11.
		equipWarriorWithItems (warrior2, 3, 0, 7, 8, 11);
		
		Warrior warrior3 = new Warrior (2, 9, 1);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		Warrior warrior4 = new Warrior (3, 8, 4);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);
		
		Warrior warrior5 = new Warrior (4, 9, 3);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);
		
		// warrior3 and warrior4 stay unequipped. warrior5 gets every slot of the eight-slot
		// overload except the left hand.
		equipWarriorWithItems (warrior5, 108, 0, 106, 109, 113, 26, 110, 49);
		
		// Across this file, warriors built with -1 as the third constructor argument go to a bench
		// and all others go to a team. Within one team each value from 0 to 4 appears at most
		// once.
		Warrior warrior6 = new Warrior (5, 9, -1);
		warrior6.RefreshStats ();
		
		bench.warriorList.Add (warrior6);
		
		Warrior warrior7 = new Warrior (6, 9, -1);
		warrior7.RefreshStats ();
		
		bench.warriorList.Add (warrior7);
		
		Warrior warrior8 = new Warrior (7, 9, -1);
		warrior8.RefreshStats ();
		
		bench.warriorList.Add (warrior8);
		
		Warrior warrior9 = new Warrior (8, 9, -1);
		warrior9.RefreshStats ();
		
		bench.warriorList.Add (warrior9);
		
		Warrior warrior10 = new Warrior (9, 9, -1);
		warrior10.RefreshStats ();
		
		bench.warriorList.Add (warrior10);
		
		// Gold, team and bench are overwritten together. These are this builder's only writes to
		// shared state.
		PlayerModel.Instance.player.gold = 100000;
		PlayerModel.Instance.team = team;
		PlayerModel.Instance.bench = bench;
	}
	
	/// <summary>
	/// Builds five team warriors and two bench warriors and equips the first two. It then registers
	/// team, bench and 100000 gold on PlayerModel before returning the same team.
	/// </summary>
	public static Team fakeTeam ()
	{
		Team team = new Team ();
		Bench bench = new Bench ();
		
		Warrior warrior1 = new Warrior (0, 5, 2);
		warrior1.RefreshStats ();
		warrior1.unlockAllSpells ();
		
		team.warriorList.Add (warrior1);
		
		equipWarriorWithItems (warrior1, 4, 1);
		
		Warrior warrior2 = new Warrior (1, 5, 0);
		warrior2.RefreshStats ();
		warrior2.unlockAllSpells ();
		
		team.warriorList.Add (warrior2);
		
		// Same equipment as the second warrior in fullTeamDemoDungeonBuilder: weapon 3, no left
		// hand, helmet 7, armor 8, boots 11.
		equipWarriorWithItems (warrior2, 3, 0, 7, 8, 11);
		
		Warrior warrior3 = new Warrior (2, 5, 1);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		Warrior warrior4 = new Warrior (3, 5, 4);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);
		
		Warrior warrior5 = new Warrior (4, 5, -1);
		warrior5.RefreshStats ();
		
		bench.warriorList.Add (warrior5);
		
		
		// Created after warrior5 went to the bench, so the team list ends up in the order
		// warrior1, 2, 3, 4, 6.
		Warrior warrior6 = new Warrior (5, 5, 3);
		warrior6.RefreshStats ();
		team.warriorList.Add (warrior6);
		
		
		Warrior warrior7 = new Warrior (6, 5, -1);
		warrior7.RefreshStats ();
		
		bench.warriorList.Add (warrior7);
		
		PlayerModel.Instance.player.gold = 100000;
		PlayerModel.Instance.team = team;
		PlayerModel.Instance.bench = bench;
		return team;
	}
	
	/// <summary>
	/// Unlike the builders above, spells are unlocked through the static unlockAllSpells, which
	/// walks PlayerModel.Instance.team, so the team must be stored first. Bench and gold are left
	/// untouched.
	/// </summary>
	public static Team fakeTeam2 ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (1, 5, 4);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (2, 5, 3);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		Warrior warrior4 = new Warrior (3, 5, 0);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);
		
		Warrior warrior5 = new Warrior (5, 5, 2);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);
		
		Warrior warrior6 = new Warrior (6, 5, 1);
		warrior6.RefreshStats ();
		
		team.warriorList.Add (warrior6);
		
		// Must come before unlockAllSpells. Without it the loop would run over a previously stored
		// team, or throw if that team is null.
		PlayerModel.Instance.team = team;
		unlockAllSpells ();
		
		PlayerModel.Instance.team = team;
		return team;
	}
	
	
	/// <summary>
	/// Same flow as fakeTeam2 with first constructor arguments 0 to 4 in order: the team is
	/// registered, then spells are unlocked for every member through the static helper.
	/// </summary>
	public static Team fakeTeam3 ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (0, 5, 0);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (1, 5, 4);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		Warrior warrior4 = new Warrior (2, 5, 1);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);
		
		Warrior warrior5 = new Warrior (3, 5, 2);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);
		
		Warrior warrior6 = new Warrior (4, 5, 3);
		warrior6.RefreshStats ();
		
		team.warriorList.Add (warrior6);
		
		PlayerModel.Instance.team = team;
		unlockAllSpells ();
		return team;
	}
	
	/// <summary>
	/// Same flow as fakeTeam3, but two warriors are built with 8 as the second constructor
	/// argument.
	/// </summary>
	public static Team fakeTeamWithElvireAnemAndRose ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (8, 8, 0);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (7, 8, 4);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		Warrior warrior4 = new Warrior (2, 5, 1);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);
		
		Warrior warrior5 = new Warrior (9, 5, 2);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);
		
		Warrior warrior6 = new Warrior (4, 5, 3);
		warrior6.RefreshStats ();
		
		team.warriorList.Add (warrior6);
		
		PlayerModel.Instance.team = team;
		unlockAllSpells ();
		return team;
	}
	
	/// <summary>
	/// Three-warrior team in which every member gets skin 3, set after RefreshStats. The second and
	/// third warriors receive identical eight-slot equipment, and spells are unlocked after the
	/// team is registered.
	/// </summary>
	public static Team fakeTeamPirate ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (0, 5, 2);
		warrior2.RefreshStats ();
		warrior2.skin = 3;
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (2, 5, 3);
		warrior3.RefreshStats ();
		warrior3.skin = 3;
		
		team.warriorList.Add (warrior3);
		
		equipWarriorWithItems (warrior3, 22, 28, 7, 8, 11, 10, 15, 16);
		
		Warrior warrior6 = new Warrior (4, 5, 4);
		warrior6.RefreshStats ();
		warrior6.skin = 3;
		
		
		team.warriorList.Add (warrior6);
		
		equipWarriorWithItems (warrior6, 22, 28, 7, 8, 11, 10, 15, 16);
		
		PlayerModel.Instance.team = team;
		unlockAllSpells ();
		return team;
	}
	
	/// <summary>
	/// Five-warrior team with eight-slot equipment on each member, a large set of InventoryService
	/// additions, 100000 gold and all spells unlocked. The bench keeps its previous value.
	/// </summary>
	public static Team fakeTeamMidAct3 ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (0, 5, 2);
		warrior1.RefreshStats ();
		
		team.warriorList.Add (warrior1);
		
		equipWarriorWithItems (warrior1, 35, 38, 43, 24, 27, 26, 34, 31);
		
		
		Warrior warrior2 = new Warrior (1, 5, 1);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		equipWarriorWithItems (warrior2, 39, 42, 23, 41, 44, 26, 34, 29);
		
		Warrior warrior3 = new Warrior (2, 5, 0);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		// Left hand is 0, so this warrior has seven slots equipped instead of eight.
		equipWarriorWithItems (warrior3, 21, 0, 23, 24, 11, 26, 32, 16);
		
		Warrior warrior3b = new Warrior (3, 4, 3);
		warrior3b.RefreshStats ();
		
		team.warriorList.Add (warrior3b);
		
		equipWarriorWithItems (warrior3b, 17, 18, 23, 8, 27, 10, 34, 14);
		
		
		Warrior warrior4 = new Warrior (4, 4, 4);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);
		
		equipWarriorWithItems (warrior4, 22, 28, 7, 8, 11, 10, 15, 16);
		
		// Nothing in this class clears the inventory before these calls, so each builder's
		// additions land on whatever state earlier calls left in InventoryService.
		InventoryService.AddNumberOfItem (10000,6);
		
		// First argument runs from 1 to 16 with a second argument of 5, then from 17 to 34 with 4,
		// then from 35 to 52 with 2.
		InventoryService.AddNumberOfItem (1,5);
		InventoryService.AddNumberOfItem (2,5);
		InventoryService.AddNumberOfItem (3,5);
		InventoryService.AddNumberOfItem (4,5);
		InventoryService.AddNumberOfItem (5,5);
		InventoryService.AddNumberOfItem (6,5);
		InventoryService.AddNumberOfItem (7,5);
		InventoryService.AddNumberOfItem (8,5);
		InventoryService.AddNumberOfItem (9,5);
        InventoryService.AddNumberOfItem (10,5);
        InventoryService.AddNumberOfItem (11,5);
        InventoryService.AddNumberOfItem (12,5);
        InventoryService.AddNumberOfItem (13,5);
        InventoryService.AddNumberOfItem (14,5);
        InventoryService.AddNumberOfItem (15,5);
        InventoryService.AddNumberOfItem (16,5);

        InventoryService.AddNumberOfItem (17,4);
        InventoryService.AddNumberOfItem (18,4);
        InventoryService.AddNumberOfItem (19,4);
        InventoryService.AddNumberOfItem (20,4);
        InventoryService.AddNumberOfItem (21,4);
        InventoryService.AddNumberOfItem (22,4);
        InventoryService.AddNumberOfItem (23,4);
        InventoryService.AddNumberOfItem (24,4);
        InventoryService.AddNumberOfItem (25,4);
        InventoryService.AddNumberOfItem (26,4);
        InventoryService.AddNumberOfItem (27,4);
        InventoryService.AddNumberOfItem (28,4);
        InventoryService.AddNumberOfItem (29,4);
        InventoryService.AddNumberOfItem (30,4);
        InventoryService.AddNumberOfItem (31,4);
        InventoryService.AddNumberOfItem (32,4);
        InventoryService.AddNumberOfItem (33,4);
        InventoryService.AddNumberOfItem (34,4);

        InventoryService.AddNumberOfItem (35,2);
        InventoryService.AddNumberOfItem (36,2);
        InventoryService.AddNumberOfItem (37,2);
        InventoryService.AddNumberOfItem (38,2);
        InventoryService.AddNumberOfItem (39,2);
        InventoryService.AddNumberOfItem (40,2);
        InventoryService.AddNumberOfItem (41,2);
        InventoryService.AddNumberOfItem (42,2);
        InventoryService.AddNumberOfItem (43,2);
        InventoryService.AddNumberOfItem (44,2);
        InventoryService.AddNumberOfItem (45,2);
        InventoryService.AddNumberOfItem (46,2);
        InventoryService.AddNumberOfItem (47,2);
        InventoryService.AddNumberOfItem (48,2);
        InventoryService.AddNumberOfItem (49,2);
        InventoryService.AddNumberOfItem (50,2);
        InventoryService.AddNumberOfItem (51,2);
        InventoryService.AddNumberOfItem (52,2);

		// Team registration happens before unlockAllSpells because that helper reads the team from
		// PlayerModel.
		PlayerModel.Instance.player.gold = 100000;
		PlayerModel.Instance.team = team;
		unlockAllSpells ();
		return team;
	}
	
	/// <summary>
	/// Calls unlockAllSpells on each warrior of the currently registered team and never visits the
	/// bench. An empty team makes it a no-op, and a null PlayerModel.Instance.team throws
	/// NullReferenceException at the foreach.
	/// </summary>
	public static void unlockAllSpells ()
	{
		foreach (Warrior warrior in PlayerModel.Instance.team.warriorList) {
			warrior.unlockAllSpells ();
        }
    }
	
	/// <summary>
	/// Returns a three-warrior team without storing it in PlayerModel; only gold (500) is written
	/// globally. The first two warriors unlock spells on themselves, which works even though no
	/// team is registered.
	/// </summary>
	public static Team fakeTeamMiddleAct1 ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (0, 2, 2);
		warrior1.RefreshStats ();
		warrior1.unlockAllSpells();
		
		team.warriorList.Add (warrior1);
		
		Warrior warrior2 = new Warrior (1, 2, 0);
		warrior2.RefreshStats ();
		warrior2.unlockAllSpells();
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (2, 2, 1);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		PlayerModel.Instance.player.gold = 500;
		
		return team;
	}
	
	/// <summary>
	/// Four-warrior team returned without registration. It also makes the 1 to 16 inventory calls
	/// and a 1001 to 1015 batch, and leaves gold unchanged.
	/// </summary>
	public static Team fakeTeamAct2 ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (0, 4, 2);
		warrior1.RefreshStats ();
        warrior1.unlockAllSpells();
		
		team.warriorList.Add (warrior1);
		
		Warrior warrior2 = new Warrior (1, 4, 1);
		warrior2.RefreshStats ();
        warrior2.unlockAllSpells();
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (2, 4, 0);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);

		Warrior warrior4 = new Warrior (3, 2, 3);
		warrior4.RefreshStats ();
		team.warriorList.Add (warrior4);

		InventoryService.AddNumberOfItem (1,5);
		InventoryService.AddNumberOfItem (2,5);
		InventoryService.AddNumberOfItem (3,5);
		InventoryService.AddNumberOfItem (4,5);
		InventoryService.AddNumberOfItem (5,5);
		InventoryService.AddNumberOfItem (6,5);
		InventoryService.AddNumberOfItem (7,5);
		InventoryService.AddNumberOfItem (8,5);
		InventoryService.AddNumberOfItem (9,5);
		InventoryService.AddNumberOfItem (10,5);
		InventoryService.AddNumberOfItem (11,5);
		InventoryService.AddNumberOfItem (12,5);
		InventoryService.AddNumberOfItem (13,5);
		InventoryService.AddNumberOfItem (14,5);
		InventoryService.AddNumberOfItem (15,5);
		InventoryService.AddNumberOfItem (16,5);
		InventoryService.AddNumberOfItem (1001,10);
		InventoryService.AddNumberOfItem (1002,10);
		InventoryService.AddNumberOfItem (1003,10);
		InventoryService.AddNumberOfItem (1004,20);
		InventoryService.AddNumberOfItem (1005,10);
		InventoryService.AddNumberOfItem (1006,10);
		InventoryService.AddNumberOfItem (1007,10);
		InventoryService.AddNumberOfItem (1008,10);
		InventoryService.AddNumberOfItem (1009,10);
		InventoryService.AddNumberOfItem (1010,10);
		InventoryService.AddNumberOfItem (1011,10);
		InventoryService.AddNumberOfItem (1012,10);
		InventoryService.AddNumberOfItem (1013,10);
		InventoryService.AddNumberOfItem (1014,10);
		InventoryService.AddNumberOfItem (1015,10);

		return team;
	}
	
	/// <summary>
	/// Five-warrior team in which only the first warrior unlocks spells, plus the 1 to 16 inventory
	/// calls. Nothing is written to PlayerModel.
	/// </summary>
	public static Team fakeTeamAct2_Trashkarog ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (0, 4, 0);
		warrior1.RefreshStats ();
        warrior1.unlockAllSpells();
		
		team.warriorList.Add (warrior1);
		
		Warrior warrior2 = new Warrior (1, 4, 4);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (2, 4, 1);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);

		Warrior warrior4 = new Warrior (3, 3, 2);
		warrior4.RefreshStats ();
		team.warriorList.Add (warrior4);

		Warrior warrior5 = new Warrior (4, 3, 3);
		warrior5.RefreshStats ();
		team.warriorList.Add (warrior5);



		InventoryService.AddNumberOfItem (1,5);
		InventoryService.AddNumberOfItem (2,5);
		InventoryService.AddNumberOfItem (3,5);
		InventoryService.AddNumberOfItem (4,5);
		InventoryService.AddNumberOfItem (5,5);
		InventoryService.AddNumberOfItem (6,5);
		InventoryService.AddNumberOfItem (7,5);
		InventoryService.AddNumberOfItem (8,5);
		InventoryService.AddNumberOfItem (9,5);
		InventoryService.AddNumberOfItem (10,5);
		InventoryService.AddNumberOfItem (11,5);
		InventoryService.AddNumberOfItem (12,5);
		InventoryService.AddNumberOfItem (13,5);
		InventoryService.AddNumberOfItem (14,5);
		InventoryService.AddNumberOfItem (15,5);
		InventoryService.AddNumberOfItem (16,5);


		
		return team;
	}
	
	
	/// <summary>
	/// Five-warrior team with no spell unlocks or equipment, inventory calls for 1 to 34, and gold
	/// set to 100000. The team itself is returned unregistered.
	/// </summary>
	public static Team fakeTeamEndAct2 ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (0, 4, 2);
		warrior1.RefreshStats ();
		
		team.warriorList.Add (warrior1);
		
		Warrior warrior2 = new Warrior (1, 4, 1);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (2, 4, 0);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);

		Warrior warrior4 = new Warrior (3, 4, 3);
		warrior4.RefreshStats ();
		team.warriorList.Add (warrior4);

		Warrior warrior5 = new Warrior (4, 3, 4);
		warrior5.RefreshStats ();
		team.warriorList.Add (warrior5);



		InventoryService.AddNumberOfItem (1,5);
		InventoryService.AddNumberOfItem (2,5);
		InventoryService.AddNumberOfItem (3,5);
		InventoryService.AddNumberOfItem (4,5);
		InventoryService.AddNumberOfItem (5,5);
		InventoryService.AddNumberOfItem (6,5);
		InventoryService.AddNumberOfItem (7,5);
		InventoryService.AddNumberOfItem (8,5);
		InventoryService.AddNumberOfItem (9,5);
		InventoryService.AddNumberOfItem (10,5);
		InventoryService.AddNumberOfItem (11,5);
		InventoryService.AddNumberOfItem (12,5);
		InventoryService.AddNumberOfItem (13,5);
		InventoryService.AddNumberOfItem (14,5);
		InventoryService.AddNumberOfItem (15,5);
		InventoryService.AddNumberOfItem (16,5);
		InventoryService.AddNumberOfItem (17,2);
		InventoryService.AddNumberOfItem (18,2);
		InventoryService.AddNumberOfItem (19,2);
		InventoryService.AddNumberOfItem (20,2);
		InventoryService.AddNumberOfItem (21,2);
		InventoryService.AddNumberOfItem (22,2);
		InventoryService.AddNumberOfItem (23,2);
		InventoryService.AddNumberOfItem (24,2);
		InventoryService.AddNumberOfItem (25,2);
		InventoryService.AddNumberOfItem (26,2);
		InventoryService.AddNumberOfItem (27,2);
		InventoryService.AddNumberOfItem (28,2);
		InventoryService.AddNumberOfItem (29,2);
		InventoryService.AddNumberOfItem (30,2);
		InventoryService.AddNumberOfItem (31,2);
		InventoryService.AddNumberOfItem (32,2);
		InventoryService.AddNumberOfItem (33,2);
		InventoryService.AddNumberOfItem (34,2);

		
		PlayerModel.Instance.player.gold = 100000;

		return team;
	}
	
	/// <summary>
	/// Five-warrior team, each member equipped through the eight-slot overload, plus three
	/// inventory calls. Neither gold nor PlayerModel.team is changed.
	/// </summary>
	public static Team fakeTeamAct3 ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (0, 5, 0);
		warrior1.RefreshStats ();
		
		team.warriorList.Add (warrior1);
		
		equipWarriorWithItems (warrior1, 20, 17, 23, 8, 27, 26, 34, 31);
		
		Warrior warrior2 = new Warrior (1, 5, 4);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		equipWarriorWithItems (warrior2, 18, 25, 23, 24, 11, 26, 71, 29);
		
		Warrior warrior3 = new Warrior (2, 5, 1);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		equipWarriorWithItems (warrior3, 22, 28, 23, 8, 11, 10, 32, 16);
		
		Warrior warrior4 = new Warrior (3, 5, 2);
		warrior4.RefreshStats ();
		team.warriorList.Add (warrior4);
		
		equipWarriorWithItems (warrior4, 17, 72, 23, 8, 27, 26, 34, 31);
		
		Warrior warrior5 = new Warrior (4, 5, 3);
		warrior5.RefreshStats ();
		team.warriorList.Add (warrior5);

		
		equipWarriorWithItems (warrior5, 22, 28, 23, 8, 11, 10, 32, 16);

		InventoryService.AddNumberOfItem (10000,5);

		InventoryService.AddNumberOfItem (10001,3);
		InventoryService.AddNumberOfItem (10002,3);


		return team;
	}
	
	/// <summary>
	/// Equips seven warriors, puts the two built with -1 on a new bench, and returns the other five
	/// as the team.
	/// </summary>
	public static Team fakeTeamEndAct3 ()
	{
		Team team = new Team ();
		Bench bench = new Bench ();
		
		Warrior warrior1 = new Warrior (0, 7, 0);
		warrior1.RefreshStats ();
		
		team.warriorList.Add (warrior1);
		
		equipWarriorWithItems (warrior1, 35, 38, 43, 76, 44, 45, 50, 47);
		
		Warrior warrior2 = new Warrior (1, 7, -1);
		warrior2.RefreshStats ();
		
		bench.warriorList.Add (warrior2);
		
		equipWarriorWithItems (warrior2, 39, 42, 43, 41, 44, 45, 51, 48);
		
		Warrior warrior3 = new Warrior (2, 7, -1);
		warrior3.RefreshStats ();
		
		bench.warriorList.Add (warrior3);
		
		equipWarriorWithItems (warrior3, 36, 0, 75, 76, 44, 45, 52, 49);
		
		Warrior warrior4 = new Warrior (3, 7, 2);
		warrior4.RefreshStats ();
		team.warriorList.Add (warrior4);
		
		equipWarriorWithItems (warrior4, 38, 72, 43, 76, 44, 45, 50, 47);
		
		Warrior warrior5 = new Warrior (4, 7, 3);
		warrior5.RefreshStats ();
		team.warriorList.Add (warrior5);
		
		equipWarriorWithItems (warrior5, 37, 48, 75, 76, 44, 45, 52, 49);
		
		Warrior warrior6 = new Warrior (5, 7, 4);
		warrior6.RefreshStats ();
		team.warriorList.Add (warrior6);
		
		equipWarriorWithItems (warrior6, 115, 42, 43, 41, 44, 45, 51, 48);
		
		Warrior warrior7 = new Warrior (6, 7, 1);
		warrior7.RefreshStats ();
		team.warriorList.Add (warrior7);
		
		equipWarriorWithItems (warrior7, 39, 42, 43, 76, 44, 45, 50, 47);
		
		InventoryService.AddNumberOfItem (10000,5);
		InventoryService.AddNumberOfItem (10001,3);
		InventoryService.AddNumberOfItem (10002,3);
		InventoryService.AddNumberOfItem(10009,100);

		// Only the bench is stored. Team and gold keep their previous values unless the caller
		// sets them.
		PlayerModel.Instance.bench = bench;
		return team;
	}
		
	/// <summary>
	/// Five team warriors and two bench warriors, all equipped. warrior7 also gets skin 1, and only
	/// the bench is registered on PlayerModel.
	/// </summary>
	public static Team fakeTeamMidAct4 ()
	{
		Team team = new Team ();
		Bench bench = new Bench ();

		Warrior warrior1 = new Warrior (0, 8, 0);
		warrior1.RefreshStats ();
		
		team.warriorList.Add (warrior1);
		
		equipWarriorWithItems (warrior1, 53, 38, 61, 76, 62, 45, 50, 47);
		
		Warrior warrior2 = new Warrior (1, 8, 4);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		equipWarriorWithItems (warrior2, 39, 60, 43, 59, 44, 45, 69, 48);
		
		Warrior warrior3 = new Warrior (2, 8, 1);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		equipWarriorWithItems (warrior3, 54, 0, 61, 76, 44, 63, 52, 49);
		
		Warrior warrior4 = new Warrior (3, 8, -1);
		warrior4.RefreshStats ();
		
		bench.warriorList.Add (warrior4);
		
		equipWarriorWithItems (warrior4, 56, 72, 43, 76, 62, 45, 50, 65);
		
		Warrior warrior5 = new Warrior (4, 8, 3);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);
		
		equipWarriorWithItems (warrior5, 55, 64, 75, 76, 44, 45, 68, 49);
		
		Warrior warrior6 = new Warrior (5, 8, -1);
		warrior6.RefreshStats ();
		
		bench.warriorList.Add (warrior6);
		
		equipWarriorWithItems (warrior6, 115, 60, 43, 59, 44, 45, 70, 48);
		
		Warrior warrior7 = new Warrior (6, 8, 2);
		warrior7.RefreshStats ();
		warrior7.skin = 1;
		team.warriorList.Add (warrior7);
		
		
		equipWarriorWithItems (warrior7, 58, 0, 61, 59, 44, 45, 50, 47);

		InventoryService.AddNumberOfItem (10012,6);

		InventoryService.AddNumberOfItem (10013,5);
		InventoryService.AddNumberOfItem (10014,5);
		InventoryService.AddNumberOfItem(10009,100);
				
		PlayerModel.Instance.bench = bench;

		return team;
	}
	
	/// <summary>
	/// Ten warriors: those built with -1 (warriors 1, 4, 6, 7 and 10) go to the bench and the other
	/// five to the team, all with eight-slot equipment. As in the other late builders, only the
	/// bench is registered.
	/// </summary>
	public static Team fakeTeamEndAct4 ()
	{
		Team team = new Team ();
		Bench bench = new Bench ();
		
		Warrior warrior1 = new Warrior (0, 9, -1);
		warrior1.RefreshStats ();
		
		bench.warriorList.Add (warrior1);
		
		equipWarriorWithItems (warrior1, 53, 56, 61, 76, 62, 63, 50, 65);
		
		Warrior warrior2 = new Warrior (1, 9, 4);
		warrior2.RefreshStats ();
		
		team.warriorList.Add (warrior2);
		
		equipWarriorWithItems (warrior2, 57, 60, 61, 59, 44, 63, 69, 67);
		
		Warrior warrior3 = new Warrior (2, 9, 1);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);
		
		equipWarriorWithItems (warrior3, 54, 0, 61, 76, 44, 63, 52, 66);
		
		Warrior warrior4 = new Warrior (3, 9, -1);
		warrior4.RefreshStats ();
		
		bench.warriorList.Add (warrior4);
		
		equipWarriorWithItems (warrior4, 56, 56, 61, 76, 62, 63, 50, 65);
		
		Warrior warrior5 = new Warrior (4, 9, 3);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);
		
		equipWarriorWithItems (warrior5, 55, 64, 61, 76, 44, 63, 68, 66);
		
		Warrior warrior6 = new Warrior (5, 9, -1);
		warrior6.RefreshStats ();
		
		bench.warriorList.Add (warrior6);
		
		equipWarriorWithItems (warrior6, 115, 60, 61, 59, 44, 63, 70, 66);
		
		Warrior warrior7 = new Warrior (6, 9, -1);
		warrior7.RefreshStats ();
		
		bench.warriorList.Add (warrior7);
		
		equipWarriorWithItems (warrior7, 58, 0, 61, 59, 62, 63, 70, 65);
		
		Warrior warrior8 = new Warrior (7, 9, 2);
		warrior8.RefreshStats ();
		
		team.warriorList.Add (warrior8);
		
		equipWarriorWithItems (warrior8, 55, 64, 61, 76, 44, 63, 68, 66);
		
		Warrior warrior9 = new Warrior (8, 9, 0);
		warrior9.RefreshStats ();
		
		team.warriorList.Add (warrior9);
		
		equipWarriorWithItems (warrior9, 55, 60, 61, 59, 44, 63, 68, 66);
		
		Warrior warrior10 = new Warrior (9, 9, -1);
		warrior10.RefreshStats ();
		
		bench.warriorList.Add (warrior10);
		
		equipWarriorWithItems (warrior10, 55, 64, 61, 76, 44, 63, 68, 66);
		
		InventoryService.AddNumberOfItem (10012,10);

		InventoryService.AddNumberOfItem (10013,10);
		InventoryService.AddNumberOfItem (10014,10);
		InventoryService.AddNumberOfItem(10009,100);
		InventoryService.AddNumberOfItem (10015,10);
		InventoryService.AddNumberOfItem (10016,10);
		InventoryService.AddNumberOfItem (10017,10);
		InventoryService.AddNumberOfItem (10018,10);
		InventoryService.AddNumberOfItem (10019,10);

		PlayerModel.Instance.bench = bench;
		return team;
	}
	
	/// <summary>
	/// Five-warrior team returned unregistered, with spells unlocked on the first two warriors and
	/// gold set to 500.
	/// </summary>
	public static Team fakeTeamTrailerFrankJungle ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (0, 4, 0);
		warrior2.RefreshStats ();
        warrior2.unlockAllSpells();

		
		team.warriorList.Add (warrior2);

		Warrior warrior3 = new Warrior (7, 5, 2);
		warrior3.RefreshStats ();
        warrior3.unlockAllSpells();
		
		team.warriorList.Add (warrior3);

		Warrior warrior4 = new Warrior (2, 4, 1);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);

		Warrior warrior5 = new Warrior (6, 5, 4);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);

		Warrior warrior6 = new Warrior (9, 5, 3);
		warrior6.RefreshStats ();
		
		team.warriorList.Add (warrior6);

		
		PlayerModel.Instance.player.gold = 500;
		
		return team;
	}
	
	/// <summary>
	/// Four-warrior team with third arguments 0, 3, 2, 1. Spells are unlocked only on the first and
	/// third warriors added, and no global state is written.
	/// </summary>
	public static Team fakeTeamTrailerAgainstMelinda ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (0, 4, 0);
		warrior2.RefreshStats ();
        warrior2.unlockAllSpells();

		
		team.warriorList.Add (warrior2);

		Warrior warrior4 = new Warrior (2, 2, 3);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);

		Warrior warrior6 = new Warrior (1, 7, 2);
		warrior6.RefreshStats ();
        warrior6.unlockAllSpells();

		team.warriorList.Add (warrior6);

		
		Warrior warrior7 = new Warrior (9, 2, 1);
		warrior7.RefreshStats ();
		
		team.warriorList.Add (warrior7);

		
		
		return team;
	}
	
	/// <summary>
	/// Five warriors, with all spells unlocked on the first two. Nothing is written to PlayerModel
	/// or the inventory.
	/// </summary>
	public static Team fakeTeamTrailerInPyramides ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (1, 5, 0);
		warrior1.RefreshStats ();
		warrior1.unlockAllSpells();
		
		team.warriorList.Add (warrior1);

		Warrior warrior6 = new Warrior (8, 5, 2);
		warrior6.RefreshStats ();
        warrior6.unlockAllSpells();

		team.warriorList.Add (warrior6);
		
		Warrior warrior3 = new Warrior (5, 5, 3);
		warrior3.RefreshStats ();
		
		team.warriorList.Add (warrior3);

		Warrior warrior4 = new Warrior (4, 5, 1);
		warrior4.RefreshStats ();
		
		team.warriorList.Add (warrior4);

		Warrior warrior5 = new Warrior (7, 5, 4);
		warrior5.RefreshStats ();
		
		team.warriorList.Add (warrior5);

		
		return team;
	}
	
	/// <summary>
	/// Every member gets skin 1 after RefreshStats, so that call runs with whatever skin the
	/// constructor set. Spells are unlocked only on warrior2 and warrior7.
	/// </summary>
	public static Team fakeTeamSkinsVeterans ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (0, 4, 0);
		warrior2.RefreshStats ();
        warrior2.unlockAllSpells();
		warrior2.skin = 1;

		
		team.warriorList.Add (warrior2);

		Warrior warrior4 = new Warrior (4, 2, 3);
		warrior4.RefreshStats ();
		warrior4.skin = 1;

		
		team.warriorList.Add (warrior4);

		Warrior warrior6 = new Warrior (3, 9, 4);
		warrior6.RefreshStats ();
		warrior6.skin = 1;

		
		team.warriorList.Add (warrior6);

		Warrior warrior7 = new Warrior (1, 7, 2);
		warrior7.RefreshStats ();
        warrior7.unlockAllSpells();
		warrior7.skin = 1;
		
		team.warriorList.Add (warrior7);

		Warrior warrior8 = new Warrior (2, 4, 1);
		warrior8.RefreshStats ();
		warrior8.skin = 1;

		team.warriorList.Add (warrior8);

		
		return team;
	}
	
	/// <summary>
	/// Same layout as fakeTeamSkinsVeterans with first constructor arguments 5, 7, 8, 9, 6. The
	/// second and third arguments match that builder in the same order.
	/// </summary>
	public static Team fakeTeamSkinsVeterans2 ()
	{
		Team team = new Team ();
		
		Warrior warrior2 = new Warrior (5, 4, 0);
		warrior2.RefreshStats ();
		warrior2.unlockAllSpells();
		warrior2.skin = 1;
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior4 = new Warrior (7, 2, 3);
		warrior4.RefreshStats ();
		warrior4.skin = 1;
		
		team.warriorList.Add (warrior4);
		
		Warrior warrior6 = new Warrior (8, 9, 4);
		warrior6.RefreshStats ();
		warrior6.skin = 1;
		
		team.warriorList.Add (warrior6);
		
		Warrior warrior7 = new Warrior (9, 7, 2);
		warrior7.RefreshStats ();
		warrior7.unlockAllSpells();
		warrior7.skin = 1;
		
		team.warriorList.Add (warrior7);
		
		Warrior warrior8 = new Warrior (6, 4, 1);
		warrior8.RefreshStats ();
		warrior8.skin = 1;
		
		team.warriorList.Add (warrior8);
		
		
		return team;
	}

	/// <summary>
	/// Skin 2 on all five members, with spells unlocked only on the first two. Like the other skin
	/// builders, it returns the team without registering it.
	/// </summary>
	public static Team fakeTeamWithSkinsDarkWarrior ()
	{
		Team team = new Team ();
		
		Warrior warrior1 = new Warrior (9, 5, 0);
		warrior1.RefreshStats ();
		warrior1.unlockAllSpells ();
		warrior1.skin = 2;
		
		team.warriorList.Add (warrior1);
		
		Warrior warrior2 = new Warrior (8, 5, 2);
		warrior2.RefreshStats ();
		warrior2.unlockAllSpells ();
		warrior2.skin = 2;
		
		team.warriorList.Add (warrior2);
		
		Warrior warrior3 = new Warrior (5, 5, 3);
		warrior3.RefreshStats ();
		warrior3.skin = 2;
		
		team.warriorList.Add (warrior3);
		
		Warrior warrior4 = new Warrior (4, 5, 1);
		warrior4.RefreshStats ();
		warrior4.skin = 2;
		
		team.warriorList.Add (warrior4);
		
		Warrior warrior7 = new Warrior (7, 5, 4);
		warrior7.RefreshStats ();
		warrior7.skin = 2;
		
		team.warriorList.Add (warrior7);
		

		return team;
	}
	
	
}
