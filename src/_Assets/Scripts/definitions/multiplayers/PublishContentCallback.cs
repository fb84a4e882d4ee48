/*
 * Holds the success delegate, given a ulong id, and the error delegate, given a message, for a
 * publish request.
 */
using UnityEngine;
using System;

public class PublishContentCallback
{
	public Action<ulong> success;
	public Action<string> error;

	public PublishContentCallback(Action<ulong> onSuccess, Action<string> onError)
	{
		this.success = onSuccess;
		this.error = onError;
	}
}
