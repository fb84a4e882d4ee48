/*
 * Pairs a success delegate, given a ulong id, with an error delegate, given a message.
 */
using UnityEngine;
using System;

public class ItemInstallInfoCallback
{
	public Action<ulong> success;
	public Action<string> error;

	public ItemInstallInfoCallback(Action<ulong> onSuccess, Action<string> onError)
	{
		this.success = onSuccess;
		this.error = onError;
	}
}
