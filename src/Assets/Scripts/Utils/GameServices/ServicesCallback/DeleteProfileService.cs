using System;
using LitJson;
using UnityEngine;

public class DeleteProfileService : AbstractService{
	
	public DeleteProfileService (Action _done,Action _error):base(_done,_error){
		ignoreDungeonNotFound = true; //to allow user to delete server profile after a remote save with dungeon in progress (but dungeon not in Temple)
	}
	
	public override string GetServerPage(){
		return "/delete";
	}
	
	public override string JSONEncode() {
		// The body carries only the player's online profile. It is serialized twice, once for the
		// log and once to send.
		PlayerRequest playerRequest = new PlayerRequest();
		playerRequest.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);

		Debug.Log ("call delete_profile with json : " + JsonMapper.ToJson(playerRequest));
		return JsonMapper.ToJson(playerRequest);
	}
}
