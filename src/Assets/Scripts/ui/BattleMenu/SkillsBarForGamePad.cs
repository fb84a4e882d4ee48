/*
 * Gamepad radial skill picker built on SkillsBar. The left trigger enlarges it and gives it the
 * focus tag, B shrinks it back, and while enlarged the up and down directions step through six
 * ring positions. Each ring position maps to a skill slot, and that slot to an angle that turns
 * the whole view while the skill icons turn the other way.
 */
using UnityEngine;
using InControl;
using UnityEngine.UI;
using System.Linq;

public class SkillsBarForGamePad: SkillsBar
{
	public GameObject viewToRotate;
	public GameObject blur;
	public GameObject buttonLT;
	public GameObject BToLeave;
	
	/// <summary>
	/// Position on the ring, 0 to 5, which is not the same as the skill slot index.
	/// </summary>
	public int currentSelectedItem = 0;
	public int currentSelectedSpell = 0;
	
	public int desiredRotation;
	private bool isZoomed;
	
	/// <summary>
	/// Starts collapsed and tells every skill element to ignore this bar in raycast checks.
	/// </summary>
	void Start ()
	{
		hide ();
		foreach (GameObject skillOutFight in skillOutFightObjectList) {
			skillOutFight.GetComponent<SkillOutFight> ().gameObjectToIgnoreInRaycastDetector = this.gameObject;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		base.Update ();
	}

	void LateUpdate ()
	{
		// Input is ignored while another focused popup is open; B also adds 0.2 to the raycast
		// timer before collapsing.
		if (RaycastDetector.isAnyPopupWithFocusOpened (this.gameObject)) {
			return;
		}
		if (PlayerBindings.Instance.bindings.B.WasPressed) {
			RaycastDetector.addSecInTimer (0.2);
			hide ();
		}
		if (PlayerBindings.Instance.bindings.leftTrigger.WasPressed) {
			show ();
		}
		if (isZoomed == false) {
			return;
		}
		if (PlayerBindings.Instance.bindings.move.Down.WasPressed) {
			selectNext ();
		}
		if (PlayerBindings.Instance.bindings.move.Up.WasPressed) {
			selectPrevious ();
		}

	}

	public void changeRotationTo (int angle)
	{
		//go do a rotation
		foreach (GameObject skillOutFight in skillOutFightObjectList) {
			// Icons are turned by 90 minus the angle while the view is turned by the angle plus
			// 270, e.g. 120 gives icons -30 and view 390.
			skillOutFight.GetComponent<RectTransform> ().localEulerAngles = new Vector3 (0, 0, 0 - 1 * angle + 90);
		}
		viewToRotate.GetComponent<RectTransform> ().localEulerAngles = new Vector3 (0, 0, angle + 270);
	}

	public void selectPrevious ()
	{
		int previousSelectedItem = currentSelectedItem;
		currentSelectedItem--;
		if (currentSelectedItem < 0) {
			currentSelectedItem = 5;
		}
		// If the target slot holds no skill the move is cancelled, so an empty slot cannot be
		// skipped over; the ring wraps from 0 to 5.
		if (!skillOutFightObjectList.ElementAt (getSelectedSpellForIndex (currentSelectedItem)).GetComponent<SkillOutFight> ().hasASkill ()) {
			currentSelectedItem = previousSelectedItem;
		}
		refreshSelectedElement ();
	}

	public void selectNext ()
	{
		int previousSelectedItem = currentSelectedItem;
		currentSelectedItem++;
		if (currentSelectedItem > 5) {
			currentSelectedItem = 0;
		}
		// Same rule going forward: wraps from 5 to 0 and stays put when the target slot is empty.
		if (!skillOutFightObjectList.ElementAt (getSelectedSpellForIndex (currentSelectedItem)).GetComponent<SkillOutFight> ().hasASkill ()) {
			currentSelectedItem = previousSelectedItem;
		}
		refreshSelectedElement ();
	}

	public void unselectAll ()
	{
		foreach (GameObject skillOutFight in skillOutFightObjectList) {
			skillOutFight.GetComponent<SkillOutFight> ().isSelected = false;
			skillOutFight.GetComponent<SkillOutFight> ().highLightOff ();
		}
	}

	/// <summary>
	/// Ring order visits slots 0, 1, 3, 5, 4, 2; out-of-range indexes fall back to slot 0.
	/// </summary>
	public int getSelectedSpellForIndex (int index)
	{
		switch (index) {
		case 0:
			return 0;
		case 1:
			return 1;
		case 2:
			return 3;
		case 3:
			return 5;
		case 4:
			return 4;
		case 5:
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Clears every highlight before marking the one selected slot, then turns the view, e.g. ring
	/// 2 gives slot 3 and angle 120.
	/// </summary>
	public void refreshSelectedElement ()
	{
		int selectedSpell = getSelectedSpellForIndex (currentSelectedItem);
		unselectAll ();
		skillOutFightObjectList.ElementAt (selectedSpell).GetComponent<SkillOutFight> ().isSelected = true;
		skillOutFightObjectList.ElementAt (selectedSpell).GetComponent<SkillOutFight> ().highLight ();
		desiredRotation = getRotationForSelectedItem (selectedSpell);
		changeRotationTo (desiredRotation);
	}

	/// <summary>
	/// Slot angles step by 60 in both directions from 0, with slot 5 opposite at 180.
	/// </summary>
	public int getRotationForSelectedItem (int spellIndex)
	{
		switch (spellIndex) {
		case 0:
			return 0;
		case 1:
			return 60;
		case 2:
			return -60;
		case 3:
			return 120;
		case 4:
			return -120;
		case 5:
			return 180;
		}
		return 0;
	}

	/// <summary>
	/// The focus tag set here is undone by hide, and the full-size position and scale are swapped
	/// for half size at x 90.
	/// </summary>
	public void show ()
	{
		isZoomed = true;
		this.gameObject.tag = "PopupWindowWithFocus";
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (180, 30);
		GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		blur.SetActive (true);
		BToLeave.SetActive (true);
		buttonLT.SetActive (false);
		refreshSelectedElement ();
	}

	public void hide ()
	{
		isZoomed = false;
		unselectAll ();
		this.gameObject.tag = "Untagged";
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (90, 30);
		GetComponent<RectTransform> ().localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		blur.SetActive (false);
		BToLeave.SetActive (false);
		buttonLT.SetActive (true);
	}
}
