/*
 * Static helpers that read and change the player's state held in PlayerModel.Instance: gold, quest
 * progress, profile icons, roster checks and a full reset. Gold changes save the player at once
 * and saveQuestFinished calls saveAll, while unlockIcon only edits the list and leaves saving to
 * its caller. Quest progress is a list of QuestFinished records searched by id, plus
 * currentQuestNumber, which decides which quests can be opened. Icons unlock from quest number
 * thresholds, dialog history, crafter levels and two platform stats read through callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Linq;

public class PlayerService{

	public static void addGold(int gold){
		PlayerModel.Instance.player.gold += gold;
		PlayerModel.Instance.player.Save();
	}

	public static void removeGold(int gold){
		if(PlayerModel.Instance.player.gold < gold){
			Debug.Log("ERROR : not enough gold to remove " + gold + " gold");
		}
		PlayerModel.Instance.player.gold -= gold;
		PlayerModel.Instance.player.Save();
	}

	public static int getCurrentQuestId(){
		return PlayerModel.Instance.player.currentQuestNumber;
	}

	public static bool canAccessQuest (Quest quest){
		if (quest.number <= getCurrentQuestId()) {
			return true;
		}
		// Example: with current quest 5, quests up to 5 are open, and quest 6 opens here too if
		// its previousQuestIsOptional is set.
		if(getCurrentQuestId() == (quest.number - 1) && quest.previousQuestIsOptional){
			return true;
		}
		return false;
	}

	public static bool hasFinishQuest (int questId){
		List<QuestFinished> questFinishedList = PlayerModel.Instance.player.questFinishedList;
		foreach(QuestFinished questFinished in questFinishedList){
			if(questFinished.questId == questId)return true;
		}
		return false;
	}

	public static int getPourcentAchievedForQuest (int questId){
		List<QuestFinished> questFinishedList = PlayerModel.Instance.player.questFinishedList;
		foreach(QuestFinished questFinished in questFinishedList){
			if(questFinished.questId == questId){
				// A stored 99 is reported as 100, so callers see the two alike.
				if(questFinished.pourcentAchieved == 99){
					return 100;
				}
				return questFinished.pourcentAchieved;
			}
		}
		return 0;
	}

	public static QuestFinished getQuestFinishedInformation(int questId){
		List<QuestFinished> questFinishedList = PlayerModel.Instance.player.questFinishedList;
		foreach(QuestFinished questFinished in questFinishedList){
			if(questFinished.questId == questId)return questFinished;
		}
		// A missing record yields a new 0 percent record that is not added to the list.
		return new QuestFinished(questId);
	}
	
	public static void saveQuestFinished(QuestFinished questFinished){

		Debug.Log("just finish quest : " + questFinished.questId);
		QuestFinished savedQuestFinished = getQuestFinishedInformation (questFinished.questId);
		// For a known quest, only a higher percentage replaces the stored one, edited in place.
		// For a new quest the record is added; example: current 4, finishing quest 4 sets current
		// to 5 and resets both flag animation flags, while finishing quest 2 leaves current alone.
		if(hasFinishQuest(questFinished.questId)){
			if(savedQuestFinished.pourcentAchieved < questFinished.pourcentAchieved){
				savedQuestFinished.pourcentAchieved = questFinished.pourcentAchieved;
			}
		}else{
			PlayerModel.Instance.player.questFinishedList.Add(questFinished);
			if(PlayerModel.Instance.player.currentQuestNumber <= questFinished.questId){
				PlayerModel.Instance.player.currentQuestNumber = questFinished.questId + 1;
				PlayerModel.Instance.player.animationForFlagHasBeenPlayed = false;
				PlayerModel.Instance.player.animationForSecondaryFlagHasBeenPlayed = false;
			}
		}
		PlayerModel.Instance.saveAll ();
	}

	public static bool hasUnlockIcon(int iconeId){
		// Ids of 2 or less count as unlocked without being stored in the list.
		if(iconeId <= 2) return true;
		if(PlayerModel.Instance.player.unlockedIconList == null) return false;
		return PlayerModel.Instance.player.unlockedIconList.Contains(iconeId);
	}


	public static void checkUnlockedIcons(){
		if(PlayerModel.Instance.player.currentQuestNumber > 0) unlockIcon (3);
		if(PlayerModel.Instance.player.currentQuestNumber > 6) unlockIcon (5);
		if(PlayerModel.Instance.player.currentQuestNumber > 53) unlockIcon (7);
		if(PlayerModel.Instance.player.currentQuestNumber > 29) unlockIcon (8);

		// Icon 9 unlocks inside the success callback, so it happens whenever the platform service
		// calls back; the error handler does nothing.
		PlatformIntegrationManager.Instance.platformService.GetGameStat("WIN_ARENA_MATCH", new GetGameStatCallback(delegate(int value){
			if(value >= 30) unlockIcon (9);
		},delegate(string msg){
			
		}));

		if(PlayerModel.Instance.player.currentQuestNumber > 69) unlockIcon (10);
		if(PlayerModel.Instance.player.currentQuestNumber > 47) unlockIcon (11);
		if(PlayerModel.Instance.player.dialogAlreadyViewed.Contains("TEXT_LC2_1")) unlockIcon (12);

		bool hasAllCrafterAtMaxLevel = true;
		// An empty crafter list leaves the flag true, so icon 13 unlocks.
		foreach(CrafterLevel crafterLevel in PlayerModel.Instance.workshop.crafterLevelList){
			if(crafterLevel.level < 5) hasAllCrafterAtMaxLevel = false;
		}
		if(hasAllCrafterAtMaxLevel) unlockIcon (13);

		PlatformIntegrationManager.Instance.platformService.GetGameStat("GAMBLING", new GetGameStatCallback(delegate(int value){
			if(value >= 100) unlockIcon (14);
		},delegate(string msg){
			
		}));
	}

	public static void unlockIcon(int iconeId){
		if(PlayerModel.Instance.player.unlockedIconList == null)PlayerModel.Instance.player.unlockedIconList = new List<int>();
		if(PlayerModel.Instance.player.unlockedIconList.Contains(iconeId)){
			return;
		}

		// Only a profile whose icon is one of these two names switches to the newly unlocked icon;
		// any other choice is kept.
		if (PlayerModel.Instance.player.onlineProfile.iconName.Equals ("steam") || PlayerModel.Instance.player.onlineProfile.iconName.Equals ("icon1")) {
			PlayerModel.Instance.player.onlineProfile.iconName = "icon" + iconeId;
		}

		PlayerModel.Instance.player.unlockedIconList.Add(iconeId);
	}

	public static bool hasCharacter(int classeId){
		foreach(Warrior warrior in PlayerModel.Instance.team.warriorList){
			if(warrior.getClasse().classeId == classeId) {
				return true;
			}
		}
		foreach(Warrior warrior in PlayerModel.Instance.team.warriorList){
			if(warrior.getClasse().classeId == classeId) {
				return true;
			}
			
		}
		return false;
	}

	/// <summary>
	/// Settings are saved before FirstInitialization and put back before saveAll, so they survive
	/// the reset. The cloud copy of player.json is then overwritten with an empty string.
	/// </summary>
	public static void eraseAllDatas(){
		Settings settings = PlayerModel.Instance.settings;
		PlayerModel.Instance.FirstInitialization();
		ShortcutsService.initShortcuts ();
		PlayerModel.Instance.settings = settings;
		PlayerModel.Instance.saveAll();
		PlayerModel.Instance.cleanBackup();
		PlatformIntegrationManager.Instance.platformService.SaveInCloud (string.Empty, "player.json");

	}
}
