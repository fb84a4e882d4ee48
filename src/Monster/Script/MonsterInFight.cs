/*
 * Drives one monster on the fight board as a Fighter, showing it on screen and keeping its own
 * stats and effects. initialize must run first. It makes a private copy of the monster template,
 * found by index in GameModel.Instance.monsterList. It then sets the board position, optionally
 * joins the turn list, and sizes the sprite and shadow. It builds an EffectManager whose event key
 * triggers refreshStats, and adds effects that depend on the dungeon. Each LateUpdate then shows
 * death, keeps the sprite consistent with this monster or a linked character, and greys the
 * monster out while others protect it. Hovering lights up those protectors, and the Fighter
 * overrides answer from the private copy or from the template.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;
using System.Linq;
public class MonsterInFight:Fighter {
    public int monsterId;
    /// <summary>
    /// Set by initializeFromSizeAndType itself, so sizing runs once whether initialize or
    /// LateUpdate reaches it first.
    /// </summary>
    private bool sizeInitialized =false;

    public Image lineOfSightImage;
    public Image protectorImage;
    /// <summary>
    /// Board positions of the monsters protecting this one, compared against each monster's
    /// position; when it is not empty the monster is drawn greyed with its line-of-sight image
    /// shown.
    /// </summary>
    public List<int> listOfMonsterWhichProtectHim = new List<int>();
    /// <summary>
    /// Placeholder with no resistances; initialize replaces it with one built from the monster's
    /// resistance list.
    /// </summary>
    public EffectManager effectManager = new EffectManager(null, null);

    public MonsterInFight ()
    {

    }

    /// <summary>
    /// Per-instance copy, so buffs and stat changes never touch the shared template in monsterList.
    /// </summary>
    public Monster monster{get;set;}


    // Use this for initialization
    void Start () {
        base.Start();
    }
    
	// Update is called once per frame
	void Update () {
        base.Update();
    }

    

    /// <summary>
    /// Runs after the base LateUpdate so the sprite set by this frame's animation can be overridden
    /// before drawing.
    /// </summary>
    void LateUpdate()
    {
        base.LateUpdate();
        if (!sizeInitialized) {
            initializeFromSizeAndType();
        }

        // Dead monsters only play their death display and skip all sprite and protection updates.
        if (isDead) {
            displayDeath();
            return;
        }

	    if (FightModel.Instance.fightMain != null && FightModel.Instance.fightMain.fightIsOver) { // for monster who are dead but that don't have death animation
		    return;
	    }
        if (!sizeInitialized) {
            Debug.Log("change size");
            initializeFromSizeAndType();
        }

        // Fallback when initialize was never called; monsterId is used as an index, so the list
        // order must match monster ids.
        if (monster == null) {
            monster = GameModel.Instance.monsterList.ElementAt(monsterId).Clone();
        }

        adaptSpriteForCharacter();

        // The shadow copies the current frame so it follows the animation.
        if (charSprite.sprite != null) {
            realShadow.sprite = charSprite.sprite;
        }
        checkIfMonsterIsProtected();
    }

    /// <summary>
    /// Must run after the Animator has set this frame's sprite, and needs monster to be set. A
    /// sprite with no name leaves spriteName empty, so none of the swaps below happen.
    /// </summary>
    public void adaptSpriteForCharacter() {
        // adapt the sprites of monster if a character is linked to it
        // replace the monster with his animation by the character animation
        // we check if character is in it because of need only to adapt at first in lateUpdate outside animation (attak, etc)
        string spriteName = string.Empty;
        if (charSprite.sprite != null) {
            spriteName = charSprite.sprite.name;
        }
        // A monster sprite drawn from another monster's folder is swapped for the matching frame
        // of this monster.
        if (spriteName.Contains("monster_") && !spriteName.Contains("monster_" + monsterId)) {
            string newSpritePath = SpriteReplacer.getNewSpritePath(spriteName, monsterId);
            oldSprite = SpriteCacheGetter.GetSpriteCache().GetSprite(newSpritePath);
            charSprite.sprite = oldSprite;
        }
        if (monster.linkedToChar != 0) {
            if (spriteName.Contains("char_") && !spriteName.Contains("char_" + monster.linkedToChar)) {
                // Only the single character after "char_" is read as the old tag. For example,
                // "char_3_attack" with linkedToChar 5 gives
                // "sprites/fight/characters/char_5/char_5_attack".
                int startIndex = spriteName.IndexOf("char_") + "char_".Length;
                string previousMonsterTag = spriteName.Substring(startIndex, 1);
                string spritePath = "sprites/fight/characters/char_" + monster.linkedToChar + "/" + charSprite.sprite.name.Replace("char_" + previousMonsterTag, "char_" + monster.linkedToChar);
                charSprite.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spritePath);
            }
            
            Quaternion rotation = charSprite.GetComponent<RectTransform>().localRotation;
            Quaternion shadowRotation = realShadow.GetComponent<RectTransform>().rotation;
            // Linked characters are turned to face the other way, while their shadow keeps a y
            // rotation of 0.
            charSprite.GetComponent<RectTransform>().localRotation = Quaternion.Euler(rotation.eulerAngles.x, 180f, rotation.eulerAngles.z);
            realShadow.GetComponent<RectTransform>().localRotation = Quaternion.Euler(shadowRotation.eulerAngles.x, 0f, shadowRotation.eulerAngles.z);
            // During a spell animation with a suffix, the suffixed frame is loaded from the
            // fight's image cache. If it is missing, the message is logged and the current sprite
            // is kept.
            if (spellAnimation != null && spellAnimation.suffixAnim != null) {
                spriteName = spriteName + "_" + spellAnimation.suffixAnim;
                string spriteAnim = "sprites/fight/characters/char_" + monster.linkedToChar + "/" + spriteName;
                oldSprite = FightModel.Instance.fightMain.imageCaching.GetSprite(spriteAnim);
                if (oldSprite == null) {
                    Debug.Log("can't fin sprite : " + spriteAnim);
                }
                else {
                    charSprite.sprite = oldSprite;
                }
            }
        }
        else {
            // Monsters not linked to a character are reset to no rotation.
            charSprite.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0, 0);
        }

    }

    /// <summary>
    /// Called every LateUpdate, so color and line-of-sight follow the protector list as soon as it
    /// changes.
    /// </summary>
    public void checkIfMonsterIsProtected() {
        if (listOfMonsterWhichProtectHim.Count > 0) {
            charSprite.color = new Color(.5f, .5f, .5f, 1);
            lineOfSightImage.gameObject.SetActive(true);


        } else {
            charSprite.color = new Color(1, 1, 1, 1);
            lineOfSightImage.gameObject.SetActive(false);
        }
    }

    public void OnMouseUp() {
        PointerDown();
    }

    /// <summary>
    /// Protector markers are shown only while the fight allows interaction.
    /// </summary>
    public void OnMouseEnter() {
        base.OnMouseEnter();
        if (!FightModel.Instance.canInteract()) {
            return;
        }
        if (listOfMonsterWhichProtectHim.Count > 0) {
            foreach (GameObject go in FightModel.Instance.fightMain.monsterObjectList) {
                MonsterInFight mif = go.GetComponent<MonsterInFight>();
                if (listOfMonsterWhichProtectHim.Contains(mif.position)) {
                    mif.showIsProtector();
                }
            }
        }
    }

    /// <summary>
    /// Hides markers without the interaction check, so markers shown earlier are always cleared on
    /// exit.
    /// </summary>
    public void OnMouseExit() {
        base.OnMouseExit();
        if (listOfMonsterWhichProtectHim.Count > 0) {
            foreach (GameObject go in FightModel.Instance.fightMain.monsterObjectList) {
                MonsterInFight mif = go.GetComponent<MonsterInFight>();
                if (listOfMonsterWhichProtectHim.Contains(mif.position)) {
                    mif.hideIsProtector();
                }
            }
        }
    }

    /// <summary>
    /// Sizes sprite and shadow from the template's width and height, with 200 as the base. For
    /// example, width 300 and height 200 give a sprite scale of (1.5, 1) and a shadow sizeDelta of
    /// (3, 2). Positions for the shadow and the health sliders are then picked by height band, with
    /// per-monster adjustments. Finally it picks an animator controller: the character one for
    /// linked monsters, the monster one otherwise.
    /// </summary>
    private void initializeFromSizeAndType() {
        // Set first so a later LateUpdate does not size again.
        sizeInitialized = true;
        Monster refMonster = GameModel.Instance.monsterList.ElementAt(monsterId);
        RectTransform realShadowRT = realShadow.rectTransform;
        if (refMonster.height != 200 || refMonster.width != 200) {
            charSprite.transform.localScale = new Vector3(((float)refMonster.width) / 200, ((float)refMonster.height) / 200, 0);
            realShadow.GetComponent<RectTransform>().sizeDelta = new Vector2 ((float)refMonster.width/ 100, (float)refMonster.height / 100);
        }
        else {
            charSprite.transform.localScale = new Vector3(1, 1, 0);
            realShadow.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 2);
        }
        if (refMonster.height > 250) {
            realShadowRT.localPosition = new Vector2(.15f, -1.7f);
            slidersContainer.transform.localPosition = new Vector2(0, 1.17f);
            if (refMonster.monsterId == 34) {
                realShadowRT.localPosition = new Vector2(.15f, -1.6f);
                slidersContainer.transform.localPosition = new Vector2(0, 1.15f);
            }
            if (refMonster.monsterId == 35) {
                slidersContainer.transform.localPosition = new Vector2(0, 1.9f);
            }
            if (refMonster.monsterId == 27) { // ant queen 
                realShadowRT.localPosition = new Vector2(.12f, -1.6f);
                slidersContainer.transform.localPosition = new Vector2(0, .8f);
            }
            if (refMonster.monsterId == 15 || refMonster.monsterId == 24) {
                // Keeps the shadow's current x and changes only its height.
                realShadowRT.localPosition = new Vector2(realShadowRT.anchoredPosition.x, -1.45f);
                slidersContainer.transform.localPosition = new Vector2(0, .6f);
            }
        }
        else if (refMonster.height > 200) {
            slidersContainer.transform.localPosition = new Vector2(0, .6f);
        }
        else {
            if (refMonster.width >= 250) {
                slidersContainer.transform.localPosition = new Vector2(0, .8f);
            }
            else {
                slidersContainer.transform.localPosition = new Vector2(0, .6f);
            }
            realShadowRT.localPosition = new Vector2(0.08f, -1.365f);
            if (refMonster.monsterId == 25) {
                slidersContainer.transform.localPosition = new Vector2(0, 1.1f);
            }
            if (refMonster.monsterId == 28) {
                realShadowRT.localPosition = new Vector2(realShadowRT.anchoredPosition.x, -1.25f);
                slidersContainer.transform.localPosition = new Vector2(0, .6f);
            }
            if (refMonster.monsterId == 33) {
                realShadowRT.localPosition = new Vector2(realShadowRT.anchoredPosition.x, -1.3f);
                slidersContainer.transform.localPosition = new Vector2(0, 1.1f);
            }
        }

        charSprite.sprite = charSprite.sprite;
        if (refMonster.linkedToChar != 0) {
            gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("animations/char_animator") as RuntimeAnimatorController;
            GetComponent<Animator>().runtimeAnimatorController = Resources.Load("animations/char_animator") as RuntimeAnimatorController;
        }
        else {


            gameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("animations/monster_animator") as RuntimeAnimatorController;
        }
    }

    /// <summary>
    /// The order matters: position is set before the event key and ReloadInitialPosition use it,
    /// and stats are refreshed before the sliders are drawn.
    /// </summary>
    public void initialize(MonsterInPosition mip, bool addInTurnList) {
        this.monsterId = mip.monsterId;
        // A LitJson round trip builds a copy of the template that shares no objects with it.
        this.monster = JsonMapper.ToObject<Monster>(JsonMapper.ToJson(GameModel.Instance.monsterList.ElementAt(monsterId)));
        // Applies the stats of whatever effects the current manager holds to the fresh copy before
        // fight setup.
        StatsCalculator.addEffectStatsToFighter(this.monster, this.effectManager.effectAppliedList);
        monster.initializeInFight();
        unselect();
        this.position = mip.pos;
        generateTurnPositionValue(0);
        if (addInTurnList) {
            FightModel.Instance.turnList.Add(this);
        }
        initializeFromSizeAndType();
        ReloadInitialPosition();
        effectManager = new EffectManager(this.monster.effectResistanceList, null);
        // For example, monster 7 at position 3 gets the key "mif_7_pos_3", so two copies of one
        // monster at different positions keep separate events.
        effectManager.eventKey = "mif_" + monster.monsterId + "_pos_" + position; // because when we add item stats to monster, it will trigger all effect linked to monster, and then effecs only related to this monster will be applied
        // Any event raised on this key recomputes the monster's stats from its effects.
        EventsManager.Instance.registerEvent(effectManager.eventKey, () => { refreshStats(); }); 
        
        if (DungeonModel.Instance.isHeroic) { // heroic dungeon
            Debug.LogError("it's an heroic dungeon !!");
            this.effectManager.addEffect(28, 1);
        }

        refreshSliders();

        // effect on vases of ant queens dungeon
        if (monster.monsterId == 35) {
            if (!DungeonModel.Instance.vaseDiscoveredList.Contains(VaseType.STRENGTH_VASE)) {
                Debug.Log("You didn't discover vase 1 (strength)");
                effectManager.addEffect(51, 1);
            }
            if (!DungeonModel.Instance.vaseDiscoveredList.Contains(VaseType.MAGIC_VASE)) {
                Debug.Log("You didn't discover vase 2 (magic)");
                effectManager.addEffect(52, 1);
            }
            if (!DungeonModel.Instance.vaseDiscoveredList.Contains(VaseType.ARMOR_VASE)) {
                Debug.Log("You didn't discover vase 3 (armor)");
                effectManager.addEffect(53, 1);
            }
            if (!DungeonModel.Instance.vaseDiscoveredList.Contains(VaseType.MAGICAL_RES_VASE)) {
                Debug.Log("You didn't discover vase 4 (MR)");
                effectManager.addEffect(54, 1);
            }
        }
    }

    public override void openDialogCalled() {

    }

    public override void closeDialogCalled () {
        
    }

    public void showGameObjectAfterDelay(float delay) {
        // Invoke finds the method by its string name, so renaming showGameObject would silently
        // stop this call.
        Invoke("showGameObject", delay);
    }
    public void showGameObject() {
        gameObject.SetActive(true);
    }
    public void showIsProtector() {
        protectorImage.gameObject.SetActive(true);
    }
    public void hideIsProtector() {
        protectorImage.gameObject.SetActive(false);
    }

    public override ObjectWithCaract getFighter () {
        return monster;
    }

    public override int getId () {
        return monsterId;
    }

    public override string getFaceName () {
        // Face, name, sounds, resistances and the effect check are read from the template, not
        // from the per-fight copy.
        return GameModel.Instance.monsterList.ElementAt(monsterId).getFaceName();
    }

	public override string getNameKey () {
        return GameModel.Instance.monsterList.ElementAt(monsterId).name;
	}

    public override bool isAMonster () {
        return true;
    }

    /// <summary>
    /// False until a monster copy exists.
    /// </summary>
    public override bool isAnObstacle () {
        if (monster == null) {
            return false;
        }
        if (!monster.isAnObstacle) {
            return false;
        }
        return true;
    }

    public override bool has2Form () {
        return false;
    }

    public override List<int> getSpellIdList () {
        return monster.spellList;
    }

    /// <summary>
    /// The spell is ignored; the level depends only on the monster's level.
    /// </summary>
    public override int getEffectLevel(int spellId) {
        return EffectLevelUtil.getEffectLevelForMonsterLevel(monster.level);
    }

    public override Animator getAnimator () {
        return GetComponent<Animator>();
    }

    public override void selectForTurn () {
        
    }

    public override void unselect () {
        
    }

    public override void hideSpells () {
        
    }

    public override EffectManager getEffectManager () {
        return effectManager;
    }

    /// <summary>
    /// Matching effects are gathered first and removed afterwards, because removing from a list
    /// while a foreach walks it throws.
    /// </summary>
    public void removeAllEffectFromAnotherMonster() {
        List<EffectApplied> listOfEffectToRemove = new List<EffectApplied>();
        foreach (EffectApplied effectApplied in effectManager.effectAppliedList) {
            if (effectApplied.effect.fromAnotherMonster) {
                listOfEffectToRemove.Add(effectApplied);
            }
        }
        foreach (EffectApplied effectApplied in listOfEffectToRemove) {
            effectManager.effectAppliedList.Remove(effectApplied);
        }
    }

    /// <summary>
    /// Applies the permanent effects of this monster's passive spells. The front-line or back-line
    /// effect replaces the default when the position fits, and the back-line check comes second, so
    /// it wins if both match. Spell ids are used as indices into GameModel.Instance.spellList. A
    /// dead monster adds nothing.
    /// </summary>
    public void addEffectFromPassiveSpell(List<MonsterInFight> mifList) {
        if (!isAlive ()) {
            return;
        }
        foreach (int spellId in monster.spellList) {
            Spell spell = GameModel.Instance.spellList.ElementAt(spellId);
            if (!spell.passive) {
                continue;
            }

            int permaEffect = spell.permaEffect;
			if (spell.effectFrontLine != 0 && TargetingUtil.isFrontLinePosition (position)) {
				permaEffect = spell.effectFrontLine;
			}
			if (spell.effectBackLine != 0 && TargetingUtil.isBackLinePosition (position)) {
				permaEffect = spell.effectBackLine;
			}
            // add effect from passive spell on monsters
            if (permaEffect != 0) {
                if (!spell.effectOnAllTeam) {
                    effectManager.addEffect(permaEffect, 1);
                }
                else {
                    // add effect on all team
                    foreach (MonsterInFight mif in mifList) {
                        if (!mif.isAlive()) {
                            continue;
                        }
                        Debug.Log("effect on all team");
                        mif.effectManager.addEffect(permaEffect, 1);
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when this monster's effect event fires, so every effect change is reflected in the
    /// monster's stats.
    /// </summary>
    public override void refreshStats() {
        if (monster == null) {
            monster = GameModel.Instance.monsterList.ElementAt(monsterId).Clone();
        }
        monster.refreshStatsWithFilter(true); // we put the previous stats -(debuff - buff) in a private field
        
        // add buffs which concerns stats to calculate effective stats with effect
        StatsCalculator.addEffectStatsToFighter(monster, effectManager.effectAppliedList);
    }

    public override List<CustomSound> getCustomSound () {
        return GameModel.Instance.monsterList.ElementAt(monsterId).customSoundList;
    }
    public override List<int> getEffectResistanceList () {
        return GameModel.Instance.monsterList.ElementAt(monsterId).effectResistanceList;
    }

    public override bool canApplyEffect (Effect effect) {
        return GameModel.Instance.monsterList.ElementAt(monsterId).canApplyEffect(effect);
    }

    public override void reviveCalled () {
        Debug.Log("revive called");
        // Redraws the life bar for the restored life and clears on-attack effects left from before
        // death.
        reloadLifeSlider();
	    getEffectManager().removeEffectOnAttack();
    }

    /// <summary>
    /// Hides sprite and shadow, then shows them again after duration seconds. Unity stops the
    /// coroutine if the GameObject is deactivated first, and in that case they stay hidden.
    /// </summary>
    public void hideCharSpriteDuring(float duration) {
        charSprite.gameObject.SetActive(false);
        realShadow.gameObject.SetActive(false);
        StartCoroutine(showBackSprite(duration));
    }

    IEnumerator showBackSprite(float duration) {
        yield return new WaitForSeconds(duration);
        charSprite.gameObject.SetActive(true);
        realShadow.gameObject.SetActive(true);
    }
}
