/*
 * A playable character's object in a fight. It wraps a Warrior, keeps the displayed sprite matched
 * to the warrior's class, skin and form on every LateUpdate, and runs the turn display of its
 * three own spells and the shared support spell bar. loadWithWarrior sets the warrior, position
 * and spells; Start and Update call initializeSpells until it has run once. During the character's
 * turn, game pad direction presses move a preselection index over six slots: 0–2 are this
 * character's spells and 3–5 are the support bar, and locked slots are skipped. Fighter queries
 * about resources, effects and identity are answered from the warrior's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CharInFight : Fighter
{
    /// <summary>
    /// Indexed 0 to 2 by tooltip placement and preselection, so at least three entries are
    /// expected.
    /// </summary>
    public List<GameObject> spellList;

    public GameObject turnCircle;
    
    public int classeId;
    
    public Warrior warrior { get; set; }
    
    /// <summary>
    /// False until initializeSpells runs; Update keeps calling that method while this is false.
    /// </summary>
    bool spellsInitialized;

    /// <summary>
    /// Index over six slots: values 0–2 index spellList, and values 3–5 index the support
    /// container's list at the value minus 3.
    /// </summary>
    int currentPreselectedSpell = 0;

    public Animator spellIconAnimator;

    /// <summary>
    /// While true, hideSpells returns early and selectForTurn shows the spells after a 0.1 s delay
    /// and then clears this flag.
    /// </summary>
    public bool hasJustSwitchPosition;


    // Use this for initialization
    void Start()
    {
        base.Start();
       
       // Tooltips are placed for the platform before the warrior check, so they are set even when
       // no warrior has been loaded yet.
       if(DevUtils.isMobile()) {
            adaptSpellsTooltipsForMobile();
       } else {
            setSpellsTooltipsDefaultPosition();
       }
        
        
        if (warrior == null)
        {
            return;
        }
        initializeSpells();
    }

    new void Update()
    {
        base.Update();
        if (!spellsInitialized)
        {
            initializeSpells();
        }
        
    }

    new void LateUpdate()
    {
        base.LateUpdate();

        // A dead character only shows its death state; game pad handling, the turn circle and
        // sprite swapping are all skipped.
        if (isDead)
        {
            displayDeath();
            return;
        }

        if (FightModel.Instance.fightMain != null && FightModel.Instance.fightMain.fightIsOver) {
            return;
        }

        // Game pad cycling runs every frame but returns early unless it is this character's turn.
        HandleGamePadSupport();

		// While a target is being chosen the turn circle is hidden; otherwise it follows hisTurn.
		if(targetType != TargetType.NONE) {
			turnCircle.SetActive(false);
		} else {
			turnCircle.SetActive(hisTurn);
		}

        // The own spell icons are hidden on every frame while the dialog box is shown.
        if (dialogBox.gameObject.activeSelf) {
            // hide too much when hiit
            smoothHideSpell();
        }

        string spriteName = string.Empty;

        if(charSprite.sprite != null) {
            spriteName = charSprite.sprite.name;
        }
        
        if (spriteName == null || warrior == null) {
            return;
        }
        
        // Animator frames carry a "char_" class prefix; when that prefix names another class or
        // the name lacks this warrior's skin text, the sprite is replaced by this class's own
        // version. Exactly one character after "char_" is read as the old class. Example: classeId
        // 3, second form, sprite "char_1_anim_back": "char_1" becomes "char_3_2", giving
        // "char_3_2_anim_back", loaded from "sprites/fight/characters/char_3/" followed by the
        // skin text and that name.
        if (spriteName.Contains("char_"))
        {
            if (!spriteName.Contains("char_" + classeId) || !spriteName.Contains(warrior.getSkinString()))
            {
                int index = spriteName.IndexOf("char_") + "char_".Length;
                string classId = spriteName.Substring(index, 1);
                string ajoutFight2 = string.Empty;

                // The "_2" suffix is added only in second form and only for frame names that
                // isSpriteNeedForm2 accepts.
                if (warrior != null && warrior.isInSecondForm() && isSpriteNeedForm2(spriteName))
                {
                    ajoutFight2 = "_2";
                }

                spriteName = charSprite.sprite.name.Replace("char_" + classId, "char_" + classeId + ajoutFight2);
                string path = "sprites/fight/characters/char_" + classeId + "/" + warrior.getSkinString() + spriteName;

                Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(path);

                if (sprite == null) {
                    Debug.Log("Sprite null : " + path);
                }

                // Assigned even when the cache returned null, which leaves the character with no
                // sprite.
                charSprite.sprite = sprite;
            }
        }

        // During a spell animation, the suffix is added to the current sprite name and that
        // variant is shown if the cache has it; otherwise the sprite chosen above stays.
        if (spellAnimation != null && spellAnimation.suffixAnim != null) {
            spriteName = spriteName + "_" + spellAnimation.suffixAnim;
            string pathAnimation = "sprites/fight/characters/char_" + classeId + "/" + warrior.getSkinString() + spriteName;
            
            oldSprite = SpriteCacheGetter.GetSpriteCache().GetSprite(pathAnimation);

            if (oldSprite == null) {
                Debug.Log("can't fin sprite : " + pathAnimation);
            } else {
                charSprite.sprite = oldSprite;
            }
        }

        // The shadow copies whatever sprite was finally chosen this frame, including an animation
        // variant.
        realShadow.sprite = charSprite.sprite;
    }

    /// <summary>
    /// Mobile layout: the tooltips of spells 0–2 go to x 3.43 and y −1.65, 0 and 1.65 at scale
    /// 0.025, against x 3, y ±1.3 and scale 0.02 in the default layout below.
    /// </summary>
    public void adaptSpellsTooltipsForMobile() {
        spellList.ElementAt<GameObject>(0).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(3.43f, -1.65f);
        spellList.ElementAt<GameObject>(0).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector3(0.025f, 0.025f, 0f);
        spellList.ElementAt<GameObject>(1).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(3.43f, 0);
        spellList.ElementAt<GameObject>(1).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector3(0.025f, 0.025f, 0f);
        spellList.ElementAt<GameObject>(2).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(3.43f, 1.65f);
        spellList.ElementAt<GameObject>(2).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector3(0.025f, 0.025f, 0f);
    }

    public void setSpellsTooltipsDefaultPosition() {
        spellList.ElementAt<GameObject>(0).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(3f, -1.3f);
        spellList.ElementAt<GameObject>(0).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector3(0.02f, 0.02f, 0f);
        spellList.ElementAt<GameObject>(1).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(3, 0);
        spellList.ElementAt<GameObject>(1).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector3(0.02f, 0.02f, 0f);
        spellList.ElementAt<GameObject>(2).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(3f, 1.3f);
        spellList.ElementAt<GameObject>(2).GetComponent<SpellBehaviour>().spellDetailContainer.GetComponent<RectTransform>().localScale = new Vector3(0.02f, 0.02f, 0f);
    }

    /// <summary>
    /// Only back, hitted and fight frames have a second-form variant; other frames keep their plain
    /// name.
    /// </summary>
    public bool isSpriteNeedForm2(string spriteName) {
        return spriteName.Contains("_anim_back") || spriteName.Contains("_anim_hitted") || spriteName.Contains("_fight");
    }

    /// <summary>
    /// Returns when a spell is already selected, when a popup with focus is open, or when it is not
    /// this character's turn. Up or left moves to the previous slot, down or right to the next, and
    /// both can happen in the same frame.
    /// </summary>
    public void HandleGamePadSupport() {

        if(FightModel.Instance.fightMain != null && FightModel.Instance.fightMain.selectedSpell != null) {
            return;
        }

        if (RaycastDetector.isAnyPopupWithFocusOpened()) {
            return;
        }
        
        if(!hisTurn) {
            return;
        }

        if (PlayerBindings.Instance.bindings.move.Up.WasPressed || PlayerBindings.Instance.bindings.move.Left.WasPressed) {
            presSelectPreviousSpell();
        }

		if (PlayerBindings.Instance.bindings.move.Down.WasPressed || PlayerBindings.Instance.bindings.move.Right.WasPressed) {
            preSelectNextSpell();
        }
    }

    public void resetCurrentSelectedSpell() {
        currentPreselectedSpell = 0;
    }

    /// <summary>
    /// Steps back once, then keeps stepping while the slot it reached is locked, so the next
    /// unlocked slot backwards gets the outline.
    /// </summary>
    public void presSelectPreviousSpell() {
        
            decreaseCurrentSelectedSpell();
            while (isSpellLocked(currentPreselectedSpell)) {
                decreaseCurrentSelectedSpell();
            }
            
            displayPreSelectedSpell();
    }

    /// <summary>
    /// Wraps below 0 to 5, so the slot before the first own spell is the last support spell.
    /// </summary>
    void decreaseCurrentSelectedSpell() {
        currentPreselectedSpell--;
        if (currentPreselectedSpell < 0) {
            currentPreselectedSpell = 5;
        }
    }

    /// <summary>
    /// Steps forward once, then past any locked slots, and then redraws the outline.
    /// </summary>
    public void preSelectNextSpell() {
        
            increaseCurrentSelectedSpell();
            while (isSpellLocked(currentPreselectedSpell)) {
                increaseCurrentSelectedSpell();
            }
            
            displayPreSelectedSpell();
    }

    /// <summary>
    /// Wraps above 5 back to 0; for example, going from 2 to 3 moves from the last own spell to the
    /// first support spell.
    /// </summary>
    public void increaseCurrentSelectedSpell() {
        currentPreselectedSpell++;
        if(currentPreselectedSpell > 5) {
            currentPreselectedSpell = 0;
        }   
    }

    /// <summary>
    /// Slots below 3 read the own spell's lock flag; slots 3–5 read the support list at the index
    /// minus 3, so slot 4 checks support entry 1.
    /// </summary>
    public bool isSpellLocked(int spellNumber) {
        if (currentPreselectedSpell < 3) {
            return spellList.ElementAt<GameObject>(currentPreselectedSpell).GetComponent<SpellBehaviour>().isLocked;
        } else {
            return FightModel.Instance.fightMain.supportSpellContainer.spellSupportList.ElementAt<SpellBehaviour>(currentPreselectedSpell - 3).isLocked;
        }
    }

    /// <summary>
    /// Clears the outline on every own and support spell first, so only the current slot is left
    /// marked.
    /// </summary>
    public void displayPreSelectedSpell() {
        // remove all preselection outline
        foreach(GameObject spell in spellList) {
            spell.GetComponent<SpellBehaviour>().removePreselection();
        }

        foreach(SpellBehaviour spell in FightModel.Instance.fightMain.supportSpellContainer.spellSupportList) {
            spell.removePreselection();
        }

        if(currentPreselectedSpell < 3) {
            spellList.ElementAt<GameObject>(currentPreselectedSpell).GetComponent<SpellBehaviour>().preSelect();
        } else {
            FightModel.Instance.fightMain.supportSpellContainer.spellSupportList.ElementAt<SpellBehaviour>(currentPreselectedSpell - 3).preSelect();
        }
        
    }

    /// <summary>
    /// Two characters are equal when they stand at the same position, whatever their warriors;
    /// GetHashCode returns that position to stay consistent with this.
    /// </summary>
    public override bool Equals(System.Object obj)
    {

        //Check for null
        if (obj == null)
            return false;

        return obj is CharInFight && position == ((CharInFight)obj).position;
    }

    public override int GetHashCode() {
        return position;
    }

    public override ObjectWithCaract getFighter()
    {
        return warrior;
    }

    public override bool isAMonster()
    {
        return false;
    }
    
    public override bool isAnObstacle()
    {
        return false;
    }

    public override bool has2Form()
    {
        return warrior.getClasse().has2form();
    }

    public override List<int> getSpellIdList()
    {
        return warrior.getClasse().spellList;
    }

    /// <summary>
    /// spellId is used as an index into GameModel's spell list, so ids must match list positions.
    /// </summary>
    public override int getEffectLevel(int spellId)
    {
        Spell spell = GameModel.Instance.spellList.ElementAt<Spell>(spellId);
        return spell.getEffectLevel(warrior);
    }

    public override int getId()
    {
        return warrior.getClasse().classeId;
    }

    public override string getFaceName()
    {
        return warrior.getFaceName();
    }

    /// <summary>
    /// Built from the class id; for example, class 2 gives "char_2".
    /// </summary>
    public override string getNameKey() {
        return "char_" + warrior.getClasse().classeId;
    }

    void OnMouseDown()
    {
        PointerDown();
    }

    /// <summary>
    /// A null warrior hides the object and stops here. A living warrior makes it active, while a
    /// warrior with no life leaves the active state as it is. The class id, position and spells are
    /// then taken from the warrior, the sliders are refreshed, and effects tied to position or form
    /// are recalculated.
    /// </summary>
    public void loadWithWarrior(Warrior warrior)
    {
        this.warrior = warrior;
        if (warrior == null)
        {
            this.gameObject.SetActive(false);
            return;
        } else if(warrior.life > 0) {
            this.gameObject.SetActive(true);
        }

        generateTurnPositionValue(0);


        classeId = warrior.classeId;
        unselect();
        position = warrior.position;
                       
        initializeSpells();

        refreshSliders();

        this.warrior.refreshEffectsLinkedToPositionOrForm();
        
    }

    /// <summary>
    /// Pairs slot i of spellList with the i-th id from warrior.GetSpells(). A null slot still
    /// advances i, so later slots keep their index. With no warrior nothing is loaded but the flag
    /// is still set, so Update stops calling this until loadWithWarrior calls it again.
    /// </summary>
    public void initializeSpells() {
        int i = 0;
        foreach (GameObject spellImage in spellList)
        {            
            if(spellImage != null && spellImage.GetComponent<SpellBehaviour>() != null && warrior != null) {
                int spellId = warrior.GetSpells().ElementAt(i);
                spellImage.GetComponent<SpellBehaviour>().loadSpellForLauncher(spellId, this);
                spellImage.GetComponent<SpellBehaviour>().initialParent = gameObject.transform;
                spellImage.GetComponent<SpellBehaviour>().unselect();
            }
            i++;
        }

        spellsInitialized = true;
    }

    /// <summary>
    /// Hides the spells both right away and through the hide animation while a dialog is open.
    /// </summary>
    public override void openDialogCalled() {
        smoothHideSpell();
        hideSpells();
    }

    /// <summary>
    /// The spells come back only if the current launcher is a character of this same class; with no
    /// launcher nothing happens.
    /// </summary>
    public override void closeDialogCalled() {
        if(FightModel.Instance.fightMain.launcher == null) {
            return;
        }

        if(FightModel.Instance.fightMain.launcher.GetComponent<CharInFight>() != null && FightModel.Instance.fightMain.launcher.GetComponent<CharInFight>().warrior.getClasse().classeId.Equals(warrior.getClasse().classeId)) {
            showSpells();
        }
    }

    public override Animator getAnimator()
    {
        return GetComponent<Animator>();
    }
    
    /// <summary>
    /// Spells are reloaded after the switch so the slots match the warrior's spells, then the info
    /// panel is reloaded for this character.
    /// </summary>
    public void switchForm()
    {
        warrior.switchForm();
        initializeSpells();

        FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(this);
    }

    /// <summary>
    /// A dead fighter gets no turn flag, spells or circle, but with a game pad slot 0 is still
    /// preselected. After a position switch, showSpells is started through Invoke by its name 0.1 s
    /// later, so renaming that method would break that call.
    /// </summary>
    public override void selectForTurn()
    {
        if (getFighter().life > 0) {
            hisTurn = true;
                if (hasJustSwitchPosition) {
                    spellIconAnimator.enabled = true;
                    Invoke("showSpells", 0.1f);
                    hasJustSwitchPosition = false;
                } else {
                    showSpells();
                }                              

            turnCircle.SetActive(true);
        }

        if(DevUtils.hasAGamePad()) {
            // by default : first is selected
            currentPreselectedSpell = 0;
            spellList.ElementAt<GameObject>(currentPreselectedSpell).GetComponent<SpellBehaviour>().preSelect();            
        }
    }

    /// <summary>
    /// Does nothing while any dialog is open. Otherwise it sets hisTurn, activates and unselects
    /// the own spells, plays the "show" animation, and loads and shows the support bar for this
    /// character.
    /// </summary>
    public void showSpells() {
        if(FightModel.Instance.hasAnyDialogOpen()) {
            return;
        }

        Debug.Log("### SHOW SPELLS " + gameObject.name + " ### " + System.DateTime.Now);

        hisTurn = true;
        foreach (GameObject spell in spellList)
        {
            spell.SetActive(true);
            spell.GetComponent<SpellBehaviour>().unselect();
        }
        spellIconAnimator.enabled = true;
        spellIconAnimator.SetTrigger("show");

        FightModel.Instance.fightMain.supportSpellContainer.loadSupportSpellForCharInFight(this);
        FightModel.Instance.fightMain.supportSpellContainer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only plays the hide animation; the spell objects, support bar and turn state stay as they
    /// are, unlike in hideSpells.
    /// </summary>
    public void hideCharSpells() {

        spellIconAnimator.enabled = true;
        spellIconAnimator.SetTrigger("hide");
    }

    /// <summary>
    /// Ends the visible turn: deactivates the spells and the support bar, plays "hide", and clears
    /// hisTurn and the turn circle, except right after a position switch.
    /// </summary>
    public override void hideSpells() {
        if(hasJustSwitchPosition) {
            // we don't close, we display change class directly
            return;
        }

        foreach (GameObject spell in spellList)
        {
            spell.SetActive(false);
        }
        spellIconAnimator.enabled = true;
        spellIconAnimator.SetTrigger("hide");

        FightModel.Instance.fightMain.supportSpellContainer.gameObject.SetActive(false);
        hisTurn = false;

        turnCircle.SetActive(false);
    }

    /// <summary>
    /// Only deactivates the own spell objects, with no animation, support bar or turn change.
    /// </summary>
    public void smoothHideSpell() {
        foreach (GameObject spell in spellList)
        {
            spell.SetActive(false);
        }        
    }


    /// <summary>
    /// Clears the selection on own spells and on the support bar, but leaves the outline shown by
    /// displayPreSelectedSpell.
    /// </summary>
    public void unselectAllSpells()
    {
        foreach (GameObject spell in spellList)
        {
            spell.GetComponent<SpellBehaviour>().unselect();
        }

        FightModel.Instance.fightMain.supportSpellContainer.unselectAll();
    }

    public override void unselect()
    {
        hisTurn = false;
        turnCircle.SetActive(false);
    }

    /// <summary>
    /// Hides the spell icons by animation and opens the potion panel loaded for this character;
    /// hidePotionsPanel(true) brings the spells back through showSpells.
    /// </summary>
    public void showPotionsPanel()
    {        
        FightModel.Instance.fightMain.potionHelp.SetActive(false);
        hideCharSpells();
        FightModel.Instance.fightMain.potionsPanel.loadForCharInFight(this);
        FightModel.Instance.fightMain.potionsPanel.reload();   
        FightModel.Instance.fightMain.potionsPanel.gameObject.SetActive(true);
    }

    public void hidePotionsPanel(bool andReopenSpell) {
        if(andReopenSpell) {
            showSpells();
        }        
        FightModel.Instance.fightMain.potionsPanel.gameObject.SetActive(false);
    }
       

    public bool canLaunchSpell(Spell spell) {
        return getMessageErrorNotEnoughResources(spell) == null;
    }

    /// <summary>
    /// Returns null when the spell can be cast; otherwise it returns a key for the first failed
    /// check, in this order: life, mana, silence with a mana cost, silence with a life cost,
    /// stamina. An effect that removes the cost of the next attack skips every check. Example: 10
    /// life against a life cost of 15 gives NOT_ENOUGH_LIFE even if mana is also short.
    /// </summary>
    public string getMessageErrorNotEnoughResources(Spell spell) {
        if (getEffectManager().hasSomethingToRemoveCostOfNextAttack()) {
            return null;
        }

        if (warrior.life < spell.getLifeCost(getFighter().talentLevelList))
        {
            return "NOT_ENOUGH_LIFE";
        }
        else if (warrior.mana < spell.getManaCost(getFighter().talentLevelList))
        {
            return "NOT_ENOUGH_MANA";
        }
        else if (warrior.effectManager.isSilenced() && spell.getManaCost(getFighter().talentLevelList) > 0)
        {
            return "AFFECTED_BY_SILENCE";
        }
        else if (warrior.effectManager.isSilenced() && spell.getLifeCost(getFighter().talentLevelList) > 0)
        {
            return "AFFECTED_BY_SILENCE";
        }
        else if (warrior.stamina < spell.getStaminaCost(getFighter().talentLevelList))
        {
            return "NOT_ENOUGH_STAMINA";
        }

        return null;
    }

    /// <summary>
    /// With no warrior, a new EffectManager is returned on each call, so nothing done to it is
    /// kept.
    /// </summary>
    public override EffectManager getEffectManager() {
        if (warrior == null) {
            return new EffectManager();
        }
        return warrior.effectManager;
    }

    public override void refreshStats() {
        if (warrior != null) {
            warrior.refreshStatsWithFilter(true);
        }
    }

    /// <summary>
    /// classeId is used directly as an index into the game's class list.
    /// </summary>
    public override List<CustomSound> getCustomSound() {
        return GameModel.Instance.classeList.ElementAt<Classe>(classeId).customSoundList;
    }

    public override List<int> getEffectResistanceList() {
        return warrior.getResistanceList();
    }

    public override bool canApplyEffect(Effect effect) {
        if (warrior == null) {
            return false;
        }

        return warrior.canApplyEffect(effect);
    }

    public override void reviveCalled()
    {
        Debug.Log("not implemented for characters");
    }
}
