/*
 * Drives one warrior card for the team modal: it shows face, name, level, experience, life, mana
 * and stamina bars and effect icons, and in the exploration scene plays a trap hit on that
 * warrior. loadForWarrior fills the card and Update then eases the bars toward the warrior's
 * stats. loadTrap must come before getTouched, which plays the hit animation and calls
 * showResultOfTrap a second later to apply damage, burns and a possible effect. Clicks and drag
 * and drop hand warriors to myTeamModal to swap or move positions, with its
 * selectedWarriorForTheSwitch and draggedItem as shared state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Xml.Serialization;

public class TrapResultOnChar : ButtonMenuSelectable, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler {

	public Warrior warrior;
	public int position;
	public GameObject content;
	public GameObject dropArea;
	public Image charFace;
	public Text charName;
	public Slider lifeSlider;
	public Slider manaSlider;
	public Slider staminaSlider;
	public Text levelText;
	public DRSlider expSlider;
	public GameObject effectInfoContainer;

	public List<GameObject> caractViewerList;

	public GameObject inExplorationInfos;
	public GameObject outExplorationInfos;

	/// <summary>
	/// Set only by loadTrap; getTouched, showResultOfTrap and getEffectTypeForTrapAnimation read
	/// it.
	/// </summary>
	private Trap trap { get; set; }
	public int trapLevel { get; set; }

	public bool animSlider = false;
	public int targetValue;
	
	public GameObject effectPrefab;
	public Animator permaEffectAnimator;
	public Animator trapFXAnimator;

	// Use this for initialization
	protected new void Start () {
		base.Start ();
	}

	void Update() {
		content.SetActive (warrior != null);
		// Bars are eased only in the exploration scene; elsewhere the card shows
		// outExplorationInfos instead.
		if (SceneManager.GetActiveScene ().name != "ExplorationScene") {
			this.inExplorationInfos.SetActive (false);
			this.outExplorationInfos.SetActive (true);
		} else {
			this.inExplorationInfos.SetActive (true);
			this.outExplorationInfos.SetActive (false);

			this.updateSliderForWarrior ();
		}

	}

	/// <summary>
	/// An empty switchable slot shows its drop area; otherwise the card is locked and marked while
	/// its warrior is the one picked for a switch, and effectPrefab is shown only on non-switchable
	/// cards.
	/// </summary>
	protected new void LateUpdate() {
		base.LateUpdate ();
		if (warrior == null && switchable) {
			dropArea.SetActive (true);
		} else {
			isLocked = PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch != null && PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch.Equals (warrior);
			effectPrefab.SetActive (!switchable);
			this.dropArea.SetActive (false);
			if (PlayerModel.Instance.menusInstance.myTeamModal != null && PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch != null && PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch.Equals (this.warrior)) {
				this.elementToDisplayIfSelected1.SetActive(true);
			}
		}
	}

	public void loadTrap(Trap trap, int trapLevel) {

		this.trap = trap;
		this.trapLevel = trapLevel;
	}

	public void updateSliderForWarrior() {

		if (warrior == null)
		{
			return;
		}
		// Six one-unit steps per bar per frame on stats scaled by 100: with life 5 (target 500)
		// and the bar at 520, one frame leaves it at 514.
		for (int i = 0; i < 6; i++)
		{
			this.updateSlider(this.lifeSlider, this.warrior.life * 100);
			this.updateSlider(this.manaSlider, this.warrior.mana * 100);
			this.updateSlider(this.staminaSlider, this.warrior.stamina * 100);
		}


	}

	/// <summary>
	/// Moves the bar one unit toward targetValue and leaves it unchanged when already equal.
	/// </summary>
	public void updateSlider(Slider slider, int targetValue) {
		if (slider.value < targetValue) {
			slider.value = slider.value + 1;
		} 
		if (slider.value > targetValue) {
			slider.value = slider.value - 1;
		}
	}

	public void loadForWarrior(Warrior warrior) {

		this.warrior = warrior;

		if (warrior != null) {
			this.charFace.sprite = SpriteCacheGetter.GetSpriteCache (). GetSprite (warrior.getFaceName());
			this.charName.text = Strings.Get ("char_" + warrior.getClasse ().classeId);
			this.levelText.text = Strings.Get ("LEVEL") + " " + warrior.level;

			// At or above the level cap the exp bar gets the fixed values 0, 0, 100 instead of
			// level progress.
			if (warrior.level >= ExpCalculator.MAX_LEVEL) {
				this.expSlider.loadSliderValue (0, 0, 100);
			} else {

				this.expSlider.loadSliderValue (0, warrior.getCurrentExpInLevel() 
					, warrior.getExpForNextLevel());
			}	

		} else {
			// A null warrior hides the card and skips the bars and effect icons.
			this.content.SetActive (false);
			return;
		}

		// Max and value are set directly, so a newly loaded card starts at the warrior's stats
		// with no easing; the factor 100 matches updateSliderForWarrior.
		this.lifeSlider.maxValue = this.warrior.maxLife * 100;
		this.lifeSlider.value = this.warrior.life * 100;

		this.manaSlider.maxValue = this.warrior.maxMana * 100;
		this.manaSlider.value = this.warrior.mana * 100;

		this.staminaSlider.maxValue = this.warrior.maxStamina * 100;
		this.staminaSlider.value = this.warrior.stamina * 100;

		this.loadEffects ();
		
	}
	
	public void refreshEffectsAfterDelay() {
		// Invoked by name, so renaming loadEffects breaks this delayed refresh.
		this.Invoke("loadEffects", 1f);
	}
	
	public void loadEffects() {
		// Children are collected first so nothing is destroyed while the container's transform is
		// enumerated; old icons are cleared even when there is no warrior or effect manager.
		var items = new List<GameObject>();
		foreach (Transform child in this.effectInfoContainer.transform)
		{
			items.Add(child.gameObject);
		}
		items.ForEach(child => Destroy(child));
		if (this.warrior == null || this.warrior.effectManager == null) {
			return;
		} 
		foreach (EffectApplied effect in this.warrior.effectManager.effectAppliedList) {
			
			var effectGameObject = (GameObject) Instantiate (Resources.Load ("prefabs/fight/effectDisplay"));
				
			var effectInfo = effectGameObject.GetComponent<EffectInformation>();
			effectInfo.loadForEffectApplied(effect);
			// Position and scale are reset after parenting so each icon sits at the container's
			// origin at unit scale.
			effectGameObject.transform.SetParent(this.effectInfoContainer.transform);
			effectGameObject.transform.localPosition = new Vector3(0, 0, 0);
			effectGameObject.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	/// <summary>
	/// Needs loadTrap first; the animation type comes from getEffectTypeForTrapAnimation and the
	/// result is applied one second later, by name, through Invoke.
	/// </summary>
	public void getTouched() {
		Debug.Log ("trap animation id : " + trap.animationId + " = animation_type : " + getEffectTypeForTrapAnimation());
		this.GetComponent<Animator>().SetInteger("animation_type", getEffectTypeForTrapAnimation());
		this.GetComponent<Animator>().SetTrigger ("play");
		this.Invoke ("showResultOfTrap", 1f);
	}


	public void showResultOfTrap() {

		// Life drops by the trap damage at trapLevel with no clamp here; e.g. life 12 and damage 5
		// leave 7. targetValue ends as whichever of life, mana or stamina was written last.
		this.targetValue = this.warrior.life - trap.getDamage (trapLevel);

		this.warrior.life = this.targetValue;
		if (trap.mana != 0) {
			this.warrior.burnMana(trap.mana);
			targetValue = this.warrior.mana;
		}

		if (trap.fxAnimationId != 0) {
			trapFXAnimator.SetInteger("secondaryAnimationId", trap.fxAnimationId);
			trapFXAnimator.SetTrigger("playFX");
		}

		if (trap.stamina != 0) {
			this.warrior.burnStamina(trap.stamina);
			targetValue = this.warrior.stamina;
		}
		this.animSlider = true;

		// Index 1 is hidden and index 0 shows the life loss as a negative number, so
		// caractViewerList needs at least two entries.
		this.caractViewerList.ElementAt(1).SetActive(false);
		this.caractViewerList.ElementAt(0).SetActive(true);

		this.caractViewerList.ElementAt(0).GetComponent<CaractViewer>().loadWithCaract(trap.getDamage(trapLevel) * (-1), "life", null);
		
		if (trap.effectId > 0) {

			// effectId serves directly as an index into GameModel.Instance.effectList.
			Effect effect = GameModel.Instance.effectList.ElementAt(trap.effectId);

			// Random.Range with ints excludes the upper bound, so the roll is 1 to 99; at a 30
			// percent chance rolls 1 to 30 apply, and any chance of 99 or more always applies.
			int rollResult = UnityEngine.Random.Range(1, 100);
			if (rollResult <= trap.getEffectPourcent(trapLevel)) {
				// A passing roll can still fail on canApplyEffect; both failures play the same
				// resist trigger.
				if (warrior.canApplyEffect(effect)) {
					this.warrior.effectManager.addEffect(trap.effectId, trapLevel);
					Debug.Log ("display anim effect : " + effect.animationId + " on char : " + charName.text);
					this.effectPrefab.GetComponent<Animator>().SetInteger("effect_animation_id", effect.animationId);
					Debug.Log ("add effect : " + effect.animationId);
					if (effect.isSleep() || effect.isStunned()) {
						this.permaEffectAnimator.SetBool("specialEffect", true);
					}
					this.permaEffectAnimator.SetInteger("effect_animation_id", effect.animationId);
					
					
					this.effectPrefab.GetComponent<Animator>().SetTrigger("playEffect");

					// Only a positive subanimationId drives the sub effect animator reached
					// through effectPrefab's EffectBehaviour.
					if (effect.subanimationId > 0) {
						var subeffectBehaviour = effectPrefab.GetComponent<EffectBehaviour> ().subeffect.GetComponent<SubEffectBehaviour> ();
						subeffectBehaviour.subeffectId = effect.subanimationId;
						subeffectBehaviour.GetComponent<Animator> ().SetInteger ("subanimation_id", effect.subanimationId);
						subeffectBehaviour.GetComponent<Animator> ().SetTrigger ("playSubEffect");
					}
					
					
				} else {
					Debug.Log ("character has an immunity to effect : " + effect.name);
					this.effectPrefab.GetComponent<Animator>().SetTrigger("resist");
				}
			} else {
				Debug.Log ("not applicated effect : " + effect.name);
				this.effectPrefab.GetComponent<Animator>().SetTrigger("resist");
			}
		}
		// Icons are rebuilt after any new effect, and the game over check runs last, once life has
		// already dropped.
		loadEffects ();
		PlayerModel.Instance.exploMain.checkGameOver ();
	}

	/// <summary>
	/// Maps trapId to the animator's animation_type; e.g. trapId 5 gives 2, and any id not listed
	/// gives 0.
	/// </summary>
	public int getEffectTypeForTrapAnimation() {
		switch (trap.trapId) {
		
		case 1 :
			return 1;

		case 5 :
			return 2;

		case 2 :
			return 3;

		case 4 :
			return 4;

		case 7 :
			return 5;

		default:
			return 0;
		}
	}

	/// <summary>
	/// First press stores this card's warrior as the switch selection, pressing the selected card
	/// again keeps it, and pressing another card swaps the two and clears the selection. On an
	/// empty card with nothing selected the selection stays null.
	/// </summary>
	public override void validateAction() {
		if (PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch == null) {
			PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch = this.warrior;
			return;
		}
		if (PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch.Equals (this.warrior)) {
			return;
		} 
		this.switchWithWarrior (PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch, this.warrior);
		PlayerModel.Instance.menusInstance.myTeamModal.selectedWarriorForTheSwitch = null;

	}

	public bool isDragging = false;
	public Vector3 initialPosition;
	public Transform initialParent;
	public bool switchable = false;
	public bool isUsedInPotionView;

	/// <summary>
	/// An empty slot receives selectedWarrior at this card's position; for an occupied slot only
	/// the target warrior is passed to switchPositionWith.
	/// </summary>
	public void switchWithWarrior(Warrior selectedWarrior, Warrior warrior) {
		if (warrior == null) {
			PlayerModel.Instance.menusInstance.myTeamModal.GetComponent<MyTeamModal>().moveSelectedCharToPos(selectedWarrior, this.position);
		} else {
			PlayerModel.Instance.menusInstance.myTeamModal.GetComponent<MyTeamModal>().switchPositionWith(warrior);
		}



	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (RaycastDetector.isAnyHelpOpen()) {
			return;
		}
		this.initialPosition = this.transform.position;
		this.isDragging = true;
		// Turning off raycast blocking lets the pointer reach the card beneath, so that card, not
		// the dragged one, receives OnDrop.
		this.GetComponent<CanvasGroup>().blocksRaycasts = false;
		PlayerModel.Instance.menusInstance.myTeamModal.GetComponent<MyTeamModal>().isDraging = true;
		PlayerModel.Instance.menusInstance.myTeamModal.GetComponent<MyTeamModal>().draggedItem = this.gameObject;
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		if (!this.switchable) {
			return;
		}
		if (RaycastDetector.isAnyHelpOpen()) {
			return;
		}

		// Only switchable cards follow the mouse; OnEndDrag puts the card back at initialPosition.
		this.transform.position = Input.mousePosition;
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		// Restores raycast blocking and the start position whatever the drop did.
		PlayerModel.Instance.menusInstance.myTeamModal.GetComponent<MyTeamModal>().isDraging = false;
		
		this.GetComponent<CanvasGroup>().blocksRaycasts = true; 
		this.transform.position = initialPosition;
		
	}

	public void OnDrop(PointerEventData eventData)
	{

		if (!switchable) {
			return;
		}
		

		// The dragged warrior is read from the modal's draggedItem, which the dragged card set in
		// OnBeginDrag.
		this.switchWithWarrior(PlayerModel.Instance.menusInstance.myTeamModal.GetComponent<MyTeamModal>().draggedItem.GetComponent<TrapResultOnChar>().warrior, this.warrior);
		PlayerModel.Instance.menusInstance.myTeamModal.GetComponent<MyTeamModal>().draggedItem = null;


	}
	
}
