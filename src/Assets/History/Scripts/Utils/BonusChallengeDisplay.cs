/*
 * Shows one bonus challenge as localized text keyed by CHALLENGE_ plus its enum number, adds a
 * used count out of 3 for the two capped challenges, and draws text and gem in full color on
 * success or dimmed otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusChallengeDisplay : MonoBehaviour {

	public Image gemImage;
	public Text challengeText;

	private int challengeProgress = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void refreshForBonusChallenge(BonusChallenge bonusChallenge, bool success) {

		if (bonusChallenge == BonusChallenge.MAX_POTION_3) {
			this.challengeProgress = DungeonModel.Instance.numberOfPotionUsed;
			// E.g. two potions used gives the challenge text followed by (2/3).
			challengeText.text = Strings.Get ("CHALLENGE_" + (int)bonusChallenge) + " (" + challengeProgress + "/3)";
		} else if (bonusChallenge == BonusChallenge.MAX_SKILL_3){ 
			this.challengeProgress = DungeonModel.Instance.numberOfSkillsUsed;
			challengeText.text = Strings.Get ("CHALLENGE_" + (int)bonusChallenge) + " (" + challengeProgress + "/3)";

		} else {
			challengeText.text = Strings.Get ("CHALLENGE_" + (int)bonusChallenge);
		}


		if (success) {

			challengeText.color = new Color (1f, 1f, 1f, 1f);
			gemImage.color = new Color (1f, 1f, 1f, 1f);

		} else {
			
			challengeText.color = new Color (.5f, .5f, .5f, .8f);
			gemImage.color = new Color (.2f, .2f, .2f, 1f);
		}
	}


}
