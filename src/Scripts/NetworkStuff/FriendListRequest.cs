/*
 * Player request that carries Steam and Facebook id lists alongside the player identity.
 * fillWithOnlineProfileAndSteamIds copies the identity from the profile, takes Steam ids from the
 * caller and reads Facebook ids from the player model.
 */
using System.Collections.Generic;

public class FriendListRequest : PlayerRequest
{
	public List<string> steamIds;
	public List<string> facebookIds;

	public FriendListRequest(){}

	public void fillWithOnlineProfileAndSteamIds(OnlineProfile onlineProfile, List<string> steamIds){
		this.deviceId = onlineProfile.deviceId;
		this.secretKey = onlineProfile.secretKey;
		this.platform = onlineProfile.platform;
		this.steamIds = steamIds;
		this.facebookIds = PlayerModel.Instance.player.facebookIdList;
	}
	
}
