/*
 * Static checks that tell input code whether a window that takes focus is open. It scans active
 * objects tagged PopupWindowWithFocus, infoContainer and helpWindow. A timer set by addSecInTimer
 * makes the popup check report open until it runs out, and on mobile that check returns false
 * right after the timer test.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class RaycastDetector {
	/// <summary>
	/// MinValue means input is not blocked; addSecInTimer moves this point ahead of the current
	/// time.
	/// </summary>
	public static DateTime timeBeforeUse = DateTime.MinValue;

	public static void addSecInTimer(double seconds) {
		// Overwrites rather than extends, so a shorter call made after a longer one cuts the block
		// short.
		timeBeforeUse = DateTime.UtcNow.AddSeconds(seconds);
	}

	public static bool isAnyHelpOpen() {
		GameObject[] items;
		items = GameObject.FindGameObjectsWithTag("helpWindow");
		foreach (GameObject item in items)
		{
			if (item.activeSelf) {
				return true;
			} 
		}
		return false;
	}

	public static bool hasAnyInfoContainerOpen(GameObject currentGameObject)
	{
		GameObject[] items;
		items = GameObject.FindGameObjectsWithTag("infoContainer");
		foreach (GameObject item in items)
		{
			if (item.activeSelf) {
				// An open container counts unless it is the object passed in; when null is passed,
				// every open container counts.
				if(currentGameObject == null || ! item.Equals(currentGameObject)) {
					return true;
				}
			} 
		}
		return false;
	}

	public static bool isAnyPopupWithFocusOpened() {
		return isAnyPopupWithFocusOpened(null, null);
	}
	public static bool isAnyPopupWithFocusOpened(GameObject currentGameObject) {
		return isAnyPopupWithFocusOpened(currentGameObject, null);
	}

	public static bool isAnyPopupWithFocusOpened(GameObject currentGameObject, GameObject gameObjectToIgnoreInRaycast) {
		// A negative elapsed time means the current time is still before timeBeforeUse, so the
		// call reports a popup.
		if(DateTime.UtcNow.Subtract(timeBeforeUse).TotalMilliseconds < 0) {
			return true;
		}
		if(DevUtils.isMobile()) {
			return false;
		}

		GameObject[] items;
		items = GameObject.FindGameObjectsWithTag("PopupWindowWithFocus");
		foreach (GameObject item in items)
		{
			if(item.activeSelf) {
				// A popup does not count if it is the current object, the ignored object, or an
				// ancestor of the current object; with no current object, every other open popup
				// counts.
				if( ! item.Equals(currentGameObject) && ! item.Equals(gameObjectToIgnoreInRaycast)) {
					//check if popup it's our children 
					if(currentGameObject != null) {
						if( ! isParentOfGameObject(currentGameObject, item)) {
							return true;
						}
					} else {
						return true;
					}
				}
			} 
		}
		// Info containers are checked against the ignored object, not the current one.
		if(hasAnyInfoContainerOpen(gameObjectToIgnoreInRaycast)) {
			return true;
		}
		if(isAnyHelpOpen()) {
			return true;
		}

		return false;
	}
	/// <summary>
	/// Walks up at most 10 ancestors from child, so a parent deeper than that is reported as not a
	/// parent. For example, a parent three levels up returns true on the third step.
	/// </summary>
	public static bool isParentOfGameObject(GameObject child, GameObject parent) {
		GameObject tmp = child;
		for(int i = 0; tmp.transform.parent != null && i < 10; i++) {
			tmp = tmp.transform.parent.gameObject;
			if(parent.Equals(tmp)) {
				return true;
			}
		}
		return false;
	}
}
