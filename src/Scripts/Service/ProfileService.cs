/*
 * Profile request for page /get. Its body is a PlayerRequest built from the local online profile,
 * and ArenaMain parses the answer as an OnlineProfile.
 */
using System;
using LitJson;
using UnityEngine;

public class ProfileService : AbstractService {
    public ProfileService (Action _done, Action _error) : base (_done, _error) {
    }

    public override string GetServerPage () {
        return "/get";
    }

    public override string JSONEncode () {

        PlayerRequest player = new PlayerRequest();
        player.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        Debug.Log("call get_dungeon with json : " + JsonMapper.ToJson(player));
        return JsonMapper.ToJson(player);
    }
}
