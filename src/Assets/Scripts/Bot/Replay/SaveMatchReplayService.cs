/*
 * Saves a match replay on the server by posting to the page returned below. JSONEncode copies the
 * player's device id, secret key and platform from the online profile onto the stored request,
 * logs the match id and serializes the whole request with LitJson.
 */
using System;
using LitJson;
using UnityEngine;

public class SaveMatchReplayService : AbstractService
{
    private MatchReplayRequest matchReplayRequest;

    public SaveMatchReplayService(Action _done, Action _error)
        : base(_done, _error)
    {
    }

    public SaveMatchReplayService(Action _done, Action _error, MatchReplayRequest _matchReplayRequest)
        : base(_done, _error)
    {
        matchReplayRequest = _matchReplayRequest;
    }

    public override string GetServerPage()
    {
        return "/match_replay_save";
    }

    public override string JSONEncode()
    {
        // The request comes only from the three-argument constructor; the two-argument one leaves
        // it null when this runs.
        matchReplayRequest.deviceId = PlayerModel.Instance.player.onlineProfile.deviceId;
        matchReplayRequest.secretKey = PlayerModel.Instance.player.onlineProfile.secretKey;
        matchReplayRequest.platform = PlayerModel.Instance.player.onlineProfile.platform;
        Debug.Log("save match replay : " + matchReplayRequest.matchId);
        return JsonMapper.ToJson(matchReplayRequest);
    }
}
