/*
 * Calls OnDoubleClick on a right-button press, or on a second mouse-up within 0.3 seconds when the
 * caller enables double-click; subclasses supply OnDoubleClick.
 */
using UnityEngine;

public abstract class ObjectWithDoubleClick : MonoBehaviour
{
	private float doubleClickStart;

	public abstract void OnDoubleClick();

	private bool debugEnabled;

	public void OnMouseUp(bool doubleClickActivated)
	{
		if (Input.GetMouseButtonDown(1))
		{
			if (debugEnabled)
			{
				Debug.Log("right click");
			}
			OnRightClick();
			return;
		}
		
		if (!doubleClickActivated)
		{
			return;
		}
		
		if ((Time.time - doubleClickStart) < 0.3f)
		{
			OnDoubleClick();
			
			doubleClickStart = -1;
		}
		else
		{
			doubleClickStart = Time.time;
		}
	}
	
	public void OnRightClick()
	{
		OnDoubleClick();
	}
}
