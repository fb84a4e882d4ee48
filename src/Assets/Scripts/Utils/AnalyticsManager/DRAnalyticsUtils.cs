/*
 * Static helpers that send custom events to Unity Analytics, logging each event name first. The
 * checks read the player's roster, arena points and quest progress from PlayerModel. The
 * progression event goes out only once per quest number, with AnalyticsModel recording which ones
 * were already sent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class DRAnalyticsUtils {
	/// <summary>
	/// Arena point threshold at or above which IsAnExpertPlayerInArena counts the player as expert.
	/// </summary>
	private const int EXPERT_ARENA_POINTS = 1500;

	public static void SendAnalytics(string eventName, Dictionary<string, object> data) {
		Debug.Log("analytics " + eventName);
		Analytics.CustomEvent(eventName, data);
	}

	public static bool Has10Characters() {
		// Counts team and bench together, so 6 on the team plus 4 on the bench qualifies.
		return PlayerModel.Instance.team.warriorList.Count + PlayerModel.Instance.bench.warriorList.Count >= 10;
	}

	public static void SendCharacterUsed() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		foreach (Warrior warrior in PlayerModel.Instance.team.warriorList) {
			// Keyed by team position, so two warriors sharing a position leave only the last one's
			// class name.
			data["position_" + warrior.position] = warrior.getClasse().name;
		}
		SendAnalytics("CHARACTERS_USED_WHEN_10_CHARS", data);
	}

	public static void SendFinishedQuest(int questId) {
		SendAnalytics("QUEST_FINISHED", new Dictionary<string, object> {
			{ "questId", questId }
		});
	}

	public static bool IsAnExpertPlayerInArena() {
		return PlayerModel.Instance.player.onlineProfile.points >= EXPERT_ARENA_POINTS;
	}

	public static void SendAnalyticsForExpertPlayer(string result) {
		SendAnalytics("EXPERT_ARENA_MATCH", new Dictionary<string, object> {
			{ "result", result },
			{ "points", PlayerModel.Instance.player.onlineProfile.points }
		});
	}

	public static void CheckAndSendCurrentProgression() {
		string stat = "PROGRESSION_" + PlayerModel.Instance.player.currentQuestNumber;
		// The key includes the quest number, so each quest number is reported at most once, and it
		// is marked only after sending.
		if (AnalyticsModel.Instance.HasAlreadySendStat(stat)) {
			return;
		}
		SendAnalytics("PROGRESSION", new Dictionary<string, object> {
			{ "currentQuestNumber", PlayerModel.Instance.player.currentQuestNumber }
		});
		AnalyticsModel.Instance.SetStatsAsRead(stat);
	}
}
