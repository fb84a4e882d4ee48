/*
 * Drives a slider whose info panel shows either custom text or "value / max", refreshed every
 * frame after other updates; the panel appears on hover and hides on exit unless permaShowValue
 * keeps it visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DRSlider : ObjectInOverlay {

	public GameObject sliderInfo;
	public Text hoverText;

	public bool permaShowValue = false;

	public string customText ;

	public int defaultWidth = 80;

	public int defaultHeight = 20;

	// Use this for initialization
	void Start () {
		base.Start();

		if (sliderInfo == null) {
			return;	
		}

		// Sets the starting visibility so a permanently shown value appears before any hover.
		sliderInfo.SetActive (permaShowValue);
	}
	
	// Update is called once per frame
	void Update () {
		base.Update ();
	}

	void LateUpdate () {
		base.LateUpdate ();
		// Refreshed in LateUpdate so the label shows any value changed during this frame's Update.
		refreshSliderText ();
	}

	public void refreshSliderText () {

		if(hoverText == null) {
			Debug.Log("hover text null");
			return;
		}

		// Non-empty custom text takes precedence; otherwise the label shows, for example, "3 /
		// 10".
		if(customText!= null && !customText.Equals(string.Empty)) {

			hoverText.text = customText;
			return;
		}

		string text = GetComponent<Slider> ().value + " / " + GetComponent<Slider> ().maxValue;
		hoverText.text = text;
	}

	public void loadSliderValue (int min, int value, int max) {
		GetComponent<Slider> ().minValue = (float)min;
		GetComponent<Slider> ().maxValue = (float)max;
		// Value is set after the range so it is clamped against the new bounds.
		GetComponent<Slider> ().value = (float)value;
	}

	override public void OnMouseOver () {
		if (sliderInfo == null) {
			return;	
		}

		sliderInfo.SetActive (true);
	}
	
	override public void OnMouseExit () {
		// With permaShowValue set, the panel stays visible after the mouse leaves.
		if (sliderInfo == null || permaShowValue) {
			return;	
		}

		sliderInfo.SetActive (false);
	}

	override public void OnMouseUp () {
		
	}
	
	override public void OnRightClick () {
		
	}
}
