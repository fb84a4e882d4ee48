/*
 * Carries a finished dungeon run: the player's credentials, copied in by fillWithOnlineProfile,
 * and the match outcome that SaveGameResultService turns into a hash and a request.
 */
using UnityEngine;

public class DungeonResult
{
	public string deviceId {set; get;}
	public string secretKey {set; get;}
	public Platform platform  {set; get;}
	public int matchId {set; get;}
	public Dungeon dungeon {set; get;}
	public Team team {set; get;}
	public int result {set; get;}
	public int gold {set; get;}
	public int score {set; get;}
	public int pourcentAchieved {set; get;}
	public int randomIndex {set; get;}
	public int randomPair {set; get;}
	public int randomImpair {set; get;}

	/// <summary>
	/// With these defaults a win stamps '2' at index 0 of the hash unless randomIndex and
	/// randomPair are changed.
	/// </summary>
	public DungeonResult() {
		this.randomIndex = 0;
		this.randomPair = 2;
		this.randomImpair = 1;
	}

	public void fillWithOnlineProfile(OnlineProfile onlineProfile) {
		this.deviceId = onlineProfile.deviceId;
		this.secretKey = onlineProfile.secretKey;
		this.platform = onlineProfile.platform;
	}

}
