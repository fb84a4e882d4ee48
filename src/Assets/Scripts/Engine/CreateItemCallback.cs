/*
 * Pairs a success handler that receives a ulong with an error handler that receives a message
 * string, both stored exactly as passed in.
 */
using UnityEngine;

public class CreateItemCallback {
	
	public System.Action<ulong>  	success;
	public System.Action<string> 	error;
	
	public CreateItemCallback(System.Action<ulong>  onSuccess, System.Action<string> onError)
	{
		this.success = onSuccess;
		this.error   = onError;
	}
}
