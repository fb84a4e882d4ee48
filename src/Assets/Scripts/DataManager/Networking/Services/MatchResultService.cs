/*
 * Posts a friend match result to /friends/match_result. The body is the request serialized by
 * LitJson. The victory flag only picks the word written in the debug log.
 */
using System;
using UnityEngine;
using LitJson;

public class MatchResultService : AbstractService {

	private MatchResultRequest request;
	private bool victory;

	public MatchResultService (Action _done, Action _error, MatchResultRequest _request, bool _victory) : base(_done, _error) {
		this.request = _request;
		this.victory = _victory;
	}

	public override string GetServerPage() {
		return "/friends/match_result";
	}

	public override string JSONEncode () {
		Debug.Log("save friend match result (" + (victory ? "victory" : "defeat") + ") with json : " + JsonMapper.ToJson(request));
		return JsonMapper.ToJson(request);
	}
}
