/*
 * Posts an email address to the server's save_mail page, serializing a SaveMailRequest with
 * LitJson after filling it from the current player's online profile.
 */
using System;
using LitJson;
using UnityEngine;

public class SaveMailService : AbstractService{

	private SaveMailRequest saveMailRequest;

	public SaveMailService (Action _done, Action _error, SaveMailRequest request) : base(_done, _error) {
		this.saveMailRequest = request;
	}

	public override string GetServerPage () {
		return "/save_mail";
	}
	
	public override string JSONEncode () {

		// The profile is read here, when the body is encoded, not when the service is built.
		this.saveMailRequest.fillWithOnlineProfile (PlayerModel.Instance.player.onlineProfile);
		Debug.Log("save mail with json : " + JsonMapper.ToJson (this.saveMailRequest));
		return JsonMapper.ToJson (this.saveMailRequest);
	}
}

public class SaveMailRequest : PlayerRequest {

	public string mail;

	public SaveMailRequest () {
	}

	public SaveMailRequest (string mail) {
		this.mail = mail;
	}
}
