/*
 * Holds parameterless success and error handlers. The empty constructor leaves both null until
 * they are assigned.
 */
using UnityEngine;

public class UpdateItemCallback  {

	public System.Action 		success;
	public System.Action 		error;

	public UpdateItemCallback()
	{
	}
	
	public UpdateItemCallback(System.Action  onSuccess, System.Action onError)
	{
		this.success = onSuccess;
		this.error   = onError;
	}
}
