/*
 * Result-screen card for one warrior. loadForWarrior fills in the face, name, level and gained
 * experience, turns the warrior's progress into fractions of the current level, grants the
 * experience and saves the team. Update then animates the slider from the old fraction to the new
 * one and plays a level-up effect for each level crossed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndFightCharBehaviour : MonoBehaviour {

	public Image faceSprite;
	public Text nameText;
	public Text level;
	public Text expText;
	public DRDubbleSlider expDoubleSlider;

	public float expPourcent = 0;
	public float targetExpPourcent = 0;

	public GameObject levelUpEffect;

	public Warrior warrior;

	// Use this for initialization
	void Start () {
		if(this.expDoubleSlider != null) {
			this.expDoubleSlider.valueSlider.maxValue = 1;
			this.expDoubleSlider.initialValue.maxValue = 1;
		}
	}

	// Update is called once per frame
	void Update () {
		if (expPourcent < targetExpPourcent && this.expDoubleSlider != null && this.expDoubleSlider.valueSlider != null) {
						// Advances by 0.01 per frame and is raised to at least 0.1, so a
						// near-empty bar moves visibly at once.
						expPourcent += 0.01f;
						if (expPourcent < 0.1f) {
								expPourcent = 0.1f;		
						}
						this.expDoubleSlider.valueSlider.value = expPourcent;
		}

		// A target of 1 or more means a level was crossed. The bar restarts at 0 and the target
		// drops by one level, so 1.3 becomes 0.3.
		if (expPourcent > 1 && targetExpPourcent >= 1) {
						expPourcent = 0;
						targetExpPourcent--;

						Debug.Log ("LEVEL UP ! new level : " + warrior.level);
						this.GetComponent<Animator> ().enabled = true;
						this.levelUpEffect.GetComponent<SoundPlayer>().play("fight/level_up_effect");
						level.text = Strings.Get("LEVEL") + " " + warrior.level;
				}
	}

	public void loadForWarrior (Warrior warrior, int expWin) {

		this.warrior = warrior;

		// The bonus is a whole-number percent computed with integer division, so 45 xp with a
		// bonus of 10 gives 45 + 4 = 49.
		int expWinWithBonus = expWin + (expWin * warrior.expBonus / 100);
		if(this.expText != null) {
			this.expText.text = "+" + expWinWithBonus + "xp";
		}

		if(FightModel.Instance.fightMain != null) {
			faceSprite.sprite = FightModel.Instance.fightMain.imageCaching.GetSprite(warrior.getFaceName());
		}

		if (PlayerModel.Instance.exploMain != null) {
			this.faceSprite.sprite = PlayerModel.Instance.exploMain.imageCaching.GetSprite (warrior.getFaceName ());	
		}
		
		this.nameText.text = Strings.Get("char_" + warrior.classeId);
		level.text = Strings.Get("LEVEL") + " " + warrior.level;
		
		int expForNextLevel = warrior.getExpForNextLevel();
		int currentExpInLevel = warrior.getCurrentExpInLevel ();
		
		this.expPourcent = (float)currentExpInLevel / (float)expForNextLevel;

		if (this.expDoubleSlider != null) {
			this.expDoubleSlider.valueSlider.value = expPourcent;
			this.expDoubleSlider.initialValue.value = expPourcent;
		}

		// Measured against the current level's requirement, so this exceeds 1 when the gain
		// crosses a level.
		targetExpPourcent = (float)(currentExpInLevel + expWinWithBonus) / (float)expForNextLevel;

		warrior.winExp (expWinWithBonus);

		PlayerModel.Instance.team.Save ();

	}
}
