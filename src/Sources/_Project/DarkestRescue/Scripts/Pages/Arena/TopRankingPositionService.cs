/*
 * Builds the body of a ladder position request: a PlayerRequest filled from the current player's
 * online profile, serialized to JSON with LitJson and logged before being returned, while
 * GetServerPage gives the path.
 */
using System;
using LitJson;
using UnityEngine;

public class TopRankingPositionService : AbstractService
{
    public TopRankingPositionService(Action _done, Action _error) : base(_done, _error)
    {
    }

    public override string GetServerPage()
    {
        return "/ladder/position";
    }

    public override string JSONEncode()
    {
        PlayerRequest request = new PlayerRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        Debug.Log("call ladder position with json : " + JsonMapper.ToJson(request));
        return JsonMapper.ToJson(request);
    }
}
