/*
 * Posts to /friends/match_refuse a MatchResponseRequest carrying the local player's online
 * profile. The given device id and platform go in as friendId and friendPlatform. LitJson builds
 * the JSON twice, once for the log and once for the body.
 */
using System;
using UnityEngine;
using LitJson;

public class MatchRefuseService : AbstractService
{
    string deviceId;
    Platform platform;

    public MatchRefuseService(Action _done, Action _error, string _deviceId, Platform _platform) : base(_done, _error) {
        this.deviceId = _deviceId;
        this.platform = _platform;
    }

    public override string GetServerPage() {
        return "/friends/match_refuse";
    }

    public override string JSONEncode() {
        MatchResponseRequest request = new MatchResponseRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        request.friendId = deviceId;
        request.friendPlatform = platform;

        Debug.Log("refuse friend match with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}
