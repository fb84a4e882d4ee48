/*
 * History request for page /history. The body is built from the local online profile plus the
 * isAttacker flag given at construction, and that flag chooses which of the two ranked histories
 * is requested.
 */
using System;
using LitJson;
using UnityEngine;

public class RankedGameHistoryService : AbstractService {
	public bool isAttacker;
	public RankedGameHistoryService (Action _done, Action _error, bool _isAttacker) : base (_done, _error) {
		this.isAttacker = _isAttacker;
	}

	public override string GetServerPage () {
		return "/history";
	}

	public override string JSONEncode () {
		RankedGameHistoryRequest historyRequest = new RankedGameHistoryRequest();
		historyRequest.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
		historyRequest.attacker = isAttacker;
		Debug.Log("call history with json : " + JsonMapper.ToJson(historyRequest));
		return JsonMapper.ToJson(historyRequest);
	}
}
