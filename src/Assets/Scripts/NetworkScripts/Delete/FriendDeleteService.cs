/*
 * Builds the body for the "/friends/delete" call. It reuses the FriendAcceptRequest shape: the
 * player's own online-profile identity plus the device id and platform stored by the constructor.
 * The done and error callbacks are passed straight to AbstractService.
 */
using System;
using UnityEngine;
using LitJson;

public class FriendDeleteService : AbstractService
{
	private string deviceId;
	private Platform platform;
	public FriendDeleteService (Action _done, Action _error, string _deviceId, Platform _platform) :base (_done, _error )
	{
		deviceId = _deviceId;
		platform = _platform;
	}

	public override string GetServerPage ()
	{
		return "/friends/delete";
	}

	public override string JSONEncode ()
	{
		FriendAcceptRequest request = new FriendAcceptRequest ();
		request.fillWithOnlineProfile (PlayerModel.Instance.player.onlineProfile);
		request.deviceIdFriend = deviceId;
		request.platformFriend = platform;
		Debug.Log ("delete friend with json : "+JsonMapper.ToJson (request));
		return JsonMapper.ToJson (request);
	}
}
