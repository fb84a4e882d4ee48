/*
 * Builds the body of a ladder page request: a LadderRequest with the player's online profile, the
 * start offset the caller must set before encoding, and a fixed limit of 50, serialized with
 * LitJson and logged.
 */
using System;
using LitJson;
using UnityEngine;

public class TopRankingService : AbstractService
{
    private const int LIMIT = 50;

    public int start;

    public TopRankingService(Action _done, Action _error) : base(_done, _error)
    {
    }

    public override string GetServerPage()
    {
        return "/ladder";
    }

    public override string JSONEncode()
    {
        LadderRequest request = new LadderRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        request.start = start;
        request.limit = LIMIT;
        Debug.Log("call ladder with json : " + JsonMapper.ToJson(request));
        return JsonMapper.ToJson(request);
    }
}
