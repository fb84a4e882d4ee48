/*
 * Shows a detailed view of one fighter, monster or player character: portrait, life, mana and
 * stamina bars, stats, active effects, spells and resistances. loadForFighter fills every part and
 * opens the window, and LateUpdate then keeps the portrait and bars in step with the fighter each
 * frame. With a gamepad, left and right walk through two icon lists as one row, list 0 holding
 * effect icons and list 1 resistance icons. listSelected and childIndex track the position, and
 * the icons' hover handlers show the highlight. close hides the window and destroys the generated
 * icons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using InControl;

public class FighterFullDetailsWindow : MonoBehaviour {
    public Fighter selectedFighter;

    public Image fighterImage;

    public Slider expSlider;
    public Text expDetails;
    public Slider lifeSlider;
    public Slider manaSlider;
    public Slider staminaSlider;
    public Text lifeText;
    public Text manaText;
    public Text staminaText;

    public GameObject statsContainer;
    public GameObject effectInfoContainer;
    public List<SpellDetail> spellDetailList;
    public GameObject resistanceList;

    /// <summary>
    /// Icons of the list being navigated, rebuilt by SelectList; the navigation methods need it set
    /// first.
    /// </summary>
    private List<Transform> childList;
    /// <summary>
    /// 0 for effect icons, 1 for resistance icons.
    /// </summary>
    private int listSelected;
    private int childIndex;

    // Use this for initialization
    void Start () {

	}

    // Update is called once per frame
    void LateUpdate () {
        if(this.selectedFighter != null){
            this.updateSprite();
        }

        // Tells the window animator whether it is shown during exploration instead of in a fight.
        bool isInExploration = SceneManager.GetActiveScene().name == "ExplorationScene";
        this.GetComponent<Animator>().SetBool("isExploration", isInExploration);
        this.updateSliderForWarrior();

        // gamepad navigation

        if (!DevUtils.hasAGamePad()) { return; }
        if (PlayerBindings.Instance.bindings.B.WasPressed) { this.close(); }
        // With both icon lists empty there is nothing to navigate.
        if (this.IsListEmpty(0) && this.IsListEmpty(1)) { return; }


		if (PlayerBindings.Instance.bindings.move.Right.WasPressed) { this.SelectRight(); }
		if (PlayerBindings.Instance.bindings.move.Left.WasPressed)  { this.SelectLeft();  }
    }

    /// <summary>
    /// Moves to the next icon, crossing from the last effect icon to the first resistance icon. At
    /// the end of the resistance list, or when it is empty, nothing happens. Example: on effect
    /// icon 2 of 3, Right selects icon 3, and pressing it again selects resistance icon 1.
    /// </summary>
    public void SelectRight()
    {
        if (this.childIndex < (this.childList.Count-1)) {
            this.UnselectChild();
            this.childIndex += 1;
            this.SelectChild();
        } else {
            if (this.listSelected >= 1 || this.IsListEmpty(this.listSelected + 1)) { return; }
            this.UnselectChild();
            this.SelectList(this.listSelected + 1);
            this.childIndex = 0;
            this.SelectChild();
        }
    }

    /// <summary>
    /// Mirror of SelectRight: from the first resistance icon it jumps to the last effect icon, and
    /// it stops at the first effect icon.
    /// </summary>
    public void SelectLeft()
    {
        if (this.childIndex > 0) {
            this.UnselectChild();
            this.childIndex -= 1;
            this.SelectChild();
        } else {
            if (this.listSelected <= 0 || this.IsListEmpty(this.listSelected - 1)) { return; }
            this.UnselectChild();
            this.SelectList(this.listSelected - 1);
            this.childIndex = this.childList.Count - 1;
            this.SelectChild();
        }
    }

    /// <summary>
    /// Rebuilds childList from the chosen container's children; an index other than 0 or 1 leaves
    /// it empty.
    /// </summary>
    public void SelectList(int listIndex)
    {
        this.listSelected = listIndex;
        this.childList = new List<Transform>();
        if (this.listSelected == 0) {
            for (int i = 0; i < this.effectInfoContainer.transform.childCount; i++) {
                this.childList.Add(this.effectInfoContainer.transform.GetChild(i));
            }
        } else if (this.listSelected == 1) {
            for (int i = 0; i < this.resistanceList.transform.childCount; i++) {
                this.childList.Add(this.resistanceList.transform.GetChild(i));
            }
        }
    }

    /// <summary>
    /// Highlights the current icon through its mouse-over handler, so the gamepad shows the same
    /// details as hovering.
    /// </summary>
    public void SelectChild()
    {
        if(this.childIndex > this.childList.Count) { return; }
        this.childList[this.childIndex].gameObject.GetComponent<EffectInformation>().OnMouseOver();
    }

    /// <summary>
    /// Called before childIndex changes so the old icon's hover display is removed.
    /// </summary>
    public void UnselectChild()
    {
        this.childList[this.childIndex].gameObject.GetComponent<EffectInformation>().OnMouseExit();
    }

    /// <summary>
    /// Indexes other than 0 and 1 count as not empty.
    /// </summary>
    public bool IsListEmpty(int listIndex)
    {
        bool isEmpty = false;
        if (listIndex == 0 && this.effectInfoContainer.transform.childCount == 0) { isEmpty = true; }
        else if (listIndex == 1 && this.resistanceList.transform.childCount == 0) { isEmpty = true; }
        return (isEmpty);
    }

    /// <summary>
    /// Starts on the first effect icon, or on the first resistance icon when there are no effects;
    /// with both lists empty nothing is selected.
    /// </summary>
    public void InitiateListSelection()
    {
        bool initiated = false;
        if (!IsListEmpty(0)) {
            SelectList(0);
            initiated = true;
        } else if (!IsListEmpty(1)) {
            SelectList(1);
            initiated = true;
        }
        if (initiated) {
            this.childIndex = 0;
            this.SelectChild();
        }
    }

    /// <summary>
    /// Matches the portrait sprite and its facing to the selected fighter, working from the current
    /// sprite's name. Does nothing while no sprite is set.
    /// </summary>
    public void updateSprite(){
        //the fighter image can be a monster or a Player's character

        if(this.fighterImage.sprite == null){
            return;
        }

        if (this.selectedFighter.isAMonster())
        {
            string spriteName = this.fighterImage.sprite.name;

            int fighterId = this.selectedFighter.getId();
            // monsterList is read by position, so a monster's id must equal its index in the list.
            Monster monster = GameModel.Instance.monsterList.ElementAt(fighterId);
            // change monster Sprite : boss
            if (!this.fighterImage.GetComponent<Animator>().GetBool("isMonsterIdle") && monster.linkedToChar == 0) {
                this.fighterImage.GetComponent<Animator>().SetBool("isMonsterIdle", true);
                this.fighterImage.GetComponent<Animator>().SetTrigger("switch");
            }
            if (this.fighterImage.GetComponent<Animator>().GetBool("isMonsterIdle") && monster.linkedToChar != 0) {
                this.fighterImage.GetComponent<Animator>().SetBool("isMonsterIdle", false);
                this.fighterImage.GetComponent<Animator>().SetTrigger("switch");
            }
            // A monster sprite named for another monster id is swapped for the path SpriteReplacer
            // builds for this id.
            if (spriteName.Contains("monster_") && !spriteName.Contains("monster_" + fighterId)){
                //change monster Sprite : phase 2
                string newSpritePath = SpriteReplacer.getNewSpritePath(spriteName, fighterId); 
                Sprite newSprite = FightModel.Instance.fightMain.imageCaching.GetSprite(newSpritePath);
                this.fighterImage.sprite = newSprite;
            }
            //change monster sprite by character picture
            if(monster.linkedToChar != 0){
                if (spriteName.Contains("char_") && !spriteName.Contains("char_" + monster.linkedToChar)){
                    // Reads the single character after char_ as the current character number.
                    // Example: sprite char_3_idle with linkedToChar 5 gives spriteNum 3 and the
                    // path sprites/fight/characters/char_5/char_5_idle.
                    int indexNum = this.fighterImage.sprite.name.IndexOf("char_")+"char_".Length;
                    string spriteNum = this.fighterImage.sprite.name.Substring(indexNum,1);
                    Debug.Log("spriteName : " + spriteName);
                    string refactoredSpriteName = "sprites/fight/characters/char_" + monster.linkedToChar + "/" +
                        this.fighterImage.sprite.name.Replace("char_"+spriteNum,"char_" + monster.linkedToChar);
                    Debug.Log("refactoredSpriteName : " + refactoredSpriteName);
                    this.fighterImage.sprite = FightModel.Instance.fightMain.imageCaching.GetSprite(refactoredSpriteName);
                }
                // switch left and right
                Quaternion globalNullRotation = this.fighterImage.GetComponent<RectTransform>().localRotation;
                this.fighterImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(globalNullRotation.eulerAngles.x, 180, globalNullRotation.eulerAngles.z);
            }

        } else {
            if (this.fighterImage.GetComponent<Animator>().GetBool("isMonsterIdle")){
                this.fighterImage.GetComponent<Animator>().SetBool("isMonsterIdle", false);
                this.fighterImage.GetComponent<Animator>().SetTrigger("switch");
            }
            // Non-monster fighters are cast to Warrior to read their class id, which selects the
            // character sprite folder.
            Warrior warrior = (Warrior) this.selectedFighter.getFighter();
            int classeId = warrior.classeId;
            string spriteName = this.fighterImage.sprite.name;
            if (spriteName.Contains("char_") && !spriteName.Contains("char_" + classeId) ){
                int indexNum = this.fighterImage.sprite.name.IndexOf("char_")+"char_".Length;
                string spriteNum = this.fighterImage.sprite.name.Substring(indexNum,1);
                string refactoredSpriteName = "sprites/fight/characters/char_" + classeId + "/" +
                    this.fighterImage.sprite.name.Replace("char_"+spriteNum,"char_" + classeId);

                    // Player sprites come from SpriteCacheGetter, while monster sprites above come
                    // from the fight's image cache.
                    this.fighterImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(refactoredSpriteName);
            }

            Quaternion globalNullRotation = this.fighterImage.GetComponent<RectTransform>().localRotation;
            // Players always face the default way, which undoes the mirroring left by a linked
            // monster shown before.
            this.fighterImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(globalNullRotation.eulerAngles.x, 0, globalNullRotation.eulerAngles.z);
        }
    }

	/// <summary>
	/// Icons are destroyed on close so the next loadForFighter starts with empty containers.
	/// </summary>
	public void close(){
		this.gameObject.SetActive (false);
        this.cleanOldEffects();
        this.cleanOldResistances();
	}

    public void loadForFighter(Fighter fighter){
        // Set first because every loader below reads it.
        this.selectedFighter = fighter;
        this.updateSprite();
        this.loadStats();
        this.loadEffects ();
        this.loadSpellList ();
        this.loadResistances ();
        this.loadDrops ();
        if (fighter.isAMonster()) {
            int fighterId = this.selectedFighter.getId();
            Monster monster = GameModel.Instance.monsterList.ElementAt(fighterId);
            // Monster sizes are relative to 200. For example, width 300 and height 100 give a
            // scale of (1.5, 0.5).
            var xScale = ((float)monster.width)/200f;
            var yScale = ((float)monster.height)/200f;
            this.fighterImage.GetComponent<RectTransform>().localScale = new Vector2(xScale,yScale);

        } else {
            this.fighterImage.GetComponent<RectTransform>().localScale = new Vector2(1f,1f);
        }
        this.updateSliderForWarrior();
        this.gameObject.SetActive(true);
        this.fighterImage.gameObject.SetActive(true);
        // Destroy only takes effect at the end of the frame, so the delay lets the previous
        // fighter's icons go before the lists are counted and the first icon is selected.
        if (DevUtils.hasAGamePad()) { this.Invoke("InitiateListSelection", 0.2f); }
    }

    public void updateSliderForWarrior(){
        if(selectedFighter == null){
            return;
        }

        ObjectWithCaract fighter = this.selectedFighter.getFighter();
        // Skipped while the life bar is hidden.
        if (fighter == null || !this.lifeSlider.gameObject.activeSelf) {
            Debug.Log("can't update");
            return;
        }

        if ((this.lifeText != null) && (this.manaText != null) && (this.staminaText != null)){
            this.lifeText.text = fighter.life + " / " + fighter.maxLife;
            this.manaText.text = fighter.mana + " / " + fighter.maxMana;
            this.staminaText.text = fighter.stamina + " / " + fighter.maxStamina;
        }

        // Whole percentages by integer division, so each max must be non-zero. Example: 45 life of
        // 120 gives 4500 / 120 = 37.
        int lifePercent = (fighter.life * 100) / fighter.maxLife;
        int manaPercent = (fighter.mana * 100) / fighter.maxMana;
        int staminaPercent = (fighter.stamina * 100) / fighter.maxStamina;

        this.updateSlider(this.lifeSlider,lifePercent);
        this.updateSlider(this.manaSlider,manaPercent);
        this.updateSlider(this.staminaSlider,staminaPercent);

    }

    public void updateSlider(Slider slider, int targetValue){
        slider.value = (float) targetValue;
    }

    private void loadStats(){
        // Every child of the stats container must carry a StatContainer, which is given the
        // fighter to read from.
        foreach(Transform child in this.statsContainer.transform){
            child.GetComponent<StatContainer>().linkedFighter = this.selectedFighter;
        }

    }

    private void loadEffects(){
        this.cleanOldEffects ();
        // One effect icon per applied effect, in the effect manager's order; these icons form list
        // 0 for gamepad navigation.
        foreach (EffectApplied effectApplied in this.selectedFighter.getEffectManager().effectAppliedList){
			GameObject gameObject = (GameObject)Instantiate (Resources.Load ("prefabs/fight/effectDisplay"));
			gameObject.GetComponent<EffectInformation> ().loadForEffectApplied (effectApplied);
            gameObject.GetComponent<EffectInformation>().notInOverlay = true;
			gameObject.transform.SetParent (this.effectInfoContainer.transform);
			gameObject.transform.localPosition = new Vector3 (0, 0, 0);
			gameObject.transform.localScale = new Vector3 (1, 1, 1);
        }
    }

    public void cleanOldEffects(){
        List<GameObject> childToDestroy = new List<GameObject> ();
        foreach (Transform child in this.effectInfoContainer.transform) {
            childToDestroy.Add (child.gameObject);
        }		
        childToDestroy.ForEach(child => Destroy(child));
    }

    private void loadSpellList(){
        if (this.selectedFighter == null) {
            return;
        }
        int spellIndex = 0;
        // Slot i shows the fighter's i-th spell. Slots past the fighter's spell count are hidden,
        // and spells past the slot count are not shown.
        foreach(SpellDetail spellDetail in this.spellDetailList){
            if (selectedFighter.getSpellIdList().Count > spellIndex) {
                spellDetail.gameObject.SetActive(true);
				int spellId = selectedFighter.getSpellIdList().ElementAt(spellIndex);
                // spellList is read by position, so spell ids must match list indexes.
                Spell spell = GameModel.Instance.spellList.ElementAt(spellId);
                spellDetail.loadSpellDetails(spell, this.selectedFighter.getFighter(), this.selectedFighter.getEffectManager(), this.selectedFighter.getEffectLevel(spell.spellId));
            } else {
                spellDetail.gameObject.SetActive(false);
            }
            spellIndex++;
        }
    }

    private void loadResistances(){
        this.cleanOldResistances();
        // One icon per resisted effect id, read from effectList by position; these icons form list
        // 1 for navigation.
        foreach (int effectId in this.selectedFighter.getEffectResistanceList()) {
            GameObject gameObject = (GameObject)Instantiate (Resources.Load ("prefabs/fight/resistIcon"));
            gameObject.GetComponent<EffectInformation> ().loadAsResistance (GameModel.Instance.effectList.ElementAt(effectId));
            gameObject.GetComponent<EffectInformation>().notInOverlay = true;
            gameObject.transform.SetParent(this.resistanceList.transform);
            gameObject.transform.localScale = new Vector3 (1, 1, 1);
            gameObject.transform.localPosition = new Vector3 (0, 0, 0);
        }
    }

    public void cleanOldResistances(){
        List<GameObject> childToDestroy = new List<GameObject> ();
        foreach (Transform child in this.resistanceList.transform) {
            childToDestroy.Add (child.gameObject);
        }		
        childToDestroy.ForEach(child => Destroy(child));
    }

    private void loadDrops()
    {
        if (!this.selectedFighter.isAMonster()) { return; }
    }

}
