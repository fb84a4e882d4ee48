/*
 * Gives a button fixed grey tint colours and a click sound. On Start it sets the colour block,
 * replaces any EventTrigger entries with a single pointer-down entry that plays the sound, and
 * stops the required AudioSource from playing on awake. For gamepad confirmation, validateAction
 * plays the same sound and then invokes onClick, so both inputs run the same listeners.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
[ExecuteInEditMode]
public class CustomButton : ButtonMenuSelectable {

	private Color baseColor = new Color (1f, 1f, 1f, 1);
	private Color highlightColor = new Color (0.7f, 0.7f, 0.7f, 1);
	private Color pressedColor = new Color (0.5f, 0.5f, 0.5f);

	public bool shouldCallButtonAction = true;

	public void Start() {
		base.Start ();

		Button button = GetComponent<Button> ();
		button.transition = Selectable.Transition.ColorTint;

		ColorBlock colorBlock = button.colors;
		colorBlock.normalColor = baseColor;
		colorBlock.highlightedColor = highlightColor;
		colorBlock.pressedColor = pressedColor;
		button.colors = colorBlock;

		if (GetComponent<EventTrigger> () == null) {
			gameObject.AddComponent<EventTrigger> ();
		}

		EventTrigger eventTrigger = GetComponent<EventTrigger> ();
		// Removes existing entries, so any triggers set up on this object are replaced by the
		// sound entry.
		eventTrigger.triggers.RemoveRange (0, eventTrigger.triggers.Count);

		EventTrigger.Entry entryPointerDown = new EventTrigger.Entry ();
		entryPointerDown.eventID = EventTriggerType.PointerDown;
		entryPointerDown.callback.AddListener((eventData) => OnMouseUp());
		eventTrigger.triggers.Add (entryPointerDown);

		AudioSource audioSource = GetComponent<AudioSource> ();
		audioSource.playOnAwake = false;
	}

	public override void validateAction() {
		OnMouseUp ();

		Button button = GetComponent<Button> ();
		button.onClick.Invoke ();
	}

	public void OnMouseUp(){
		playSoundClick ();
	}

	public void playSoundClick(){
		play ("button_click");
	}

}
