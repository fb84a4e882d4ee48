/*
 * Service for the "/updateLastConnection" page. Its body is a bare PlayerRequest filled from the
 * player's online profile. The done and error callbacks go straight to AbstractService, and the
 * request is serialized once for the log and once for the return.
 */
using System;
using LitJson;
using UnityEngine;


public class UpdateLastConnectionService : AbstractService
{
	public UpdateLastConnectionService (Action _done, Action _error) :base (_done, _error )
	{
	}

	public override string GetServerPage ()
	{
		return "/updateLastConnection";
	}
	
	public override string JSONEncode ()
	{
		var request = new PlayerRequest();
		request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
		Debug.Log ("call updateLastConnection with json : "+JsonMapper.ToJson (request));
		return JsonMapper.ToJson (request);
	}
}
