/*
 * Pays gold once per month for the arena points earned last month.
 */
using System;

public class ArenaUtils {
	private const int GOLD_PER_POINT = 10;

	// last month's arena points bring gold, once a month
	public static void AddRewardForLastPoints(OnlineProfile onlineProfile, InfoContainer infoContainer) {
		DateTime lastMonth = DateTime.Today.AddMonths(-1);
		ArenaReward reward = new ArenaReward(lastMonth.Year, lastMonth.Month);
		// Contains uses ArenaReward.Equals, so a reward with the same year and month already in
		// the list stops a second payment.
		if (PlayerModel.Instance.player.arenaRewardList.Contains(reward)) {
			return;
		}
		// Each point is worth GOLD_PER_POINT gold: 120 points give 1200 gold.
		int gold = onlineProfile.lastMonthPoints * GOLD_PER_POINT;
		PlayerModel.Instance.player.arenaRewardList.Add(reward);
		PlayerService.addGold(gold);
		infoContainer.showInfo(Strings.Get("ARENA_REWARD").Replace("%i", string.Empty + gold));
	}
}
