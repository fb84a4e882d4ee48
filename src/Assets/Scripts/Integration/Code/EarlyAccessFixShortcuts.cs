/*
 * Applies one-off repairs to the saved player data and pushes progress figures to the platform's
 * game-stat service. GetTrash and FixCharacterDisapear edit the team and bench held by
 * PlayerModel: one recruits a missing character, the other resolves clashing positions and
 * re-recruits absent classes. UpdateAchievements runs the stat updaters one after another, and
 * each updater recomputes its figure from PlayerModel, GameModel or the inventory before calling
 * SetGameStat. Every stat callback ignores success and passes any error text to ShowError;
 * checkUnlockedSpells adds spells to team warriors from help flags and quest progress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class EarlyAccessFixShortcut
{
	/// <summary>
	/// Returns true only when it actually recruits: players below quest 19, or with a class-4
	/// warrior on the team or the bench, get a log line and false. Both lists are scanned so a
	/// benched character still counts as owned.
	/// </summary>
	public static bool GetTrash (InfoContainer infoContainer)
	{
		if (PlayerModel.Instance.player.currentQuestNumber < 19) {
			Debug.Log ("you haven't unlock trash yet");
			return false;
		}
		bool hasTrash = false;
		foreach (Warrior warrior in PlayerModel.Instance.team.warriorList) {
			if (warrior.getClasse ().classeId == 4) {
				hasTrash = true;
			}
		}
		foreach (Warrior warrior in PlayerModel.Instance.bench.warriorList) {
			if (warrior.getClasse ().classeId == 4) {
				hasTrash = true;
			}
		}
		if (hasTrash) {
			Debug.Log ("you already have trash");
			return false;
		}

		// Recruits the class-4 character, then shows the info popup with that class's face, so
		// both happen only on this success path.
		TeamService.recruteCharacter (4, 3, 3, 250);
		infoContainer.showInfoDuring (Strings.Get ("GET_TRASHKAROG"), 0, TeamService.getFaceOfClasse (4));
		return true;
	}

	public static void FixCharacterDisapear ()
	{
        // Positions 0 to 4 are checked; when two or more warriors share a slot, the one returned
        // by getWarriorAtPosition is moved to -1 and each clash is reported separately.
        for (int position = 0; position <= 4; position++) {
			int charAtPos = PlayerModel.Instance.team.numberOfCharAtPos (position);
			if (charAtPos > 1) {
				PlayerModel.Instance.team.getWarriorAtPosition (position).position = -1;
				//send now analytics 
				DRAnalyticsUtils.SendAnalytics ("ERROR", new Dictionary<string, object> (){
					{ "type", "TWO_CHAR_AT_SAME_POSITION" }});
			}
		}
		List<int> classeMissing = new List<int> ();
		int globalLevel = 0;
		// Missing classes are looked for only when the team contains class 8; otherwise the list
		// stays empty and the report below reads "0_MISSING_CHARS".
		if (TeamService.doesTeamContainsChar (8)) {
			for (int i = 0; i <= 9; i++) {
				if (!TeamService.doesTeamContainsChar (i)) {
					classeMissing.Add (i);
				} else {
					globalLevel += TeamService.GetWarriorOfClass (i).level;
				}
			}
		}
		// Integer average over team plus bench, e.g. levels summing to 47 across 9 warriors give
		// 5, and each missing class is recruited at that level.
		int averageLevel = globalLevel / (PlayerModel.Instance.team.warriorList.Count + PlayerModel.Instance.bench.warriorList.Count);
		foreach (int i in classeMissing) {
			TeamService.recruteCharacter (i, -1, averageLevel);
		}
		// Sent on every call, with the count in the type, e.g. two recruits give
		// "2_MISSING_CHARS".
		DRAnalyticsUtils.SendAnalytics ("ERROR", new Dictionary<string, object> (){
			{ "type", classeMissing.Count + "_MISSING_CHARS" }});
	}

	public static void UpdateAchievements ()
	{
		updateNumberOfCharacters ();
		updateNumberOfCharactersLevel10 ();
		updateMelindaUnlocked ();
		updateYouCrafterVampiricDagger ();
		updateManorFinished ();
		updateCurrentQuest ();
		updateNumberOfFinishedHeroic ();
		updateGoldValue ();
		updateCurrentLeague ();
	}

	public static void ShowError (string message)
	{
	}

	/// <summary>
	/// Counts warriors at level 10 or above on both team and bench, so a benched level-12 warrior
	/// adds 1 to HEROES_LEVEL_10.
	/// </summary>
	public static void updateNumberOfCharactersLevel10 ()
	{
		int nbAt10 = 0;

		foreach (Warrior w in PlayerModel.Instance.team.warriorList) {
			if (w.level >= 10) {
				nbAt10++;
			}
		}
		foreach (Warrior w in PlayerModel.Instance.bench.warriorList) {
			if (w.level >= 10) {
				nbAt10++;
			}
		}
		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut ();
		PlatformIntegrationManager.Instance.platformService.SetGameStat ("HEROES_LEVEL_10", nbAt10,
			new SetGameStatCallback ((int stats) => {       
			}, (string msg) => {
				ShowError ("Error : " + msg);       
			}));
	}

	public static void updateNumberOfCharacters ()
	{
		// Total owned heroes is simply team size plus bench size, with no check on class or level.
		int nbChar = PlayerModel.Instance.team.warriorList.Count + PlayerModel.Instance.bench.warriorList.Count;
		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut ();
		PlatformIntegrationManager.Instance.platformService.SetGameStat ("HEROES_UNLOCKED", nbChar,
			new SetGameStatCallback ((int stats) => {       
			}, (string msg) => {
				ShowError ("Error : " + msg);       
			}));
	}

	public static void updateCurrentQuest ()
	{
		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut ();
		PlatformIntegrationManager.Instance.platformService.SetGameStat ("CURRENT_QUEST", PlayerModel.Instance.player.currentQuestNumber,
			new SetGameStatCallback ((int stats) => {       
			}, (string msg) => {
				ShowError ("Error : " + msg);       
			}));
	}

	public static void updateNumberOfFinishedHeroic ()
	{
		int nbHeroicQuestFinished = 0;
		foreach (QuestFinished questFinished in PlayerModel.Instance.player.questFinishedList) {
			// Looks the quest up by position, so this relies on questId matching the quest's index
			// in GetQuestList.
			Quest quest = GameModel.Instance.GetQuestList ().ElementAt (questFinished.questId);
			// Only non-manor quests finished at exactly 200 are counted; a value of 100 or
			// anything else is left out.
			if (!quest.isManor && questFinished.pourcentAchieved == 200) {
				nbHeroicQuestFinished++;
			}
		}
		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut ();
		PlatformIntegrationManager.Instance.platformService.SetGameStat ("HEROIC_QUEST", nbHeroicQuestFinished,
			new SetGameStatCallback ((int stats) => {       
		}, (string msg) => {
			ShowError ("Error : " + msg);       
		}));
	}

	public static void updateCurrentLeague ()
	{
		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut ();
		PlatformIntegrationManager.Instance.platformService.SetGameStat ("LEAGUE", PlayerModel.Instance.player.onlineProfile.getLeague (),
			new SetGameStatCallback ((int stats) => {       
			}, (string msg) => {
				ShowError ("Error : " + msg);       
			}));
	}

	public static void updateGoldValue ()
	{
		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut ();
		PlatformIntegrationManager.Instance.platformService.SetGameStat ("GOLD", PlayerModel.Instance.player.gold,
			new SetGameStatCallback ((int stats) => {       
			}, (string msg) => {
				ShowError ("Error : " + msg);       
			}));
	}

	public static void updateMelindaUnlocked ()
	{
		//weird to use it, but it seems that if we are not forcing firebase to get at least one of the later value (get or set) nothing will be update because of cache

		PlatformIntegrationManager.Instance.platformService.GetGameStat ("BEAT_MELINDA",
		new GetGameStatCallback ((int stats) => {       
		}, (string msg) => {
			ShowError ("Error : " + msg);       
		}));
		// Only the active team is scanned, using the warrior's own classeId, and SetGameStat is
		// called once for each class-3 warrior found; nothing is sent when there is none.
		foreach (Warrior w in PlayerModel.Instance.team.warriorList) {
			if (w.classeId == 3) {
				PlatformIntegrationManager.Instance.platformService.SetGameStat ("BEAT_MELINDA", 1, new SetGameStatCallback ((int stats) => {
				}, (string msg) => {
					ShowError ("Error : " + msg);
				}));
			}
		}
	}

	public static void updateYouCrafterVampiricDagger ()
	{
		bool vampDagger = false;

		// The dagger is item 72; it counts whether it sits unequipped in the inventory or in a
		// team warrior's weapon or left-hand slot, and benched warriors are not checked.
		foreach (ItemInventory itemInventory in InventoryService.GetItemsInInventory(ItemFilter.ALL)) {
			if (itemInventory.itemId == 72) {
				vampDagger = true;
			}
		}
		foreach (Warrior w in PlayerModel.Instance.team.warriorList) {
			ItemOnChar weapon = TeamService.GetItemAtPlace (Place.WEAPON, w);
			ItemOnChar leftHand = TeamService.GetItemAtPlace (Place.LEFT_HAND, w);
			if ((weapon != null && weapon.itemId == 72) || (leftHand != null && leftHand.itemId == 72)) {
				vampDagger = true;
			}
		}
		// The stat is only ever set to 1 and never sent as 0 when no dagger is found.
		if (vampDagger) {
			PlatformIntegrationManager.Instance.platformService.SetGameStat ("BUILD_VAMPIRIC_DAGGER", 1,
				new SetGameStatCallback ((int stats) => {       
				}, (string msg) => {
					ShowError ("Error : " + msg);       
				}));
		}
	}

	public static void updateManorFinished ()
	{
		int nb = 0;
		// Counts manor quests whose finished record shows exactly 100; the stat is sent only when
		// at least one qualifies.
		foreach (Quest quest in GameModel.Instance.GetQuestList()) {
			if (quest.isManor) {
				QuestFinished qf = PlayerService.getQuestFinishedInformation (quest.number);
				if (qf.pourcentAchieved == 100) {
					nb++;
				}
			}
		}
		if (nb >= 1) {
			PlatformIntegrationManager.Instance.platformService.SetGameStat ("FINISH_A_FULL_MANOR", nb,
				new SetGameStatCallback ((int stats) => {       
				}, (string msg) => {
					ShowError ("Error : " + msg);       
				}));
		}
	}


	public static void checkUnlockedSpells ()
	{
		// Each unlock is granted when its help page was read or the current quest has passed the
		// given number; the Contains checks stop duplicates, and the team is saved after each
		// addition.
		foreach (Warrior w in PlayerModel.Instance.team.warriorList) {
			//this was a bug, magicbow couldn't be unlocked by playing other quest
			// Elian
			if (w.getClasse ().classeId == 0) {

				// Class 0 gets spell 1 after quest 1 and spell 2 after quest 2.
				if (!w.unlockedSpell.Contains (1)) {
					if (HelpService.hasReadHelp ("ELIAN_UNLOCK_BOWSHOOT") || PlayerModel.Instance.player.currentQuestNumber > 1) {
						w.unlockedSpell.Add (1);
						PlayerModel.Instance.team.Save ();
					}
				}
				if (!w.unlockedSpell.Contains (2)) {
					if (HelpService.hasReadHelp ("ELIAN_POISON_ATTACK") || PlayerModel.Instance.player.currentQuestNumber > 2) {
						w.unlockedSpell.Add (2);
						PlayerModel.Instance.team.Save ();
					}
				}
			}
			//doesn't seem to be unlocked in the app
			//Grimtor
			if (w.getClasse ().classeId == 1) {
				// Class 1 gets spell 4 after quest 1 and spell 5 after quest 3.
				if (!w.unlockedSpell.Contains (4)) {
					if (HelpService.hasReadHelp ("THORGRIM_THOR_ATTACK") || PlayerModel.Instance.player.currentQuestNumber > 1) {
						w.unlockedSpell.Add (4);
						PlayerModel.Instance.team.Save ();
					}
				}
				if (!w.unlockedSpell.Contains (5)) {
					if (HelpService.hasReadHelp ("THORGRIM_TROMBE_ATTACK") || PlayerModel.Instance.player.currentQuestNumber > 3) {
						w.unlockedSpell.Add (5);
						PlayerModel.Instance.team.Save ();
					}
				}
			}

		}
	}
}
