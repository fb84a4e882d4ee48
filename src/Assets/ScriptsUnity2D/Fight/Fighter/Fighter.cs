using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public abstract class Fighter : ButtonMenuSelectable, IDropHandler {

	public int position;
	public int turnSortValue;
	public bool isInSecondaryEvent;
	
	public Image realShadow;
	public SpriteRenderer effectRenderer;
	public Animator permaEffectAnimator;
	public Animator trapFXAnimator;
	
	public Outline outlineOnSprite;
	public Image charSprite;
	
	public GameObject effectInfoContainer;
	public DamageTextDisplayer damageText;
	public FightDialogBox dialogBox;
	
	public GameObject crumblingAnimation;
	private bool antiSpamEnabled; 

	public GameObject bush;
	public bool isDiscovered = true;
	
	public MovementBehaviour movementBehaviour;
	private Animator animator;
	private float lerpValue;
	public static float DEFAULT_SPEED = 2;
	/// <summary>
	/// Field initializers run per instance, so changing DEFAULT_SPEED after construction leaves
	/// movementSpeed unchanged. Serialized inspector values override it. The default is 2 * 1.25 =
	/// 2.5.
	/// </summary>
	public float movementSpeed = DEFAULT_SPEED * 1.25f;
	private const float DEFAULT_DISTANCE = 0.5f;
	public float distanceBeforeStop = DEFAULT_DISTANCE;

	public int reversePositionInTurn;
	public bool hisTurn;
	public bool isDead;
	private DamageType hittedByDamageType;
	public bool haveFinishCasting;
	public int spellChanneling;
	
	// Target Part
	public TargetType targetType;
	public bool onlyOneLine;
	
	// Targeting
	public GameObject focusObject;
	public bool isHovered;
	public GameObject hoverImage;
	public bool targetedForCrumbling;
	protected Sprite oldSprite;
	
	// Life Bar
	public bool temporaryShowLifeSlider;
	public GameObject slidersContainer;
	public DRDubbleSlider lifeSlider;
	public DRDubbleSlider manaSlider;
	public DRDubbleSlider staminaSlider;

	// Particular
	public bool hasPlayedThisTurn;

	public Fighter() {
		needBackToInitialPosition = false;
	}

	protected Vector2 initialPosition {
		get;
		set;
	}
	
	public bool needTranslate {
		get;
		set;
	}
	
	public Vector2 targetPosition {
		get;
		set;
	}
	
	public Vector2 lastTargetPosition {
		get;
		set;
	}
	
	public bool needBackToInitialPosition {
		get;
		set;
	}

	/// <summary>
	/// Defines the spell animation.
	/// </summary>
	/// <value>The spell animation.</value>
	public SpellAnimation spellAnimation {
		get;
		set;
	}
	
	// ===================
	// Unity updates stuff
	// ===================
	public void Start() {
		base.Start();
		animator = this.getAnimator();
		
		this.ReloadInitialPosition();
		// The fighter starts with hover and focus cleared.
		this.OnMouseExit();
		
		// In ComScreens the shadow is faded and there is no life bar.
		if (SceneManager.GetActiveScene().name.Equals("ComScreens")) {
			realShadow.color = new Color(0, 0, 0, 0.1f);
			lifeSlider.gameObject.SetActive(false);
		}
	}
	
	
	public void Update() {
		if (GetComponent<SpriteRenderer>().sprite != null)  {
			this.charSprite.sprite = GetComponent<SpriteRenderer>().sprite;
		}
		
		// While translating, Update returns here, so cast finishing and gamepad input wait until
		// the move ends. The return trip does not return early.
		if (needTranslate) {
			this.moveToTargetPosition();
			return;
		}
		
		if (needBackToInitialPosition) {
			this.moveToTargetPosition();
		}
		
		if (haveFinishCasting) {
			spellAnimation.finishCasting();
			haveFinishCasting = false;
		}

		// With a gamepad, the selected fighter acts as hovered every frame. A confirms the target
		// and Y opens details.
		if (DevUtils.hasAGamePad() && isSelected) {
			OnMouseEnter();
			if (PlayerBindings.Instance.bindings.A.WasPressed) {
				PointerDown();
			}
			if (PlayerBindings.Instance.bindings.Y.WasPressed) {
				showDetailOfChar();
			}
		}
	}


	public void LateUpdate() {
		base.LateUpdate();

		GetComponent<Animator>().SetBool("isChanneling", (spellChanneling > 0));
		// Hover takes over: the focus marker is hidden, and the method returns before the focus,
		// effect and bar updates below. Right click opens details only for a discovered fighter.
		if (isHovered) {
			focusObject.SetActive(false);
			hoverImage.SetActive(true);
			if (Input.GetMouseButtonDown(1) && isDiscovered) {
				showDetailOfChar();
			}
			return;
		}

		hoverImage.SetActive(false);
		if (!isInSecondaryEvent) {
			switch (this.targetType) {
			case TargetType.NO_TARGET:
				focusObject.SetActive(false);
				this.hideAllBars();
				break;
			case TargetType.SINGLE_TARGET:
				focusObject.SetActive(true);
				break;
			case TargetType.MULTI_TARGET:
				focusObject.SetActive(true);
				break;
			default:
				Debug.Log("Target type not defined");
				break;
			}	
		}
		
		// Update effect
		permaEffectAnimator.SetBool("specialEffect", false);
		foreach(EffectApplied ea in getEffectManager().effectAppliedList) {
			// specialEffect is cleared every frame and set again while any special effect is
			// applied. When several are present, the last one in the list decides the animation
			// id.
			if (ea.effect.specialEffect) {
				permaEffectAnimator.SetInteger("effect_animation_id", ea.effect.animationId);
				permaEffectAnimator.SetBool("specialEffect", true);
			}
		}
		
		// With no effects the id is also reset to 0, which the loop above never does.
		if (this.getEffectManager().effectAppliedList.Count == 0) {
			permaEffectAnimator.SetBool("specialEffect", false);
			permaEffectAnimator.SetInteger("effect_animation_id", 0);
		}

		showOrHideBars();
		crumblingAnimation.SetActive(targetedForCrumbling);
	}

	public override void validateAction() {
		PointerDown();
	}

	/*
	 * IDropHandler
	 * is called for target
	 */
	public void OnDrop(PointerEventData eventData) {
		Debug.Log("LAUNCH SPELL !! " + gameObject.name + " target type : " + targetType);
		OnMouseEnter();
		PointerDown();
	}

	
	/// <summary>
	/// Sets the turn value.
	/// Generate randomly the place in the turn
	/// between param minVaue and 10000
	/// </summary>
	/// <param name="minValue">Minimum value.</param>
	public void generateTurnPositionValue(int minValue) {
		// The int overload excludes 10000, so the value lies between minValue + 1 and 9999. With
		// minValue 500 the result is 501 to 9999.
		this.turnSortValue = UnityEngine.Random.Range(minValue +1, 10000);
	}

	/// <summary>
	/// Sets as undiscovered.
	/// Disabled the charSprite and display the bush.
	/// </summary>
	public void setAsUndiscovered() {
		this.isDiscovered = false;
		bush.SetActive(true);
		this.charSprite.gameObject.SetActive(false);
		this.realShadow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts the discovery animation, it's manage the bush animation, 
	/// then show the sprite char and set it discovered.
	/// </summary>
	public void discoverIt() {
		bush.GetComponent<Animator>().SetTrigger("discover");
		play("fight/events/bush");
		
		// The sprite appears 0.7 s after the bush trigger, and isDiscovered stays false until
		// then.
		Invoke("showCharSprite", 0.7f);
	}
	
	/// <summary>
	/// Show the char sprite.
	/// </summary>
	public void showCharSprite() {
		this.isDiscovered = true;
		this.charSprite.gameObject.SetActive(true);
		this.realShadow.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Manage if show or hide all basic information like life / mana / stam bar.
	/// </summary>
	public void showOrHideBars() {
		// Outside a character turn the bars stay hidden unless a hit is briefly showing them. Dead
		// or missing fighters are hidden before the showAllLifeBar setting is consulted.
		if (!FightModel.Instance.currentTurnIsCharacterTurn() && !temporaryShowLifeSlider) {
			hideBasicInformations();
			return;
		}

		// No bars for a missing or dead fighter
		if (getFighter() == null || getFighter().life <= 0) {
			hideBasicInformations();
			return;
		}

		if (FightModel.Instance.showAllLifeBar || temporaryShowLifeSlider) {
			this.showBasicInformations();
		} else {
			this.hideBasicInformations();
		}
	}
	
	/// <summary>
	/// Shows the basic informations like life / mana / stam bar.
	/// </summary>
	public void showBasicInformations() {
		// During a secondary event the bars are left unchanged.
		if (isInSecondaryEvent) {
			return;
		}
		
		if (!isDiscovered) {
			this.hideBasicInformations();
			return;
		}
		
		this.refreshEffects();
		lifeSlider.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides the basic informations like life / mana / stam bar.
	/// </summary>
	public void hideBasicInformations() {
		// Outside FightScene the bars and effects are left as they are, for example in ComScreens,
		// where Start already hides the life bar.
		if (!SceneManager.GetActiveScene().name.Equals("FightScene")) {
			return;
		}
		
		this.hideEffects();
		lifeSlider.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Refreshs the effects in the effects bar.
	/// </summary>
	public void refreshEffects() {
		if (effectInfoContainer == null) {
			return;
		}
		
		List<GameObject> gameObjectList = new List<GameObject>();
		// Clean all previous item ..
		foreach(Transform child in effectInfoContainer.transform) {
			// Only tagged children are reused. Others are logged and are neither reused nor
			// hidden.
			if (child.CompareTag("EffectInfoOnChar")) {
				gameObjectList.Add(child.gameObject);
			} else {
				Debug.LogError("Not effect info on char !!");
			}
		}

		// An undiscovered fighter leaves its existing effect displays untouched.
		if (!isDiscovered) {
			return;
		}

		// Load all
		int i = 0;
		foreach(EffectApplied effectApplied in getEffectManager().effectAppliedList) {
			GameObject currentEffectInfoDisplayer = null;
			// Getting if already exist or create it
			if (gameObjectList.Count >= i+1) {
				currentEffectInfoDisplayer = gameObjectList.ElementAt(i);
			} else {
				currentEffectInfoDisplayer = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/fight/effectDisplay"));
				currentEffectInfoDisplayer.transform.SetParent(effectInfoContainer.transform);
				currentEffectInfoDisplayer.transform.localPosition = new Vector3(currentEffectInfoDisplayer.transform.localPosition.x, currentEffectInfoDisplayer.transform.localPosition.y, 0);
				currentEffectInfoDisplayer.transform.localScale = new Vector3(1, 1, 1);
				currentEffectInfoDisplayer.tag = "EffectInfoOnChar";
			}
			
			if (!currentEffectInfoDisplayer.activeSelf) {
				currentEffectInfoDisplayer.SetActive(true);
			}
			
			currentEffectInfoDisplayer.GetComponent<EffectInformation>().loadForEffectApplied(effectApplied);
			// Outside a secondary event, the effect displays are not in overlay and ignore hover.
			currentEffectInfoDisplayer.GetComponent<EffectInformation>().notInOverlay = !isInSecondaryEvent;
			currentEffectInfoDisplayer.GetComponent<EffectInformation>().disabledHover = !isInSecondaryEvent;
			i++;
		}
		
		// Hide others
		for (; i < gameObjectList.Count; i++) {
			gameObjectList.ElementAt(i).SetActive(false);
		}
		
		effectInfoContainer.SetActive(true);
	}

	/// <summary>
	/// Hides all effect in effect bar.
	/// </summary>
	public void hideEffects() {
		effectInfoContainer.SetActive(false);
	}

	/// <summary>
	/// Reloads the bars (LIFE, MANA, STAMINA) for the selected spell.
	/// </summary>
	/// <param name="isLauncher">If set to <c>true</c> is launcher.</param>
	public void loadForSelectedSpell(bool isLauncher) {
		loadBarsForSpell(FightModel.Instance.fightMain.selectedSpell, isLauncher);
	}

	/// <summary>
	/// Loads the bar for given spell. Load for LIFE / MANA / STAMINA
	/// Only load bar who are impacted.
	/// </summary>
	/// <param name="spell">Spell.</param>
	/// <param name="isLauncher">If set to <c>true</c> is launcher.</param>
	public void loadBarsForSpell(Spell spell, bool isLauncher) {
		// Bars are previewed only for a launcher that is not a monster; the cast below relies on
		// this.
		if (FightModel.Instance.fightMain.launcher.isAMonster()) {
			return;
		}
		
		CharInFight charInFight = (CharInFight) FightModel.Instance.fightMain.launcher;
		
		if (!PlayerModel.Instance.settings.activeLifeBar) {
			return;
		}
		
		if (getFighter() == null) {
			// Die
			return;
		}
		
		//IF DAMAGE
		if (spell.dmg > 0 || (spell.baseDmg > 0 && !isLauncher) || (spell.getLifeCost(getFighter().talentLevelList) > 0 && isLauncher)) {
			reloadLifeSlider();
		} else {
			lifeSlider.gameObject.SetActive(false);
		}
		
		if ((spell.getManaCost(getFighter().talentLevelList) > 0 && isLauncher) || (spell.getManaBurst(charInFight.getFighter()) > 0 && !isLauncher)) {
			reloadManaSlider();
		} else {
			manaSlider.gameObject.SetActive(false);
		}
		
		if ((spell.getStaminaCost(getFighter().talentLevelList) > 0 && isLauncher) || (spell.getStaminaBurst(charInFight.getFighter()) > 0 && !isLauncher)) {
			reloadStaminaSlider();
		} else {
			staminaSlider.gameObject.SetActive(false);
		}
	}
	
	// ==========================
	// SHOW DIALOG 
	// ==========================
	public void showDialog(string tag, Action actionAfterDialog) {
		Debug.Log("show dialog on " + this.gameObject.name);
		this.hideSpells();
		dialogBox.showDialog(tag, closeDialogCalled, actionAfterDialog);
	}
	
	public void hideDialog() {
		dialogBox.close();
	}
	

	/// <summary>
	/// Refreshs the sliders.
	/// </summary>
	public void refreshSliders() {
		reloadLifeSlider();
	}
	
	/// <summary>
	/// Reloads the life slider.
	/// </summary>
	public void reloadLifeSlider() {
		if (getFighter() == null) {
			return;
		}
		
		reloadSlider(lifeSlider, getFighter().life, getFighter().maxLife);
	}
	
	/// <summary>
	/// Reloads the mana slider.
	/// </summary>
	public void reloadManaSlider() {
		if (getFighter() == null) {
			return;
		}
		
		reloadSlider(manaSlider, getFighter().mana, getFighter().maxMana);
	}
	
	/// <summary>
	/// Reloads the stamina slider.
	/// </summary>
	public void reloadStaminaSlider() {
		if (getFighter() == null) {
			return;
		}
		
		reloadSlider(staminaSlider, getFighter().stamina, getFighter().maxStamina);
	}
	
	/// <summary>
	/// Load a slider with given value and max.
	/// </summary>
	/// <param name="slider">Slider to update.</param>
	/// <param name="value">the new value.</param>
	/// <param name="max">the max value.
	/// Protect for / by 0 ;-)
	/// </param>
	public void reloadSlider(DRDubbleSlider slider, int value, int max) {
		slider.gameObject.SetActive(true);
		if (max == 0) {
			max = 1;
		}	
		
		// This is an integer percent rounded toward zero: 37 of 120 gives 3700 / 120 = 30. A max
		// of 0 is treated as 1, so value * 100 is passed on unchanged.
		slider.loadValue(value * 100 / max);
	}
	
	// ========================
	// PREVIEW IMPACT
	// ========================
	public void showPreviewImpact() {
		if (this.getFighter() == null) {
			return;
		}
		
		if (!isDiscovered) {
			return;
		}
		
		Spell spell = FightModel.Instance.fightMain.selectedSpell;
		// The launcher is assumed to be a CharInFight; otherwise the cast throws
		// InvalidCastException.
		CharInFight charInFight = (CharInFight) FightModel.Instance.fightMain.launcher;
		
		// IF DAMAGE
		int damage = DamageCalculator.getDamage(spell, charInFight, this, false, false);
		
		if (damage > 0) {
			int max = getFighter().maxLife;
			if (max == 0) {
				max = 1;
			}
	
			int newValue = getFighter().life - damage;
			// This is the predicted life as a percent of max. Life 80, max 200 and damage 50 give
			// 30 * 100 / 200 = 15. Damage above the current life yields a negative percent.
			lifeSlider.loadNewValue(newValue * 100 / max);
		}
		
		// MANA
		int manaBurst = spell.getManaBurst(charInFight.getFighter());
		if (manaBurst > 0) {
			int maxMana = getFighter().maxMana;
			
			if (maxMana == 0) {
				maxMana = 1;
			}
			
			int newManaValue = getFighter().mana - manaBurst;
			
			manaSlider.loadNewValue(newManaValue * 100 / maxMana);
		}
		
		// STAMINA
		int staminaBurst = spell.getStaminaBurst(charInFight.getFighter());
		if (staminaBurst > 0) {
			int maxStamina = getFighter().maxStamina;
			
			if (maxStamina == 0) {
				maxStamina = 1;
			}
			
			int newStaminaValue = getFighter().stamina - staminaBurst;
			staminaSlider.loadNewValue(newStaminaValue * 100 / maxStamina);
		}
		
		
		// From here on, only non-monster fighters preview life, mana and stamina costs, computed
		// with their own talents.
		if (this.isAMonster()) {
			return;
		}
		
		int lifeCost = spell.getLifeCost(getFighter().talentLevelList);
		int manaCost = spell.getManaCost(getFighter().talentLevelList);
		int staminaCost = spell.getStaminaCost(getFighter().talentLevelList);
		
		if (lifeCost > 0) {
			int maxLife = getFighter().maxLife;
			int newLifeValue = getFighter().life - lifeCost;
			lifeSlider.loadNewValue(newLifeValue * 100 / maxLife);
		}
		
		if (manaCost > 0) {
			int maxMana = getFighter().maxMana;
			if (maxMana == 0) {
				maxMana = 1;
			}
			int newManaValue = getFighter().mana - manaCost;
			manaSlider.loadNewValue(newManaValue * 100 / maxMana);
		}
		
		if (staminaCost > 0) {
			int maxStamina = getFighter().maxStamina;
			if (maxStamina == 0) {
				maxStamina = 1;
			}
			int newStaminaValue = getFighter().stamina - staminaCost;
			staminaSlider.loadNewValue(newStaminaValue * 100 / maxStamina);
		}
	}
	
	public void hidePreviewImpact() {
		lifeSlider.resetValue();
		manaSlider.resetValue();
		staminaSlider.resetValue();
	}
	
	public void hideAllBars() {
		manaSlider.gameObject.SetActive(false);
		staminaSlider.gameObject.SetActive(false);
	}


	/// <summary>
	/// Reloads the initial position.
	/// It's where the character will move back.
	/// </summary>
	public void ReloadInitialPosition() {
		initialPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x,
		                              GetComponent<RectTransform>().anchoredPosition.y);
	}

	/// <summary>
	/// Determines whether this character is Blocked for this turn the specified effect.
	/// </summary>
	/// <returns><c>true</c> if this instance is blocked for this turn some effect (STUN / SLEEP); otherwise, <c>false</c>.</returns>
	public bool isBlockedForThisTurn() {
		return getEffectManager().isStunned() || getEffectManager().isSleeping();
	}

	/// <summary>
	/// Determines whether this instance has heal on kill. Mostly used by warriors
	/// </summary>
	/// <returns><c>true</c> if this instance has heal on kill; otherwise, <c>false</c>.</returns>
	public bool hasHealOnKill() {
		// Monsters never heal on kill; only a CharInFight delegates to its warrior.
		if (isAMonster()) {
		} else {
			CharInFight charInFight = (CharInFight) this;
			if (charInFight.warrior.hasHealOnKill()) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Determines whether this instance has heal on mumified effect (when a skeleton die during roasted effect)
	/// </summary>
	/// <returns><c>true</c> if this instance has heal on mumified effect; otherwise, <c>false</c>.</returns>
	public bool hasHealOnMumifiedEffect() {
		if (isAMonster()) {
		} else {
			CharInFight charInFight = (CharInFight) this;
			if (charInFight.warrior.hasHealOnMumifiedEffect()) {
				return true;
			}
		}
		
		return false;
	}
	
	public int getEffectOnKill() {
		if (isAMonster()) {
			return 0;
		} else {
			CharInFight charInFight = (CharInFight) this;
			return charInFight.warrior.getEffectOnKill();
		}
	}
	
	/// <summary>
	/// Monsters default to effect level 1, while their effect id and chance are 0.
	/// </summary>
	public int getEffectLevelOnKill() {
		if (isAMonster()) {
			return 1;
		} else {
			CharInFight charInFight = (CharInFight) this;
			return charInFight.warrior.getEffectLevelOnKill();
		}
	}
	
	public int getChanceToHaveEffectOnKill() {
		if (isAMonster()) {
			return 0;
		} else {
			CharInFight charInFight = (CharInFight) this;
			return charInFight.warrior.getPourcentToGetEffectOnKill();

		}
	}

	/// <summary>
	/// Managing Targeting.
	/// Used to manage a click on a fighter
	/// </summary>
	public void PointerDown() {
		if (!FightModel.Instance.canInteract()) {
			return;
		}
		
		if (antiSpamEnabled) {
			return;
		}

		// Further clicks are ignored for 0.5 s, until LeaveAntiSpam runs. Invoke finds methods by
		// name, so renaming any of these targets silently stops the call.
		antiSpamEnabled = true;
		Invoke("LeaveAntiSpam", 0.5f);

		// Both Invokes read state at fire time. confirmPointerDown runs at 0.1 s and passes the
		// current targetType, before resetFocus clears it to NO_TARGET at 0.5 s. Shortening the
		// reset below 0.1 s would launch with NO_TARGET.
		if (this.targetType != TargetType.NO_TARGET) {
			focusObject.GetComponent<Animator>().SetTrigger("focusConfirm");
			Invoke("resetFocus", 0.5f);

			FightModel.Instance.showAllLifeBar = false;
			Invoke("confirmPointerDown", 0.1f);
		}
	}

	/// <summary>
	/// This function is called after did the animation.
	/// Becasue launchSpell will change the scene with new animation
	/// and it must be finished (In Fighter).
	/// </summary>
	public void confirmPointerDown() {
		FightModel.Instance.fightMain.launchSpell(this, targetType);
	}

	/// <summary>
	/// Leaves the antispam.
	/// </summary>
	public void LeaveAntiSpam() {
		antiSpamEnabled = false;
	}

	/// <summary>
	/// Management on mouse enter.
	/// Display show animation on the target zone and the preview of damage
	/// </summary>
	public void OnMouseEnter() {
		if (!FightModel.Instance.canInteract()) {
			return;
		}

		switch (this.targetType) {
		case TargetType.SINGLE_TARGET:
			focusObject.GetComponent<Animator>().SetBool("targetOver", true);
			focusObject.GetComponent<Animator>().SetTrigger("focusOn");
			showPreviewImpact();
			break;
		case TargetType.MULTI_TARGET:
			// Manage line and centrale important
			foreach(GameObject fighter in FightModel.Instance.fightMain.targetListStored) {
				// With onlyOneLine, only targets on the same line (back or front) as the hovered
				// fighter get focus and a preview; the others are cleared.
				if (onlyOneLine && TargetingUtil.isBackLinePosition(fighter.GetComponent<Fighter>().position) != TargetingUtil.isBackLinePosition(position)) {
					fighter.GetComponent<Animator>().SetBool("targetOver", false);
					fighter.GetComponent<Animator>().SetTrigger("focusExit");
					fighter.GetComponent<Fighter>().hidePreviewImpact();
				} else {
					fighter.GetComponent<Fighter>().focusObject.GetComponent<Animator>().SetBool("targetOver", true);
					fighter.GetComponent<Fighter>().focusObject.GetComponent<Animator>().SetTrigger("focusOn");
					fighter.GetComponent<Fighter>().showPreviewImpact();
				}
			}
			break;
		}
		
		isHovered = true;
		FightMain.fighterFocused = this;

		if (!isDiscovered) {
			return;
		}

		FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(this);
	}

	/// <summary>
	/// Management on mouse exit.
	/// Disable all kind of animation and preview of damage.
	/// </summary>
	public void OnMouseExit() {
		FightMain.fighterFocused = null;
		isHovered = false;
		this.hidePreviewImpact();


		// A hidden focus object means there is nothing to clear here. The exception is
		// multi-target, where every stored target must still be cleared.
		if (!focusObject.activeSelf && this.targetType != TargetType.MULTI_TARGET) {
			return;
		}


		switch (this.targetType) {
		case TargetType.SINGLE_TARGET:
			focusObject.GetComponent<Animator>().SetBool("targetOver", false);
			focusObject.GetComponent<Animator>().SetTrigger("focusExit");
			hidePreviewImpact();
			break;
		case TargetType.MULTI_TARGET:
			foreach(GameObject fighter in FightModel.Instance.fightMain.targetListStored) {
				
				fighter.GetComponent<Fighter>().focusObject.GetComponent<Animator>().SetBool("targetOver", false);
				fighter.GetComponent<Fighter>().focusObject.GetComponent<Animator>().SetTrigger("focusExit");
				fighter.GetComponent<Fighter>().hidePreviewImpact();
			}
			break;
		default:
			focusObject.GetComponent<Animator>().SetBool("targetOver", false);
			focusObject.GetComponent<Animator>().SetTrigger("focusExit");
			hidePreviewImpact();
			break;
		}
	}
	
	public void showDetailOfChar() {
		FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(this);
		FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().showDetail();
	}

	public void applyAndPlayEffect(int effectId, int effectLevel, bool specialEffect) {
		applyAndPlayEffect(effectId, effectLevel, specialEffect, false);
	}

	public void applyAndPlayEffect(int effectId, int effectLevel, bool specialEffect, bool onlyPlayAnimation) {
		// effectId is a list index; an id outside effectList throws ArgumentOutOfRangeException.
		Effect effect = GameModel.Instance.effectList.ElementAt(effectId);
		// A resisted effect only plays "resist"; nothing is added or animated further.
		if (!this.canApplyEffect(GameModel.Instance.effectList.ElementAt(effectId))) {
			effectRenderer.GetComponent<Animator>().SetTrigger("resist");
			return;
		}

		// onlyPlayAnimation skips adding the effect but still plays its animation.
		if (!onlyPlayAnimation) {
			getEffectManager().addEffect(effectId, effectLevel);
		}

		// Effect animation
		effectRenderer.GetComponent<Animator>().SetInteger("effect_animation_id", effect.animationId);




		permaEffectAnimator.SetInteger("effect_animation_id", effect.animationId);
		// A special effect stays on the permanent animator instead of using the one-shot trigger.
		if (specialEffect) {
			permaEffectAnimator.SetBool("specialEffect", specialEffect);
		} else {
			effectRenderer.GetComponent<Animator>().SetTrigger("playEffect");
		}

		if (effect.subanimationId > 0) {
			SubEffectBehaviour effectBehaviour = effectRenderer.GetComponent<EffectBehaviour>().subeffect.GetComponent<SubEffectBehaviour>();
			
			effectBehaviour.subeffectId = effect.subanimationId;
			effectBehaviour.GetComponent<Animator>().SetInteger("subanimation_id", effect.subanimationId);
			effectBehaviour.GetComponent<Animator>().SetTrigger("playSubEffect");
		}

		this.refreshStats();
	}


	/// <summary>
	/// Management on collision with another fighter
	/// Not implemented ?
	/// </summary>
	/// <param name="collision">Collision.</param>
	private void OnCollisionEnter2D(Collision2D collision) {
		Debug.Log("Collision !");
	}
	
	public void resetFocus() {
		this.targetType = TargetType.NO_TARGET;
	}


	// Sign check
	bool haveSameSign(float num1, float num2) {
		
		// Zero matches either sign: (0, -3) gives true.
		if(num1 > 0 && num2 < 0)
			return false;
		else if(num1 < 0 && num2 > 0)
			return false;
		
		return true;
	}

	private void moveToTargetPosition() {
		// The return trip uses a tighter stop distance (0.1, or 0.15 on mobile) than the outward
		// trip (0.5). Both are scaled by CHAR_SCALING below.
		if (needBackToInitialPosition) {
			this.distanceBeforeStop = 0.1f;
			if (DevUtils.isMobile()) {
				this.distanceBeforeStop = 0.15f;
			}
		} else {
			this.distanceBeforeStop = DEFAULT_DISTANCE;
		}
		
		
		var temp_position = Vector2.zero;
		
		var cur_position = GetComponent<RectTransform>().anchoredPosition;
		
		float distance;
		if (needBackToInitialPosition) {
			distance = Vector2.Distance(cur_position, this.initialPosition); 
		} else {
			distance = Vector2.Distance(cur_position, this.targetPosition);  
		}

		if (distance < distanceBeforeStop * DevUtils.CHAR_SCALING) {
			if (spellAnimation != null && !needBackToInitialPosition) {
				spellAnimation.hitTarget(position);
			}
			
			if (needBackToInitialPosition) {
				temp_position = initialPosition;
				lerpValue = 0;
				this.finishMovement();
			} else if (this.movementBehaviour == MovementBehaviour.VERTICAL_ONLY) {
				lerpValue = 0;
			} else {
				this.finishMovement();
			}
		} else {
			if (!needBackToInitialPosition) {
				lerpValue += UnityEngine.Time.deltaTime * movementSpeed;
			} else {
				lerpValue -= UnityEngine.Time.deltaTime * movementSpeed;
			}
			
			if (this.movementBehaviour == MovementBehaviour.VERTICAL_ONLY) {
				// Vector2.Lerp clamps t to 0..1, so a lerpValue outside that range holds the
				// fighter at one end. Going back, lerpValue shrinks toward 0, which walks the same
				// line in reverse toward initialPosition. At a movementSpeed of 2.5, one way takes
				// about 0.4 seconds.
				temp_position = Vector2.Lerp(lastTargetPosition, this.targetPosition, lerpValue);
			} else {
				temp_position = Vector2.Lerp(initialPosition, this.targetPosition, lerpValue);
			}
		}
		
		// Vector2.zero is used as "no move this frame". On arriving outward, the position is left
		// where it is. A computed position exactly at the origin is never written.
		if (temp_position != Vector2.zero) {
			GetComponent<RectTransform>().anchoredPosition = temp_position;
		} 
	}
	
	public void finishMovement(){
		if (needBackToInitialPosition) {
			
			GetComponent<Animator>().SetTrigger("isBackToPosition");
			cleanSpellAnimation();
			// The turn advances only once the fighter is back in place. Both flags are cleared
			// after it so Update stops driving the movement.
			FightModel.Instance.fightMain.nextTurn(1);
			
			needBackToInitialPosition = false;
			needTranslate = false;
			return;
		}
		
		if (spellAnimation != null && !needBackToInitialPosition) {
			spellAnimation.hitTarget(position);
			needTranslate = false;
		}
	}

	public void cleanSpellAnimation() {
		spellAnimation.suffixAnim = null;
	}

	/// <summary>
	/// Plays the animation using Animator.
	/// </summary>
	/// <param name="animation">Animation (Animator Trigger) to use.</param>
	public void playAnimation(string animation) {
		animator.SetTrigger(animation);
	}

	/// <summary>
	/// Plays the heal animation. The sprite will appear on effect renderer.
	/// </summary>
	/// <param name="healType">Heal type (HEAL / MANA / STAMINA)</param>
	/// <param name="healValue">Heal value, use to display the heal number</param>
	public void playHealAnimation(HealType healType, int healValue) {
		playHealAnimationAfterDelay(0, healType, healValue);
	}
	
	public void playHealAnimationAfterDelay(float delay, HealType healType, int healValue) {
		StartCoroutine(corountinePlayHealAnimationAfterDelay(delay, healType, healValue));
	}
	
	private IEnumerator corountinePlayHealAnimationAfterDelay(float delay, HealType healType, int healValue) {
		yield return new WaitForSeconds(delay);
		effectRenderer.GetComponent<Animator>().SetInteger("healType", (int) healType);
		effectRenderer.GetComponent<Animator>().SetTrigger("heal");
		damageText.displayHeal(healType, healValue);
		
		// Refresh icon life orb slider
		switch (healType) {
		case HealType.HEAL:
			this.reloadLifeSlider();
			break;
		case HealType.MANA_REGEN:
			this.reloadManaSlider();
			break;
		case HealType.STAMINA_REGEN:
			this.reloadStaminaSlider();
			break;
		// Any other heal type refreshes both life and mana.
		default:
			this.reloadLifeSlider();
			this.reloadManaSlider();
			break;
		}
	}
	
	/// <summary>
	/// Dies the fighter. Method called when life is 0.
	/// </summary>
	public void die() {
		this.hideAllBars();
		lifeSlider.gameObject.SetActive(false);
		
		permaEffectAnimator.SetBool("specialEffect", false);
		GetComponent<Animator>().SetTrigger("die");
		// A monster death refreshes the effects shown on all monsters.
		if (isAMonster()) {
			FightModel.Instance.fightMain.refreshAllEffectsOnMonsters();
		}
	}

	/// <summary>
	/// Disables the game object. Only call with Invoke.
	/// </summary>
	public void disableGameObject() {
		this.gameObject.SetActive(false);
	}
	
	public void dieInDelay(float delay) {
		Debug.Log("die in delay");
		// The method is invoked by name, so renaming die stops this call.
		Invoke("die", delay);
	}
	
	public void displayDeath() {
		charSprite.enabled = false;
		realShadow.enabled = false;
	}

	/// <summary>
	/// Event trigger from animation
	/// Hit target called
	/// </summary>
	public void hitTarget() {
		spellAnimation.hitTarget(position);
	}

	public void hasFinishCasting() {
		spellAnimation.finishCasting();
		haveFinishCasting = false;
	}

	public void hasFinishAttack(float delay) {
		Invoke("backToPosition", delay);
	}

	private void backToPosition() {
		movementBehaviour = MovementBehaviour.DEFAULT;
		needBackToInitialPosition = true;
	}

	public void isBackToPosition() {
		animator.SetTrigger("isBackToPosition");
	}

	public void getHittedWithDelay(DamageType damageType, float delay) {
		// Invoke cannot pass arguments, so the damage type is kept in a field. A second hit before
		// the delay ends overwrites it for both.
		hittedByDamageType = damageType;
		Invoke("triggerHitted", delay);
	}
	
	private void triggerHitted() {
		if (getFighter() == null) {
			return;
		}
		
		GetComponent<Animator>().SetTrigger("hitted");
		reloadLifeSlider();
		
		// Reveal character
		if (!isDiscovered) {
			discoverIt();
		}
		
		// Add effect when touched
		// Spell
		foreach(int spellId in getSpellIdList()) {
			Spell currentSpell = GameModel.Instance.spellList.ElementAt(spellId);
			if (currentSpell.effectWhenTouched != 0) {
				int val = UnityEngine.Random.Range (0, 100);
				// Random.Range with ints excludes the upper bound, so val runs from 0 to 99. A
				// chance of p therefore passes on p+1 of the 100 values, and 99 or more always
				// passes.
				if (val <= currentSpell.pourcentEffectWhenTouched) {
					getEffectManager().addEffect(currentSpell.effectWhenTouched, 1);
				}
			}
		}
		
		// Talent
		if (!isAMonster()) {
			// The cast relies on non-monster fighter data being a Warrior.
			Warrior warriorData = (Warrior)getFighter();
			foreach(TalentLevel tal in warriorData.talentLevelList) {
				if (tal.level == 0) {
					continue;
				}
				
				Talent talentLevelOne = GameModel.Instance.getTalentWithId(tal.talentId);
				if (talentLevelOne.effectWhenTouched != 0) {
					int val = UnityEngine.Random.Range (0, 100);
					// The talent chance scales with its level: a chance of 10 at level 3 is
					// compared against 30, which passes on 31 of 100 rolls. Level 0 talents were
					// already skipped above.
					if (val <= talentLevelOne.pourcentEffectWhenTouched * tal.level) {
						getEffectManager().addEffect(talentLevelOne.effectWhenTouched, 1);
					}
				}
			}
		}
		
		// Reload effect
		FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(this);

		// Hit sounds play only while the sound helper reports a current sound.
		if (FightSoundHelper.Instance.currentPlaying != null) {
			switch (hittedByDamageType) {
				case DamageType.PHYSICAL:
				this.playAdditionnalSoundFight("hitted");
				break;
				case DamageType.MAGICAL:
				this.playAdditionnalSoundFight("hitted_magic");
				break;
				case DamageType.PUR:
				Debug.LogError("Hitted pur isn't implemented");
				this.playAdditionnalSoundFight("hitted_magic");
				break;
			}
		}
		
		
		// Dead fighter dies, otherwise the life bar is shown for a moment
		if (getFighter() != null && getFighter().life <= 0) {
			// A dead fighter dies 0.5 s later. Otherwise the life bar stays visible for 1 s
			// through temporaryShowLifeSlider.
			Invoke("die", 0.5f);
		} else {
			temporaryShowLifeSlider = true;
			Invoke("endOfTemporaryShowLifeSlider", 1);
		}
	}
	
	// End of temporary slider
	public void endOfTemporaryShowLifeSlider() {
		temporaryShowLifeSlider = false;
	}
	
	public void displayFlash() {
		Fader.SetupAsDefaultFader();
		
		Fader.Instance.SetColor(new Color(1, 1, 1, 0.8f));
		Fader.Instance.Flash(0.05f, 0.01f);
		Fader.Instance.SetColor(Color.black);
	}

	/// <summary>
	/// Prepares the display damage and effect.
	/// Created a specific struct to use delay. Avoid mess for index between two damage :/
	/// <see cref="DamageDisplayerInformations"/>
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="crit">If set to <c>true</c> crit.</param>
	/// <param name="parade">If set to <c>true</c> parade.</param>
	/// <param name="effectId">Effect identifier.</param>
	/// <param name="effectLevel">Effect level.</param>
	/// <param name="onlyPlayAnimation">If set to <c>true</c> only play animation (no need to add effect).</param>
	/// <param name="delay">Delay.</param>
	public void prepareDisplayDamageAndEffect(int damage, bool crit, bool parade, int effectId, int effectLevel, bool onlyPlayAnimation, float delay) {
		// Unity cannot start a coroutine on an inactive GameObject, so the display is dropped with
		// an error instead.
		if (!this.gameObject.activeSelf) {
			Debug.LogError("Game Object not active !!");
			return;
		}
		// Each call packs its own values, so several delayed displays on the same fighter do not
		// share state.
		DamageDisplayerInformations informations = new DamageDisplayerInformations(damage, crit, parade, effectId, effectLevel, onlyPlayAnimation);
		StartCoroutine(displayDamageAndEffectOnFighter(informations, delay));
	}

	/// <summary>
	/// Displays the damage and effect for a given Damage displayer informations.
	/// </summary>
	/// <returns>The damage and effect on fighter.</returns>
	/// <param name="damageDisplayerInformations">Damage displayer informations.</param>
	/// <param name="delay">Delay before start the animation.</param>
	private IEnumerator displayDamageAndEffectOnFighter(DamageDisplayerInformations damageDisplayerInformations, float delay) {
		yield return new WaitForSeconds(delay);
		// Negative damage is shown as a heal: -25 plays a heal of 25. This path skips the effect
		// and removeEffectOnAttack.
		if (damageDisplayerInformations.damage < 0) {
			playHealAnimation(HealType.HEAL, (-1) * damageDisplayerInformations.damage);
			yield break;
		}

		damageText.displayDamage(damageDisplayerInformations.damage, damageDisplayerInformations.crit, damageDisplayerInformations.parade);
		
		if (damageDisplayerInformations.parade) {
			this.playAdditionnalSoundFight("parry");
		}
		
		if (damageDisplayerInformations.crit) {
			this.playAdditionnalSoundFight("critic");
		}
		
		// An effect id of 0 means no effect.
		if (damageDisplayerInformations.effectId > 0) {
			applyAndPlayEffect(damageDisplayerInformations.effectId, damageDisplayerInformations.effectLevel, false, damageDisplayerInformations.onlyAnimation);
		}

		getEffectManager().removeEffectOnAttack();
		
		Invoke("cleanDamageSprites", 1f);
	}
	
	private void displayDamageAndEffectOnFighter() {
	}

	private void cleanDamageSprites() {
		this.damageText.cleanDamageSprites();
	}

	/// <summary>
	/// Gets the custom sound from the list. Manage level and probality.
	/// </summary>
	/// <returns>Sound to use</returns>
	/// <param name="sound">Sound to check.</param>
	public string getCustomSound(string sound) {
		List<CustomSound> customList = this.getCustomSound();
		
		if (customList == null || customList.Count == 0) {
			return sound;
		}
		
		foreach(CustomSound current in customList) {
			if (current.soundKey.Equals(sound)) {
				if (current.soundProba != 100) {
					// The roll runs from 1 to 99. A soundProba of 30 keeps the custom sound on 30
					// of the 99 values and returns an empty string otherwise. A proba of exactly
					// 100 skips the roll. Only the first entry whose key matches is used.
					int proba = UnityEngine.Random.Range(1, 100);
					
					if (proba > current.soundProba) {
						return string.Empty;
					}
				}
				return current.soundToUse;
			}
		}
		
		return sound;
	}
	
	/// <summary>
	/// Plays the sound fight.
	/// Not interrupt current sound.
	/// </summary>
	/// <param name="sound">Sound.</param>
	public void playSoundFight(string sound) {
		this.play("fight/" + this.getCustomSound(sound));
	}

	/// <summary>
	/// Plays the additionnal sound fight.
	/// Can interrupt current sound.
	/// Need warriors using this method :/
	/// </summary>
	/// <param name="sound">Sound.</param>
	public void playAdditionnalSoundFight(string sound) {
		FightSoundHelper.Instance.play("fight/" + this.getCustomSound(sound));
	}

	/// <summary>
	/// Plays the sound with loop.
	/// Like static long sound (ex. impact throw)
	/// </summary>
	/// <param name="sound">Sound.</param>
	public void playWithLoop(string sound) {
		FightSoundHelper.Instance.playWithLoop("fight/" + this.getCustomSound(sound));
	}

	/// <summary>
	/// Stops the sound.
	/// </summary>
	public void stopSound() {
		FightSoundHelper.Instance.stop();
	}

	/// <summary>
	/// Determines whether this fighter is alive.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this character is alive; otherwise, <c>false</c>.
	/// </returns>
	public bool isAlive() {
		// A fighter without data counts as dead.
		if (getFighter() == null) {
			return false;
		}
		
		return getFighter().life > 0;
	}

	// ============================
	// ABSTRACT FUNCTION
	// ============================
	// Link for instant pass on turn
	public abstract void selectForTurn();
	public abstract void unselect();
	// Close method like dialog, effect...
	public abstract void hideSpells();
	public abstract void openDialogCalled();
	public abstract void closeDialogCalled();
	
	//Get
	public abstract ObjectWithCaract getFighter();
	public abstract int getId();
	public abstract string getNameKey();
	public abstract string getFaceName();
	public abstract bool isAMonster();
	public abstract bool isAnObstacle();
	public abstract bool has2Form();
	public abstract List<int> getSpellIdList();
	public abstract int getEffectLevel(int spellId);
	public abstract Animator getAnimator();
	public abstract EffectManager getEffectManager();
	public abstract void refreshStats();
	public abstract List<CustomSound> getCustomSound();
	public abstract List<int> getEffectResistanceList();
	
	// Effect
	public abstract bool canApplyEffect(Effect effect);

	public abstract void reviveCalled();
	}
