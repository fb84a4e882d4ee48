/*
 * Shows one skill for one warrior inside a modal and lets the player use it. It is used either as
 * a counter to a trap or monster group (isCounter) or outside a fight. loadWithSkillAndWarrior
 * must be called first: it fills the view through reloadInformations and runs it again on the
 * warrior's potion event. Using the skill spends the warrior's resources. Update then lowers the
 * mana and stamina sliders step by step to the new values, and afterwards either closes the modal
 * or, for counters, ends the counter through hasFinishUseSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharSkillToUse : ButtonMenuSelectable {
	public GameObject linkedModal;
	public Skill skill;
	public Warrior warrior;
	public Image skillImage;
	public Text skillName;
	public Text skillCost;
	public Text skillDescription;
	public Image charIcon;

	public GameObject lifeSliderContainer;
	public Text lifeLeave;
	public Slider lifeSlider;

	public GameObject manaSliderContainer;
	public Text manaLeave;
	public Slider manaSlider;

	public GameObject staminaSliderContainer;
	public Text staminaLeave;
	public Slider staminaSlider;

	public GameObject activateIt;
	public GameObject useIt;
	public GameObject cancel;
	public Text useItText;
	public Text activateItText;

	public bool isCounter;

	public int fakeIncrementation;

	public int roomIndex;

	/// <summary>
	/// While both of these are set, Update animates the bars; clearing either one stops it.
	/// </summary>
	private Warrior currentWarrior;
	private Skill usedSkill;
	/// <summary>
	/// Makes sure the end-of-use step is started only once.
	/// </summary>
	private bool hasLaunchSkill;

	// Use this for initialization
	void Start () {
		base.Start ();
	}

	// Update is called once per frame
	void Update () {
		// One slider point is removed every 5 frames: after a step the counter resets to 0, is
		// raised to 1 in the same frame, and needs four more frames. Lowering mana from 30 to 20
		// therefore takes about 50 frames, with mana first and stamina after it.
		if (usedSkill != null && currentWarrior != null && fakeIncrementation >= 5) {
			if (manaSlider.value > currentWarrior.mana) {
				manaSlider.value--;
			} else if (staminaSlider.value > currentWarrior.stamina) {
				staminaSlider.value--;
			} else {
				// Both bars now match the warrior: counters finish after 0.4 s, and other uses
				// close the modal.
				if (isCounter) {
					if (!hasLaunchSkill) {
						hasLaunchSkill = true;
						this.Invoke ("hasFinishUseSkill", 0.4f);
						// Clearing currentWarrior stops the animation; usedSkill is kept because
						// hasFinishUseSkill reads it.
						currentWarrior = null;
					}
				} else {
					hideModal ();
					if (!hasLaunchSkill) {
						hasLaunchSkill = true;
					}
				}
				return;
			}

			refreshBarsText (currentWarrior);

			fakeIncrementation = 0;
		}

		fakeIncrementation++;
	}

	public new void LateUpdate () {
		base.LateUpdate ();

		// With a gamepad, the activate button is shown only on the selected entry.
		if (DevUtils.hasAGamePad ())
			activateIt.SetActive (isSelected);
	}

	public override void validateAction () {
		// Gamepad confirm acts only for counters; out-of-fight use goes through the button
		// listener.
		if (isCounter) {
			this.useSkill ();
		}
	}

	public void refreshBarsText (Warrior warrior) {
		lifeLeave.text = warrior.life +  " / " + warrior.maxLife;
		manaLeave.text = warrior.mana +  " / " + warrior.maxMana;
		staminaLeave.text = warrior.stamina +  " / " + warrior.maxStamina;
	}

	public void loadWithSkillAndWarrior (Skill skill, Warrior warrior, bool isCounter, int roomIndex) {
		this.skill = skill;
		this.warrior = warrior;
		this.isCounter = isCounter;
		this.roomIndex = roomIndex;

		this.reloadInformations ();

		// Taking a potion changes the warrior's resources, so the view and the button availability
		// are rebuilt on that event.
		EventsManager.Instance.registerEvent ("TAKE_POTION_" + warrior.getClasse ().name, this.reloadInformations);
	}

	public void reloadInformations () {
		// All buttons are hidden first, and then the set for the current mode is shown again.
		activateIt.SetActive (false);
		useIt.SetActive (false);
		cancel.SetActive (false);

		skillImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite("sprites/skills/skill_" + skill.skillId);

		skillName.text = Strings.Get (skill.name);

		// Each placeholder becomes a base value plus the warrior's talent bonus; for example, an
		// IMPROVE_LULLABY bonus of 15 shows %lullaby as 75.
		skillDescription.text = Strings.Get (skill.name + "_DESC")
			.Replace ("%spiritualBallad", (20 + TalentsUtil.getBonusValueOfSpecialTalent (warrior, "IMPROVE_SPIRITUAL_BALLAD")).ToString())
			.Replace ("%lullaby", (60 + TalentsUtil.getBonusValueOfSpecialTalent (warrior, "IMPROVE_LULLABY")).ToString())
			.Replace ("%bait", (2 + TalentsUtil.getBonusInTalentForSkill ("skillMaxMonster", warrior.talentLevelList, skill.skillId)).ToString())
			.Replace ("%warCry", (4 + TalentsUtil.getBonusInTalentForSkill ("skillMinMonster", warrior.talentLevelList, skill.skillId)).ToString())
			.Replace ("%dmgWarCry", (4 + TalentsUtil.getBonusValueOfSpecialTalent (warrior, "IMPROVE_WAR_CRY")).ToString())
			.Replace ("%contamination", (60 + TalentsUtil.getBonusValueOfSpecialTalent (warrior, "IMPROVE_CONTAMINATION")).ToString())
			.Replace ("%shroud", (60 + TalentsUtil.getBonusValueOfSpecialTalent (warrior, "IMPROVE_SHROUD")).ToString())
			.Replace ("%rooms", (1 + TalentsUtil.getPourcentOfSpecialTalent (warrior, "SHADOWS_SPREAD_SECOND_ROOM")/100).ToString())
			;

		skillCost.text = "" + skill.getCostNumber (warrior);


		charIcon.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite(warrior.getFaceName());

		// Each bar is shown only for a resource the skill costs, but every slider is set so the
		// animation starts from the current values.
		lifeSliderContainer.SetActive (skill.getLifeCost (warrior) > 0);
		lifeSlider.maxValue = warrior.maxLife;
		lifeSlider.value = warrior.life;

		manaSliderContainer.SetActive (skill.getManaCost (warrior) > 0);
		manaSlider.maxValue = warrior.maxMana;
		manaSlider.value = warrior.mana;

		staminaSliderContainer.SetActive (skill.getStaminaCost (warrior) > 0);
		staminaSlider.maxValue = warrior.maxStamina;
		staminaSlider.value = warrior.stamina;

		refreshBarsText (warrior);

		if (isCounter) {
			activateIt.SetActive(true);
			// Listeners are cleared first because this method runs again on every potion event and
			// would otherwise stack handlers.
			activateIt.GetComponent<Button> ().onClick.RemoveAllListeners();
			activateIt.GetComponent<Button> ().onClick.AddListener (() => {
				this.useSkill(warrior, skill);
			});
		} else {
			useIt.SetActive (true);
			cancel.SetActive(true);

			useIt.GetComponent<Button> ().onClick.RemoveAllListeners();
			useIt.GetComponent<Button> ().onClick.AddListener (() => {
				// Both buttons lock at once, so a second press cannot queue another use during the
				// 0.2 s delay.
				useIt.GetComponent<Button>().interactable = false;
				activateIt.GetComponent<Button>().interactable = false;
				this.Invoke ("useSkillOutFight", 0.2f);
			});

			cancel.GetComponent<Button> ().onClick.RemoveAllListeners();
			cancel.GetComponent<Button> ().onClick.AddListener (() => {
				this.hideModal();
			});
		}

		// Skills the warrior cannot afford keep their buttons visible but disabled and greyed,
		// with the cost in red.
		if (warrior.canUseSkill (skill)) {
			activateIt.GetComponent<Button> ().enabled = true;
			useIt.GetComponent<Button> ().enabled = true;
			skillCost.color = Color.white;
			useIt.GetComponent<Image>().color = new Color (1, 1, 1);
			useItText.color = new Color (1, 1, 1);
			activateIt.GetComponent<Image>().color = new Color (1, 1, 1);
			activateItText.color = new Color (1, 1, 1);

			activateIt.GetComponent<Button>().interactable = true;
			useIt.GetComponent<Button>().interactable = true;
		} else {
			
			activateIt.GetComponent<Button> ().enabled = false;
			useIt.GetComponent<Button> ().enabled = false;
			useIt.GetComponent<Image>().color = new Color (.5f, .5f, .5f);
			useItText.color = new Color (.5f, .5f, .5f);
			skillCost.color = Color.red;
			activateIt.GetComponent<Image>().color = new Color (.5f, .5f, .5f);
			Debug.Log ("Can't use");
			activateItText.color = new Color (.5f, .5f, .5f);

			activateIt.GetComponent<Button>().interactable = false;
			useIt.GetComponent<Button>().interactable = false;
		}
	}

	public void hideModal () {
		if (linkedModal == null)
			return;

		// Animated modals hide through their own component and a "Hide" trigger; other modals are
		// just deactivated.
		if (linkedModal.GetComponent<Animator> () != null) {
			linkedModal.GetComponent<GenericExplorationModal> ().hideWithAnimation ();
			linkedModal.GetComponent<Animator> ().SetTrigger ("Hide");
		} else {
			linkedModal.SetActive (false);
		}
	}

	void useSkill () {
		useSkill(warrior, skill);
	}

	public void useSkill (Warrior warrior, Skill skill) {
		if (!warrior.canUseSkill (skill)) {
			Debug.Log ("warrior : " + warrior.getClasse ().name + " can't launch " + skill.name);
			return;
		}

		// The buttons lock before resources are spent, so the skill cannot be triggered twice.
		useIt.GetComponent<Button>().interactable = false;
		activateIt.GetComponent<Button>().interactable = false;

		DungeonModel.Instance.numberOfSkillsUsed++;

		// Setting these starts the slider animation in Update once useResourcesToUseSkill has
		// lowered the warrior's values.
		usedSkill = skill;
		currentWarrior = warrior;

		PlayerModel.Instance.exploMain.monsterModal.GetComponent<MonsterModal> ().useSkillOnMonsterGroup (skill, warrior);
		PlayerModel.Instance.exploMain.meetingTrapOrMonster = false;

		// A talent may attach an effect when this skill is used; an id of 0 or less means there is
		// none.
		int effectId = TalentsUtil.getEffectOnUsingSkill (warrior.talentLevelList, usedSkill.skillId);
		if (effectId > 0) {
			warrior.effectManager.addEffect (effectId, TalentsUtil.getEffectLevelOnUsingSkill (warrior.talentLevelList, usedSkill.skillId));
		}

		warrior.useResourcesToUseSkill (skill);

		var traj = "USE_SKILL";

		var data = new Dictionary<string, object> ();
		data.Add ("name", skill.name);
		DRAnalyticsUtils.SendAnalytics(traj, data);

		// A second event is sent only when Has10Characters returns true.
		if (DRAnalyticsUtils.Has10Characters()) {
			traj = "USE_SKILL_WHEN_10_CHARS";

			data = new Dictionary<string, object> ();
			data.Add ("name", skill.name);
			DRAnalyticsUtils.SendAnalytics(traj, data);
		}
	}

	public void useSkillOutFight () {
		useIt.GetComponent<Button>().interactable = false;
		activateIt.GetComponent<Button>().interactable = false;

		Debug.Log ("## use skill out fight");

		usedSkill = skill;
		currentWarrior = warrior;

		warrior.useResourcesToUseSkill (skill);

		DungeonModel.Instance.numberOfSkillsUsed++;

		// playSkillOutFight runs 0.5 s later, after the resources are spent and while the modal is
		// closing.
		this.Invoke ("playSkillOutFight", 0.5f);

		int effectId = TalentsUtil.getEffectOnUsingSkill (warrior.talentLevelList, usedSkill.skillId);
		if (effectId > 0) {
			warrior.effectManager.addEffect (effectId, TalentsUtil.getEffectLevelOnUsingSkill (warrior.talentLevelList, usedSkill.skillId));
		}

		this.hideModal ();

		var traj = "USE_SKILL";

		var data = new Dictionary<string, object> ();
		data.Add ("name", skill.name);
		DRAnalyticsUtils.SendAnalytics(traj, data);

		if (DRAnalyticsUtils.Has10Characters()) {
			traj = "USE_SKILL_WHEN_10_CHARS";

			data = new Dictionary<string, object> ();
			data.Add ("name", skill.name);
			DRAnalyticsUtils.SendAnalytics(traj, data);
		}
	}

	public void playSkillOutFight () {
		// Clearing both ends the Update animation before the out-of-fight skill is applied.
		usedSkill = null;
		currentWarrior = null;
		SkillOutFightManager.useSkill (skill, warrior);
	}

	public void hasFinishUseSkill () {
		PlayerModel.Instance.exploMain.hideModalWithSkillAndMove (usedSkill);

		PlayerModel.Instance.exploMain.explorationMap.stopScroll ();


		// Counters that disable a trap or avoid a fight mark the room as cleaned; skill 8 also
		// raises a platform stat, and its success callback does nothing.
		if (isCounter && (skill.disableTrap || skill.avoidFight)) {
			DungeonService.setRoomAsCleaned (roomIndex);

			if (skill.skillId == 8) {
				PlatformIntegrationManager.Instance.platformService.IncreaseGameState("BAIT_SKILL_USED", 1, new SetGameStatCallback(
					(stats) => 
				{
				}, 
				(msg) => 
				{
					Debug.Log("Error : " + msg);
				}));
			}

		} else if (skill.takeTrapAlone) {
			// Skills that take the trap alone only set this dungeon flag; the room is not marked
			// as cleaned.
			DungeonModel.Instance.thorgrimUsedOnlyOnMe = true;
		} else {
			Debug.LogError ("counter trap not managed");
		}
	}
}
