/*
 * Fades in a game-over overlay, then plays a title animation and shows a continue prompt that
 * leaves the dungeon. beginShading starts the sequence by setting the sprite alpha to 0 and
 * setting the flags. LateUpdate then raises the alpha each frame, starts the title animation once
 * the alpha passes 0.6, and schedules the continue button once the overlay is fully opaque. Start
 * sets up the music, the prompt text and the campaign analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverWindow : MonoBehaviour {

	public GameObject gameOverSprite;
	public GameObject explanation;
	public GameObject continueButton;
	public Text continueText;

	public bool animationIsPlaying = false;
	public bool textIsAnimated = false;

	void Start () {
		MusicHelper.Instance.playWithLoop ("game_over");

		// The text prompt is hidden when a gamepad is connected.
		continueText.gameObject.SetActive (!DevUtils.hasAGamePad());

		if (DevUtils.isMobile ()) {
			continueText.text = Strings.Get ("TOUCH_TO_CONTINUE_MOBILE");
		} else {
			continueText.text = Strings.Get ("TOUCH_TO_CONTINUE_DESKTOP");
		}

		if (DungeonModel.Instance.dungeonType == DungeonType.CAMPAIGN) {
			var traj = "GAME_OVER";

			var data = new Dictionary<string, object> ();
			data.Add ("quest", "quest_" + DungeonModel.Instance.currentQuest.number);
			DRAnalyticsUtils.SendAnalytics(traj, data);
		}
	}

	void Update () {
	}

	private void LateUpdate () {
		var alpha = GetComponent<SpriteRenderer>().color.a;
		// Alpha rises by 0.01 per frame, so a fade from 0 takes about 100 frames, and the title
		// animation starts near frame 61.
		if (alpha < 1) {
			GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, alpha+0.01f);
			
			if (alpha > 0.6f && this.animationIsPlaying) {
				activateTexteAnimation ();
			}
		} else if (this.animationIsPlaying) {
			this.Invoke ("showContinueButton", 1.5f);
		}

		// The A button exits only after showContinueButton has activated the button.
		if (PlayerBindings.Instance.bindings.A.WasPressed && continueButton.gameObject.activeSelf) {
			this.ExitDungeon ();
		}
	}

	public void ExitDungeon() {
		// A running fight takes precedence; otherwise the exploration screen handles the exit.
		if (FightModel.Instance.fightMain != null) {
			FightModel.Instance.fightMain.exitDungeon ();
		} else {
			PlayerModel.Instance.exploMain.exitDungeon ();
		}
	}

	public void beginShading() {
		GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 0);
		PlayerModel.Instance.player.needRefreshShop = true;
		this.animationIsPlaying = true;
		this.textIsAnimated = false;
	}

	public void activateTexteAnimation () {
		// This guard makes the trigger fire once after each beginShading.
		if (textIsAnimated)	return;

		textIsAnimated = true;
		Debug.Log ("animate");
		gameOverSprite.SetActive (true);
		gameOverSprite.GetComponent<Animator> ().SetTrigger ("playGameOver");
	}

	public void showContinueButton () {
		explanation.SetActive (true);
		continueButton.SetActive (true);
	}

}
