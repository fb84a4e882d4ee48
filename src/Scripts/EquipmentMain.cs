/*
 * Drives the character equipment screen: it shows one warrior's portrait, stats, equipped items,
 * spells, skills and talents, and lets the player switch warriors and tabs and equip, unequip or
 * consume items. Start registers the screen with PlayerModel, fills the team selector and opens
 * the item tab. selectWarrior is the central refresh: it rebuilds equipment slots, theme, bars,
 * experience, effects and resistances for the static selectedWarrior, and equip, unequip and
 * potion use all end by calling it again. LateUpdate runs every frame to read input, keep the
 * portrait sprite in step with class and skin, and ease the resource bars toward their targets.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using InControl;
using UnityEngine.SceneManagement;

/// <summary>
/// Several members are static so that item, slot and panel components elsewhere can read the
/// current warrior, the selected or dragged item and the computed stats without a reference to this
/// instance.
/// </summary>
public class EquipmentMain : SceneWithBack {

    /// <summary>
    /// Warrior shown on every tab; LateUpdate and updateSliderForWarrior skip their
    /// warrior-specific work while it is null.
    /// </summary>
    public static Warrior selectedWarrior;
    /// <summary>
    /// Stats of a clone of selectedWarrior, rewritten by loadEquipment on every refresh.
    /// </summary>
    public static ObjectWithCaract baseStats;
    /// <summary>
    /// Stats contributed only by equipped items, summed into a fresh ObjectWithCaract by
    /// loadEquipment.
    /// </summary>
    public static ObjectWithCaract equipmentBonus;
    /// <summary>
    /// Cleared and rebuilt from itemOnPlaceList by each loadEquipment call, so it never holds the
    /// same slot twice.
    /// </summary>
    public static List<ItemObjectOnChar> itemObjectOnCharList = new List<ItemObjectOnChar>();

    /// <summary>
    /// Portrait buttons filled by position from the team's warriors; it must have at least as many
    /// entries as the team has warriors.
    /// </summary>
    public List<GameObject> charSelectorList;
    public List<GameObject> itemOnPlaceList;

    public static GameObject draggedItem;
    public static Item selectedItem;//equip item directly if selected (after right click)
    public List<ItemObject> storedItemList;
    /// <summary>
    /// Kept between usePotion and confirmResetSkills, because the confirm dialog callback takes no
    /// arguments and must still know which item to remove.
    /// </summary>
    Item potionWillUse;

    public CharacterPortrait characterPortrait;

    public Image themeBackground;

    public GameObject arrowContainer;
	public List<Button> filterButtonList;

    GameObject panel;
    GameObject currentSubPanel;
    public GameObject upImage;

    public List<GameObject> tabList;
    public List<SpellBehaviour> spellList;
    public List<SkillSmallDetail> skillList;
    public TalentPanel talentPanel;

	public GameObject skinContainer;
	public Button skinButton;
	public SkinSelectorPanel skinSelectorPanel;
    public GameObject skinNew;

    public Image charImage;
    public Image shadowImage;
	public Text charName;
	public Text charLevel;
	public Slider lifeSlider;
	public Slider manaSlider;
	public Slider staminaSlider;
    public GameObject lifeSliderFill;
    public GameObject manaSliderFill;
    public GameObject staminaSliderFill;
    public Text lifeText;
	public Text manaText;
	public Text staminaText;
	public Slider expSlider;
    public Text expDetails;
    public SpellAndSkillPanel SpellAndSkillPanel;
    public Text goldText;
    public InfoContainer infoContainer;


	public GameObject effectInfoContainer;
	public GameObject resistanceList;

    public TalentLevelDetail talentLevelDetail;
    public InventoryContainer inventoryContainer;

    /// <summary>
    /// Index into tabList and filterButtonList, wrapped by nextTab and previousTab to stay between
    /// 0 and NUMBER_OF_TAB - 1.
    /// </summary>
    int selectedTab;
    const int ITEM_TAB = 0;
    const int SPELLS_TAB = 1;
    const int TALENTS_TAB = 2;
    const int NUMBER_OF_TAB = 3;

    public SoundPlayer equipUnequipSoundPlayer;

    void Start () {
        PlayerModel.Instance.equipmentMain = this;
        FightModel.Instance.fightMain = null;
        // panel must be found before loadTab runs below, since loadItems returns early without it.
        panel = GameObject.Find("DisplayGeneral");

        // Only fills the selector portraits; selectedWarrior is not changed here.
        loadTeam();
		if(PlayerModel.Instance.team.getAliveWarriorList().Count == 0){
			arrowContainer.SetActive(false);
		}else{
			arrowContainer.SetActive(true);
		}
        arrowContainer.SetActive(!DevUtils.hasAGamePad());

        loadTab(ITEM_TAB);
		goldText.text = "" + PlayerModel.Instance.player.gold;
        equipUnequipSoundPlayer.play("equipSounds/default_sound_inventory");

        // Mobile uses a larger scale than the desktop layout, and both also reposition every spell
        // detail popup.
        if(DevUtils.isMobile()) {
            adaptInventoryForMobile();
        } else {
            setInventoryDefaultPosition();
        }
		skinSelectorPanel.gameObject.SetActive(false);

		skinContainer.gameObject.SetActive(DevUtils.isSkinEnabled && !DevUtils.isConsole());
		skinButton.gameObject.SetActive(DevUtils.isSkinEnabled && !DevUtils.isConsole());
		skinButton.onClick.AddListener(()=>{
			OpenSkinPanel();
		});

		// Opens the in-app purchase connection once on mobile if it is not already connected.
		if(DevUtils.isMobile() && !UM_InAppPurchaseManager.Client.IsConnected ) {
			UM_InAppPurchaseManager.Client.Connect();
		}
    }


	void Update () {
	}

    /// <summary>
    /// Input is read before the portrait and bars are updated, so a character or tab switch this
    /// frame is shown in the same frame.
    /// </summary>
    void LateUpdate() {
        base.LateUpdate();
        HandleControl();
		if(selectedWarrior != null){
			int classeId = selectedWarrior.classeId;

			// The portrait sprite is set to the default class image by loadEquipment; this block
			// swaps it whenever its name no longer matches the warrior's class or skin.
			string charImageName = charImage.sprite.name;
			if(charImageName.Contains("char_")) {
				if(!charImageName.Contains("char_" + classeId) || !charImageName.Contains(selectedWarrior.getSkinString())) {
					// Reads exactly one character after "char_" as the old class id. Example:
					// sprite "char_3_fight_0" with class 5 and skin string S gives the path
					// "sprites/fight/characters/char_5/" + S + "char_5_fight_0".
					int index = charImageName.IndexOf ("char_") + "char_".Length;
					string oldClasseId = charImageName.Substring (index, 1);

						//we must change the image
						string spriteId = "sprites/fight/characters/char_" + classeId + "/" + selectedWarrior.getSkinString() + ""+charImage.sprite.name.Replace ("char_" + oldClasseId, "char_"+classeId);
						Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spriteId);
						if (sprite == null) {
							Debug.LogError ("missing sprite : " + spriteId);
						}
						charImage.sprite = sprite;
				}
			}
			shadowImage.sprite = charImage.sprite;

            if(selectedWarrior.talentPoints > 0) {
                upImage.gameObject.SetActive(true);
            } else {
                upImage.gameObject.SetActive(false);
            }

		}

        // Shows the "new" badge on the skin button until OpenSkinPanel sets the flag.
        skinNew.SetActive(!PlayerModel.Instance.player.hasOpenedSkinPanelS2);

        bool isExploration = SceneManager.GetActiveScene().name == "ExplorationScene";
		GetComponent<Animator> ().SetBool ("isExploration", isExploration);
		updateSliderForWarrior();
        // While a popup has focus the B button is left to that popup instead of closing this
        // screen.
        if(RaycastDetector.isAnyPopupWithFocusOpened(gameObject)) {
            return;
        }
        if(PlayerBindings.Instance.bindings.B.WasPressed) {
            Close();
        }
    }

	/// <summary>
	/// Left and right arrows and the triggers step through alive warriors; the bumpers cycle tabs.
	/// All are ignored while a focused popup is open.
	/// </summary>
	public void HandleControl (){
        if(RaycastDetector.isAnyPopupWithFocusOpened(gameObject)) {
            return;
        }
        if(Input.GetKeyDown(KeyCode.LeftArrow)) {
            selectPreviousChar();
        }
        if(Input.GetKeyDown(KeyCode.RightArrow)) {
            selectNextChar();
        }
        if(PlayerBindings.Instance.bindings.leftBumper.WasPressed) {
            previousTab();
        }
        if(PlayerBindings.Instance.bindings.rightBumper.WasPressed) {
            nextTab();
        }
        if(PlayerBindings.Instance.bindings.leftTrigger.WasPressed) {
            selectPreviousChar();
        }
        if(PlayerBindings.Instance.bindings.rightTrigger.WasPressed) {
            selectNextChar();
        }

    }

	/// <summary>
	/// Called every frame from LateUpdate; it returns early when no warrior is selected or the life
	/// bar is hidden.
	/// </summary>
	public void updateSliderForWarrior(){
		if(selectedWarrior == null || !lifeSlider.gameObject.activeSelf){
			Debug.Log("can't update");
			return;
		}

        if(lifeText != null && manaText != null && staminaText != null) {
            lifeText.text = "" + selectedWarrior.life + " / " + selectedWarrior.maxLife;
            manaText.text = "" + selectedWarrior.mana + " / " + selectedWarrior.maxMana;
            staminaText.text = "" + selectedWarrior.stamina + " / " + selectedWarrior.maxStamina;
        }
        // Targets are the stat scaled by 99, while selectWarrior sets maxValue and the starting
        // value scaled by 100.
        updateSlider(lifeSlider, selectedWarrior.life*99);
        lifeSliderFill.SetActive(selectedWarrior.life > 0);
        updateSlider(manaSlider, selectedWarrior.mana*99);
        manaSliderFill.SetActive(selectedWarrior.mana > 0);
        updateSlider(staminaSlider, selectedWarrior.stamina*99);
        staminaSliderFill.SetActive(selectedWarrior.stamina > 0);
    }

    /// <summary>
    /// Moves the slider at most 10 units per call toward the target, so repeated frames animate the
    /// bar instead of jumping. Example: value 500 and target 470 reach 470 after three calls.
    /// </summary>
    public void updateSlider(Slider slider, int targetValue) {
        if(slider.value < targetValue) {
            slider.value += 10;
        }
        if(slider.value > targetValue) {
            slider.value -= 10;
        }

    }

	/// <summary>
	/// Marks the panel as seen, which hides the skinNew badge on the next LateUpdate, then loads
	/// skins for the current warrior.
	/// </summary>
	public void OpenSkinPanel(){
        PlayerModel.Instance.player.hasOpenedSkinPanelS2 = true;
		skinSelectorPanel.gameObject.SetActive(true);
		skinSelectorPanel.LoadSkinPanelForWarrior(selectedWarrior);
	}

	/// <summary>
	/// Stops the portrait and any exploration map scrolling and destroys an item still being
	/// dragged before hiding the screen, so nothing carries over to the next opening.
	/// </summary>
	public void Close()
    {
        equipUnequipSoundPlayer.play("equipSounds/default_sound_inventory");
        characterPortrait.stop();
        if(PlayerModel.Instance.exploMain != null) {
            PlayerModel.Instance.exploMain.explorationMap.stopScroll();
        }
        if(draggedItem != null) {
            Destroy(draggedItem);
        }

        DevUtils.closeAllTooltips();
        gameObject.SetActive(false);
	}

	/// <summary>
	/// Re-runs the full selectWarrior refresh for the same warrior after its stats, talents or
	/// inventory change.
	/// </summary>
	public void refreshForSelectedWarrior(){
		selectWarrior(selectedWarrior);
	}

	public void selectWarrior(Warrior warrior)
    {
        selectedWarrior = warrior;

        bool isExploration = SceneManager.GetActiveScene().name == "ExplorationScene";
        GetComponent<Animator>().SetBool("isExploration", isExploration);
        // Equipment is loaded first because it sets baseStats, equipmentBonus and the default
        // portrait sprite used afterwards.
        loadEquipment();

		int idTheme = DRUtils.getThemeForSkin(warrior.getClasse().classeId,warrior.skin);
        string themeString = "sprites/fight/themes/theme_" + idTheme + "/theme_" + idTheme + "_background";
		themeBackground.sprite=SpriteCacheGetter.GetSpriteCache().GetSprite(themeString);

        if(this.SpellAndSkillPanel != null) {
            this.SpellAndSkillPanel.initialize();
        }
        // Reloads the current tab so its content shows the new warrior.
        selectTab(selectedTab);

        // Bars are set directly here in hundredths of a point, so switching warriors makes them
        // jump; updateSlider only animates later changes.
        lifeSlider.maxValue = selectedWarrior.maxLife * 100;
		lifeSlider.value = selectedWarrior.life * 100;
		manaSlider.maxValue = selectedWarrior.maxMana * 100;
		manaSlider.value = selectedWarrior.mana * 100;
		staminaSlider.maxValue = selectedWarrior.maxStamina * 100;
		staminaSlider.value = selectedWarrior.stamina * 100;

        // Experience is shown relative to the current level's range. Example: thresholds 100 for
        // level-1 and 250 for level with exp 160 gives localExp 60, range 150, slider 0.4 and text
        // "60 / 150".
        float localExp = (selectedWarrior.exp-ExpCalculator.getExpForLevel(selectedWarrior.level - 1));
        // Negative progress means exp is below the previous level's threshold; exp is raised to
        // that threshold and shown as 0.
        if(localExp < 0) {
            selectedWarrior.exp = ExpCalculator.getExpForLevel(selectedWarrior.level - 1);
            Debug.LogError("negatif exp on char : " + selectedWarrior.getFaceName() + " exp : " + selectedWarrior.exp + " last level : " + ExpCalculator.getExpForLevel(selectedWarrior.level - 1));
            localExp = 0;
        }
        float exp = (ExpCalculator.getExpForLevel(selectedWarrior.level) - ExpCalculator.getExpForLevel(selectedWarrior.level - 1)); 

		expSlider.maxValue = 1f;
		expSlider.value = (localExp/exp);
        // At or above MAX_LEVEL the bar is emptied and a fixed label replaces the numbers.
        if(selectedWarrior.level >= ExpCalculator.MAX_LEVEL) {
            expDetails.text = Strings.Get("LVL_MAX");
            expSlider.value = 0;
        } else {
            expDetails.text = localExp + " / " + exp;
        }

        loadEffects();

		loadResistances();

        talentPanel.refreshPointsNumber();

    }

    /// <summary>
    /// Rebuilds the effect icons from the warrior's applied effects. Existing children are
    /// collected into a list first and then destroyed, rather than destroyed while iterating the
    /// transform.
    /// </summary>
    public void loadEffects() {
        List<GameObject> childList = new List<GameObject>();
        foreach(Transform child in effectInfoContainer.transform) {
            childList.Add(child.gameObject);
        }
        childList.ForEach(child => Destroy(child));

        foreach(EffectApplied effectApplied in selectedWarrior.effectManager.effectAppliedList) {
            GameObject effectGo = (GameObject)Instantiate(Resources.Load("prefabs/fight/effectDisplay"));
            effectGo.GetComponent<EffectInformation>().loadForEffectApplied(effectApplied);
            effectGo.transform.SetParent(effectInfoContainer.transform);
            effectGo.transform.localPosition = new Vector3(0, 0, 0);
            effectGo.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Rebuilds resistance icons the same way; each resistance id is used as a position in
    /// GameModel's effect list.
    /// </summary>
    void loadResistances() {
        List<GameObject> childList = new List<GameObject>();
        foreach(Transform child in resistanceList.transform) {
            childList.Add(child.gameObject);
        }
        childList.ForEach(child => Destroy(child));

        foreach(int rsId in selectedWarrior.getResistanceList()) {
            GameObject resIconGo = (GameObject)Instantiate(Resources.Load("prefabs/fight/resistIcon"));
            resIconGo.GetComponent<EffectInformation>().loadAsResistance(GameModel.Instance.effectList.ElementAt(rsId));
            resIconGo.GetComponent<EffectInformation>().preferedWidth = 20;
            resIconGo.GetComponent<EffectInformation>().preferedHeight = 40;
            resIconGo.transform.SetParent(resistanceList.transform);
            resIconGo.transform.localScale = new Vector3(1, 1, 1);
            resIconGo.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
	public void loadExplorationInfo(){
	}

	/// <summary>
	/// Uses the item chosen by right click, or else the dragged item. If the warrior's level is
	/// below the item's requirement it shows a message and reloads the current tab without
	/// equipping.
	/// </summary>
	public void equip(Place place){
        if(selectedItem == null && draggedItem != null) {
            selectedItem = draggedItem.GetComponent<ItemObject>().item;
        }
        if(GameModel.Instance.getItem(selectedItem.item_id).lvl_req > selectedWarrior.level) {
            infoContainer.showInfo(Strings.Get("NOT_LEVEL_REQUIRED"));
            selectTab(selectedTab);
            return;
        }
		// After the change, all three models are saved, the slots are reloaded and the whole
		// warrior view is refreshed before the item's equip sound plays.
		TeamService.EquipItemOnWarrior (selectedItem.item_id, selectedWarrior, place);

		saveAndRefresh ();
		selectWarrior (selectedWarrior);
        equipUnequipSoundPlayer.play("equipSounds/" + selectedItem.getSoundForEquip());
    }

    /// <summary>
    /// Uses the same item lookup as equip only to pick the sound; the item removed is whatever
    /// occupies the given place.
    /// </summary>
    public void unequip(Place place){
        if(selectedItem == null && draggedItem != null) {
            selectedItem = draggedItem.GetComponent<ItemObject>().item;
        }

        TeamService.UnequipItemOnWarrior(place, selectedWarrior);
		saveAndRefresh ();
		selectWarrior (selectedWarrior);
        equipUnequipSoundPlayer.play("equipSounds/" + selectedItem.getSoundForEquip());
    }


	/// <summary>
	/// Skill reset items go through a confirm dialog and are consumed only in confirmResetSkills.
	/// Other potions work only in the exploration and fight scenes; a null result from
	/// PotionServices means nothing was used, so no refresh happens.
	/// </summary>
	public void usePotion(Item item){
		if(item.resetSkills){
            potionWillUse = item;
            GameObject confirmDialog = (GameObject)Instantiate(Resources.Load("prefabs/dialogs/ConfirmDialog"));
            confirmDialog.transform.SetParent(GameObject.Find("Canvas").transform);
            confirmDialog.transform.localPosition = new Vector3(0, 50, 0);
            confirmDialog.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            confirmDialog.GetComponent<ConfirmDialog>().load("ARE_YOU_SURE_YOU_WANT_RESET_SKILLS", "CANCEL", "CONFIRM" , confirmResetSkills);
			return;
		}
        if(!SceneManager.GetActiveScene().name.Equals("ExplorationScene") && !SceneManager.GetActiveScene().name.Equals("FightScene")) {
            return;
        }

        string potionUsed = PotionServices.usePotion(item, selectedWarrior, characterPortrait, this.infoContainer);
        if(potionUsed == null) {
            return;
        }

        refreshForSelectedWarrior();
	}

    /// <summary>
    /// Runs only when the dialog is confirmed: resets talent levels, refreshes the view, removes
    /// the stored item from the inventory and reloads the inventory panel.
    /// </summary>
    public void confirmResetSkills() {
        selectedWarrior.reinitializeTalentLevels();
        refreshForSelectedWarrior();
        InventoryService.RemoveItem(potionWillUse.item_id);
        inventoryContainer.reload();
    }


	/// <summary>
	/// Saves player, inventory and team, then reloads the slots; it does not refresh stats or tabs.
	/// </summary>
	public void saveAndRefresh(){
		PlayerModel.Instance.player.Save ();
		PlayerModel.Instance.inventory.Save ();
		PlayerModel.Instance.team.Save ();

		loadEquipment ();
	}

	/// <summary>
	/// All selectors are hidden first, so slots beyond the team size stay hidden; dead warriors
	/// still get a portrait here.
	/// </summary>
	private void loadTeam(){
		foreach(GameObject obj in charSelectorList){
			obj.SetActive(false);
		}

		int index = 0;
		foreach (Warrior warrior in PlayerModel.Instance.team.warriorList) {
			GameObject obj = charSelectorList.ElementAt (index);
			obj.SetActive(true);
			string faceName = warrior.getFaceName();
			obj.GetComponent<Image> ().sprite=SpriteCacheGetter.GetSpriteCache().GetSprite(faceName);
			index++;
		}
	}

	/// <summary>
	/// Stats are computed on a clone, so the calculations cannot alter the real warrior.
	/// </summary>
	public void loadEquipment(){
		Warrior warrior = selectedWarrior.Clone ();
		baseStats = warrior.getBaseStats ();
		equipmentBonus = StatsCalculator.addEquipmentStatsToFighter (new ObjectWithCaract (), warrior.equipement, false);

		charName.text = Strings.Get ( "char_" + warrior.classeId);
		charLevel.text = Strings.Get ( "LEVEL") + " "+warrior.level;
		string imageString = "sprites/fight/characters/char_" + warrior.classeId + "/char_" + warrior.classeId + "_fight_0";
		charImage.GetComponent<Image> ().sprite=SpriteCacheGetter.GetSpriteCache().GetSprite(imageString);

		//for each place, we initialize the place
		foreach (Place place in (Place[]) Enum.GetValues(typeof(Place))) {
			if (place == Place.UNDEFINED) {
				continue;
			}
			ItemOnChar itemOC = TeamService.GetItemAtPlace (place,warrior);
            GameObject obj = getGameObjectForPlace (place);
			// An item id above 0 means the slot is occupied; otherwise the slot's item is cleared
			// so an earlier warrior's item does not stay displayed.
			if(itemOC.itemId > 0){
				Item item = GameModel.Instance.getItem(itemOC.itemId);
				obj.GetComponent<ItemObjectOnChar>().itemOc = itemOC;
				obj.GetComponent<ItemObjectOnChar>().item = item;
                obj.GetComponent<ItemObjectOnChar>().refresh();
                obj.GetComponent<ItemObjectOnChar>().itemObject.GetComponent<RectTransform>().localScale = new Vector2(1.25f, 1.25f);
            }else{
				obj.GetComponent<ItemObjectOnChar>().item = null;
                obj.GetComponent<ItemObjectOnChar>().refresh();
            }

		}

        itemObjectOnCharList.Clear();
        foreach(GameObject go in itemOnPlaceList) {
            ItemObjectOnChar ioc = go.GetComponent<ItemObjectOnChar>();
            if(ioc != null) {
                itemObjectOnCharList.Add(ioc);
            }
        }

    }

	
	/// <summary>
	/// Linear search by place; returns null when no slot object has that place.
	/// </summary>
	public GameObject getGameObjectForPlace(Place p){
		foreach (GameObject obj in itemOnPlaceList) {
			if(obj.GetComponent<ItemObjectOnChar>().place == p){
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Looks up each slot by the object name "Stuff-" plus the place name.
	/// </summary>
	public void unselectAllEquipements(){
		foreach (Place place in (Place[]) Enum.GetValues(typeof(Place))) {
			if (place == Place.UNDEFINED) {
				continue;
			}
			GameObject tmp = GameObject.Find ("Stuff-" + place);
			tmp.GetComponent<ItemObjectOnChar>().isSelected = false;
		}
	}

	/// <summary>
	/// Greys every filter button label; selectButton then whitens the active one.
	/// </summary>
	public void unselectAllTabs(){
		foreach(Button actionButton in filterButtonList){
			Text text = actionButton.GetComponentInChildren<Text> ();
			text.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		}
	}

    /// <summary>
    /// Wraps forward: from tab 2 it returns to tab 0.
    /// </summary>
    public void nextTab() {
        selectedTab++;
        if(selectedTab >= NUMBER_OF_TAB) {
            selectedTab = 0;
        }
        selectTab(selectedTab);
    }
    /// <summary>
    /// Wraps backward: from tab 0 it goes to tab 2.
    /// </summary>
    public void previousTab() {
        selectedTab--;
        if(selectedTab < 0) {
            selectedTab = NUMBER_OF_TAB - 1;
        }
        selectTab(selectedTab);
    }

    public void selectTab(int tab) {
        SoundHelper.Instance.play("button_click");
        loadTab(tab);
    }

    /// <summary>
    /// clearAll must run first because it hides every tab and greys every button; only then is the
    /// chosen tab shown and its button highlighted. The spells tab fills both spells and skills.
    /// </summary>
    public void loadTab (int tab)
	{
        clearAll ();
        selectedTab = tab;
        selectButton (filterButtonList.ElementAt (tab));
        tabList.ElementAt (tab).SetActive (true);
        DevUtils.closeAllTooltips();
        switch (tab) {
		case ITEM_TAB:
			loadItems();
			break;
		case SPELLS_TAB:
			loadSpells();
            loadSkills();
			break;
		case TALENTS_TAB:
			loadTalents();
			break;
		}
	}

	/// <summary>
	/// Unlike loadTab, this leaves selectedTab and the button colours unchanged and only shows the
	/// talent panel.
	/// </summary>
	public void showTalentTree(){
		loadTalents();
		clearAll();
		tabList.ElementAt(TALENTS_TAB).SetActive(true);
	}

	public void selectButton(Button button){
		Text text = button.GetComponentInChildren<Text> ();
		text.color = new Color (1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Hides every spell slot, then fills slots from index 0 with the class's spells followed by
	/// its other form spells, skipping unupgradable ones; unused slots stay hidden. spellList must
	/// be long enough for all shown spells.
	/// </summary>
	public void loadSpells(){
		currentSubPanel = tabList.ElementAt(SPELLS_TAB);

        if(selectedWarrior == null) {
            return;
        }

		foreach (SpellBehaviour spellBehaviour in spellList) {
			spellBehaviour.gameObject.SetActive (false);
		}
			Classe classe = GameModel.Instance.classeList [selectedWarrior.classeId];
			int spellBehaviourIndex = 0;
			foreach (int spellId in classe.spellList) {
				Spell spell = GameModel.Instance.spellList.ElementAt (spellId);
				//we don't load spell
				if (spell.unupgradableSpell) {
					continue;
				}

				SpellBehaviour spellBehaviour = spellList [spellBehaviourIndex];
				spellBehaviour.gameObject.SetActive (true);
                // A fresh CharInFight wraps the warrior so spell display code built for fights can
                // read its values outside a fight.
                CharInFight charInFight = new CharInFight();
                charInFight.warrior = selectedWarrior;
                spellBehaviour.loadSpellForLauncher(spell.spellId, charInFight);

                    spellBehaviour.spellDetailContainer.GetComponent<SpellDetailContainer>().LoadSpell(spell, selectedWarrior);

                spellBehaviourIndex++;
			}

            if(classe.otherFormSpellList != null && classe.otherFormSpellList.Count > 0) {
                foreach(int spellId in classe.otherFormSpellList) {
                    Spell spell = GameModel.Instance.spellList.ElementAt(spellId);
                    //we don't load spell
                    if(spell.unupgradableSpell) {
                        continue;
                    }

                    SpellBehaviour spellBehaviour = spellList[spellBehaviourIndex];
                    spellBehaviour.gameObject.SetActive(true);
                    CharInFight charInFight = new CharInFight();
                    charInFight.warrior = selectedWarrior;
                    spellBehaviour.loadSpellForLauncher(spell.spellId, charInFight);
                    spellBehaviour.spellDetailContainer.GetComponent<SpellDetailContainer>().LoadSpell(spell, selectedWarrior);

                    spellBehaviourIndex++;
                }

            }
    }

    public void loadSkills() {
        currentSubPanel = tabList.ElementAt(SPELLS_TAB);
        currentSubPanel.transform.SetParent( panel.transform);
        currentSubPanel.transform.localScale = new Vector3(1, 1, 1);

        Classe classe = GameModel.Instance.classeList[selectedWarrior.classeId];
        // Always reads the first three entries of the class skill list into the three skill
        // widgets.
        for(int index = 0; index < 3; index++) {
            Skill skill = GameModel.Instance.skillList.ElementAt(classe.skillList[index]);
            skillList.ElementAt(index).load(skill, selectedWarrior);

        }

    }

    public void loadTalents() {
        //clear all talent on selectedWarrior who will be deleted by migration
        selectedWarrior.checkIfWeNeedToMigrate();
        talentPanel.loadTalentTree();

    }

    public void loadItems ()
	{
        currentSubPanel = tabList.ElementAt(ITEM_TAB);
        // panel comes from the object lookup in Start; without it the item tab is left empty.
        if (panel == null)
			return;
		currentSubPanel.transform.SetParent (panel.transform);
		currentSubPanel.transform.localScale = new Vector3 (1, 1, 1);
		currentSubPanel.GetComponent<InventoryContainer> ().initialized (this.panel, false, true, ItemInScene.EQUIP);
    }


	private void clearAll(){

        unselectAllTabs();
		foreach(GameObject cat in tabList){
			cat.SetActive(false);
		}
	}

	/// <summary>
	/// Position is taken in the alive list; selectCharAtIndex wraps it, so stepping back from the
	/// first warrior selects the last.
	/// </summary>
	public void selectPreviousChar(){
		int index = PlayerModel.Instance.team.getAliveWarriorList ().IndexOf(selectedWarrior);
		selectCharAtIndex(index - 1);
	}
	
	public void selectNextChar(){
		int index = PlayerModel.Instance.team.getAliveWarriorList ().IndexOf(selectedWarrior);
		selectCharAtIndex(index + 1);
	}

	/// <summary>
	/// Wraps by one list length in either direction. Example: with 4 alive warriors, -1 becomes 3
	/// and 4 becomes 0. At least one alive warrior is required.
	/// </summary>
	public void selectCharAtIndex(int index){
		int allCharNumber = PlayerModel.Instance.team.getAliveWarriorList ().Count ();
		if(index>=allCharNumber){
			index-=allCharNumber;
		}		
		if(index<0){
			index+=allCharNumber;
		}

		selectWarrior (PlayerModel.Instance.team.getAliveWarriorList ().ElementAt (index));
	}

    /// <summary>
    /// Mobile screens use scale 0.75 centred, and spell detail popups are enlarged to 1.4.
    /// </summary>
    public void adaptInventoryForMobile() {
        GetComponent<RectTransform>().localScale = new Vector2(.75f, .75f);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

        foreach(SpellBehaviour spellBehaviour in spellList) {
            spellBehaviour.spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector2(1.4f, 1.4f);
            spellBehaviour.spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1.3f, -175f);
        }
    }

    /// <summary>
    /// Desktop uses scale 0.65 raised by 20 units, with spell detail popups at normal size.
    /// </summary>
    public void setInventoryDefaultPosition() {
        GetComponent<RectTransform>().localScale = new Vector2(.65f, .65f);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 20f);
        foreach(SpellBehaviour spellBehaviour in spellList) {
            spellBehaviour.spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            spellBehaviour.spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2f, -147f);
        }
    }
}
