using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Saves the player's online profile to the server.
/// </summary>
public class SaveDungeonService : AbstractService {
    public SaveDungeonService (Action _done, Action _error) : base (_done, _error) {
    }

    public override string GetServerPage () {
        return "/save";
    }

    public override string JSONEncode () {
        Debug.Log("save dungeon of " + PlayerModel.Instance.player.onlineProfile.playerName);
        // The whole profile is sent, the shared dungeon and credentials included.
        return JsonMapper.ToJson(PlayerModel.Instance.player.onlineProfile);
    }
}
