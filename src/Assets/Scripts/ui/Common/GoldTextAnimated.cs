/*
 * Once started, counts a UI Text's integer up toward valueToReach by one per frame, then calls
 * delegateAction a single time when the target is reached.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GoldTextAnimated : MonoBehaviour {

	public int valueToReach;

	public bool animated = false;

	public Action delegateAction;

	// Update is called once per frame
	void Update () {

		if (animated == false || this.GetComponent<Text> () == null) {
			return ;	
		}
		
		// The displayed text is the running counter, so it must hold an integer before the
		// animation starts.
		int currentValue = int.Parse (this.GetComponent<Text> ().text);
		
		if (this.valueToReach > currentValue) {
			currentValue += 1;
			this.GetComponent<Text> ().text = string.Empty +currentValue;
		} else {


			if(delegateAction == null) {
				return ;
			}

			delegateAction();
			delegateAction = null;
		}
	}

	public void startAnimation () {
		this.animated = true;
	}

	public void startAnimationWithDelay (float delay) {
		Invoke ("startAnimation", delay);
	}
}
