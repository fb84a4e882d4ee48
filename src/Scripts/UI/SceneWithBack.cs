/*
 * Base for scenes that are left with the B binding. Back refuses while a focused popup or help
 * window is open, while it is disabled, or within two seconds of the last accepted back. Otherwise
 * it loads the dungeon creation, campaign or menu scene.
 */
using UnityEngine;
using System;

public class SceneWithBack : GenericScene {
	public bool isBackEnabled = true;
	public DateTime lastBackDateTime = DateTime.MinValue;

	public void LateUpdate() {
		base.LateUpdate();
		if (PlayerBindings.Instance.bindings.B.WasPressed) {
			Back();
		}
	}

	public virtual void Back() {
		if (RaycastDetector.isAnyPopupWithFocusOpened()) {
			return;
		}
		if (RaycastDetector.isAnyHelpOpen()) {
			return;
		}
		if ( ! isBackEnabled) {
			return;
		}
		// The starting MinValue lets the first press through; after that, presses less than 2
		// seconds apart are dropped.
		if ((DateTime.Now - lastBackDateTime).TotalSeconds < 2) {
			Debug.Log("double click prevention");
			return;
		}
		lastBackDateTime = DateTime.Now;
		// This branch returns before the click sound plays and before the campaign flag is
		// checked.
		if (DevUtils.IS_DUNGEON_CREATOR_ONLY) {
			SceneTransition.LoadScene("DungeonCreationScene");
			return;
		}
		SoundHelper.Instance.play("button_click");
		if (PlayerModel.Instance.shouldBackToCampaign) {
			// The flag is cleared before loading, so it sends the player back to the campaign only
			// once.
			PlayerModel.Instance.shouldBackToCampaign = false;
			SceneTransition.LoadScene("CampaignScene");
			return;
		}
		SceneTransition.LoadScene("MenuScene");
	}
}
