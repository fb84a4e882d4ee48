public class DataCorrector {

	// the dungeon shared online must still lead from its entrance to its treasure
	public static bool checkDungeonValidity() {
		OnlineProfile onlineProfile = PlayerModel.Instance.player.onlineProfile;
		if (onlineProfile.created == 0 || onlineProfile.dungeon == null) {
			return true;
		}
		return DungeonValidator.hasWayBetweenEntranceAndTreasure(onlineProfile.dungeon);
	}
}
