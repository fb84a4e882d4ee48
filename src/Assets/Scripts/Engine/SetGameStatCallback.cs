/*
 * Holds a success handler taking an int and an error handler taking a message string; the
 * constructor assigns both.
 */
using UnityEngine;


public class SetGameStatCallback {

	public System.Action<int>  	success;
	public System.Action<string> error;
	
	public SetGameStatCallback(System.Action<int>  onSuccess, System.Action<string> onError)
	{
		this.success = onSuccess;
		this.error   = onError;
	}
}
