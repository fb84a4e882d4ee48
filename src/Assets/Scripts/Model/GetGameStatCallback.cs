/*
 * Holds the success and error handlers passed with a platform stat request.
 */
using UnityEngine;
using System;

public class GetGameStatCallback{

	public Action<int> success;
	public Action<string> error;

	public GetGameStatCallback(Action<int> onSuccess, Action<string> onError){
		this.success = onSuccess;
		this.error = onError;
	}
}
