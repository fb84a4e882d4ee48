/*
 * Posts to /friends/match_continue a MatchContinueRequest built from the match id and the given
 * device id and platform. The request is filled with the local player's online profile at encode
 * time. It is serialized with LitJson and logged before being returned.
 */
using System;
using UnityEngine;
using LitJson;

public class MatchContinueService : AbstractService
{
    string deviceId;
    Platform platform;
    int matchId;

    public MatchContinueService(Action _done, Action _error, string _deviceId, Platform _platform, int _matchId) : base(_done, _error) {
        this.deviceId = _deviceId;
        this.platform = _platform;
        this.matchId = _matchId;
    }

    public override string GetServerPage() {
        return "/friends/match_continue";
    }

    public override string JSONEncode() {
        MatchContinueRequest request = new MatchContinueRequest(matchId, deviceId, platform);
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);

        Debug.Log("continue friend match with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}
