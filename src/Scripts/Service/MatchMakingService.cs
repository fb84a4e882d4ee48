/*
 * Matchmaking request for page /match. Its body is a FindMatchRequest filled from the local online
 * profile, and the inherited hash field is set to a fixed value before encoding.
 */
using System;
using LitJson;
using UnityEngine;

public class MatchMakingService : AbstractService {
    public MatchMakingService (Action _done, Action _error) : base (_done, _error) {
    }

    public override string GetServerPage () {
        return "/match";
    }

    public override string JSONEncode () {
        hash = "OK";
        FindMatchRequest search = new FindMatchRequest();
        search.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        Debug.Log("save json : " + JsonMapper.ToJson(search));
        return JsonMapper.ToJson(search);
    }
}
