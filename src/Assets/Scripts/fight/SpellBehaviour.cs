/*
 * Drives one spell button in the fight UI, bound to an index into GameModel.Instance.spellList
 * and, during fights, to the launching CharInFight. A spell can be selected by click, by keyboard
 * shortcut, by the gamepad A button on a preselected button, or by dragging it onto a focused
 * fighter. Selection goes through FightModel.Instance.fightMain, which clears other selections
 * before selectSpellForChar receives the spell. The potions spell opens a potions panel instead of
 * being cast, and is blocked in heroic, arena and pirate dungeons. LateUpdate refreshes the icon,
 * lock, highlight and the not-enough-resources overlay every frame.
 */
using UnityEngine;
using System.Linq;
using InControl;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SpellBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public GameObject ico;
    public GameObject spellDetailContainer;
    public GameObject highlightImage;
    public Image circleBorder;
    public GameObject unhoverImage;
    public GameObject disableImage;
    public Vector3 initialPosition;
    public Transform initialParent;
    /// <summary>
    /// While true, showDetail does nothing, so no detail pops up under the moving icon.
    /// </summary>
    bool isDragging;

    public Button upButton;
    public Image lockImage;
    public Image lvl;

    /// <summary>
    /// Used as a position in spellList through ElementAt, not matched against a spell's spellId.
    /// </summary>
    public int spellId;
    public bool isPreselected;
    public bool isSelected;
    /// <summary>
    /// Sibling index restored for support spells when a drag ends.
    /// </summary>
    public int spellPosition;

    public CharInFight launcherFighter;

    public bool isLocked;

    public SpellBehaviour() {
        isLocked = false;
        if (upButton != null) {
            upButton.gameObject.SetActive(false);
        }
    }

    private void Start() {
        // unselect also sets FightModel.Instance.showAllLifeBar back to true.
        unselect();

        if (launcherFighter != null) {
            spellDetailContainer.GetComponent<SpellDetailContainer>().LoadSpell(GameModel.Instance.spellList.ElementAt(spellId), launcherFighter);
        }
    }

    private void Update() {

    }

    private void LateUpdate() {
        var spell = GameModel.Instance.spellList.ElementAt(spellId);

        ico.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spell.getSpriteName());

        // Each frame a ray from the main camera through the mouse sends OnMouseOver to the first
        // collider it hits; no receiver is required.
        RaycastHit hit = new RaycastHit();

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit)) {
            hit.collider.SendMessage("OnMouseOver", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }

        if (lockImage != null) {
            lockImage.gameObject.SetActive(isLocked);
        }

        // With a gamepad, preselection alone highlights the button and shows its detail. Without
        // one, only a real selection highlights it, and pointer events handle the detail.
        if (isSelected || (DevUtils.hasAGamePad() && isPreselected)) {
            highLight();
            if (DevUtils.hasAGamePad()) {
                showDetail();
            }
        }
        else {
            highLightOff();
            if (DevUtils.hasAGamePad()) {
                hideDetail();
            }
        }

        if (FightMain.fighterFocused != null && DevUtils.isMobile()) {
            // On mobile the highlight grows to 2.3 while a fighter is focused, otherwise it stays
            // at 2.
            highlightImage.GetComponent<RectTransform>().localScale = new Vector2(2.3f, 2.3f);
        }
        else {
            highlightImage.GetComponent<RectTransform>().localScale = new Vector2(2, 2);
        }

        // Buttons loaded through loadSpellForWarrior have no launcher, so the A-button selection
        // and the resource overlay below are skipped for them.
        if (launcherFighter == null) {
            return;
        }

        // A selects the preselected spell unless a popup with focus is open.
        if (PlayerBindings.Instance.bindings.A.WasPressed && isPreselected) {
            if (!RaycastDetector.isAnyPopupWithFocusOpened()) {
                select();
            }
        }

        // A non-null message means the launcher cannot pay for the spell, and this shows as the
        // disable overlay.
        var message = launcherFighter.getMessageErrorNotEnoughResources(GameModel.Instance.spellList.ElementAt(spellId));
        if (message == null) {
            disableImage.SetActive(false);
        }
        else {
            disableImage.SetActive(true);
        }
    }

    public void loadSpellForLauncher(int spellId, CharInFight launcher) {
        this.spellId = spellId;
        this.launcherFighter = launcher;

        if (launcher == null) {
            return;
        }

        // Only spells in the class's initially locked list are checked; such a spell is locked
        // while the warrior has not unlocked it.
        if (launcher.warrior.getClasse().initialLockedSpellList.Contains(spellId)) {
            isLocked = !launcher.warrior.unlockedSpell.Contains(spellId);
        }

        spellDetailContainer.GetComponent<SpellDetailContainer>().LoadSpell(GameModel.Instance.spellList.ElementAt(spellId), launcherFighter);
    }

    public void loadSpellForWarrior(int spellId, Warrior warrior) {
        this.spellId = spellId;
        spellDetailContainer.GetComponent<SpellDetailContainer>().LoadSpell(GameModel.Instance.spellList.ElementAt(spellId), warrior);
    }

    /// <summary>
    /// Selection is delayed by 0.1 seconds through Invoke by method name. Pressing again while
    /// selected unselects both here and in fightMain.
    /// </summary>
    public void keyShortcutPressed() {
        if (!isSelected) {
            Debug.Log("select");
            Invoke("select", 0.1f);
        }
        else {
            Debug.Log("unselect");
            unselect();
            FightModel.Instance.fightMain.unselectSpell();
        }
    }

    public void preSelect() {
        isPreselected = true;
        highlightImage.SetActive(true);
    }

    public void removePreselection() {
        isPreselected = false;
        highlightImage.SetActive(false);
        hideDetail();
    }

    public void select() {
        // Does nothing without a fightMain, on a locked spell, or while fightMain refuses
        // selection. A spell the launcher cannot afford only shows the localized error.
        if (FightModel.Instance.fightMain == null || isLocked || !FightModel.Instance.fightMain.canSelectSpell) {
            return;
        }
        var spell = GameModel.Instance.spellList.ElementAt(spellId);

        FightModel.Instance.showAllLifeBar = false;
        var errorMessage = launcherFighter.getMessageErrorNotEnoughResources(spell);
        if (errorMessage != null) {
            FightModel.Instance.fightMain.infoContainer.showInfo(Strings.Get(errorMessage));
            return;
        }
        // Clears every other selection, both in fightMain and on the launcher, before marking this
        // one selected.
        FightModel.Instance.fightMain.unselectSpell();
        launcherFighter.unselectAllSpells();

        isSelected = true;
        spellDetailContainer.SetActive(false);

        // The potions spell stays marked selected but is never passed to fightMain. Its panel
        // opens only outside heroic, arena and pirate dungeons.
        if (spell.isSupportSpell && spell.spellId == (int)Consts.SpellId.POTIONS) {
            if (DungeonModel.Instance.isHeroic || DungeonModel.Instance.isArenaDungeon || DungeonModel.Instance.dungeonType == DungeonType.PIRATE) {
                return;
            }
            launcherFighter.showPotionsPanel();
            return;
        }

        // For any other spell the potions panel is hidden (with false) and fightMain gets the
        // spell together with its launcher.
        launcherFighter.hidePotionsPanel(false);
        FightModel.Instance.fightMain.selectSpellForChar(spell, launcherFighter);
    }

    public void unselect() {
        isSelected = false;

        FightModel.Instance.showAllLifeBar = true;

        spellDetailContainer.SetActive(false);
    }

    public void highLight() {
        highlightImage.SetActive(true);
    }

    public void highLightOff() {
        highlightImage.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if (!FightModel.Instance.canInteract() || isLocked) {
            return;
        }

        // Hovering potions shows nothing in heroic, arena or pirate dungeons, matching select.
        if (spellId == (int)Consts.SpellId.POTIONS) {
            if (DungeonModel.Instance.isHeroic || DungeonModel.Instance.isArenaDungeon || DungeonModel.Instance.dungeonType == DungeonType.PIRATE) {
                return;
            }
        }

        if (unhoverImage != null) {
            unhoverImage.SetActive(false);
        }

        showDetail();
    }

    public void OnPointerExit(PointerEventData eventData) {
        if (unhoverImage != null) {
            unhoverImage.SetActive(true);
        }

        hideDetail();
    }

    /// <summary>
    /// Toggles selection. Pressing a selected spell unselects it; for support spells it then hides
    /// the potions panel, or for other support spells restores the launcher's spell list. Pressing
    /// an unselected spell selects it and, if that worked for a support spell, hides the
    /// character's spells. Any active helpWindow-tagged object blocks the toggle and clears
    /// fightMain's selection instead.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (!FightModel.Instance.canInteract()) {
            Debug.Log("can't interact");
            return;
        }

        if (spellId == (int)Consts.SpellId.POTIONS) {
            if (DungeonModel.Instance.isHeroic || DungeonModel.Instance.isArenaDungeon || DungeonModel.Instance.dungeonType == DungeonType.PIRATE) {
                return;
            }
        }

        if (!IsAnyWindowOpen()) {
            var spell = GameModel.Instance.spellList.ElementAt(spellId);
            if (isSelected) {
                unselect();
                FightModel.Instance.fightMain.unselectSpell();
                if (spell.isSupportSpell) {
                    if (spell.spellId == (int)Consts.SpellId.POTIONS) {
                        Debug.Log("hide potion");
                        launcherFighter.hidePotionsPanel(true);
                    }
                    else {
                        //show char spells ! 
                        launcherFighter.showSpells();
                    }
                }
            }
            else {
                select();
                if (spell.isSupportSpell && isSelected) {
                    launcherFighter.hideCharSpells();
                }
            }
        }
        else {
            Debug.Log("modal open");
            FightModel.Instance.fightMain.unselectSpell();
        }
        // Runs after every branch. showDetail still returns early when locked, dragging, or
        // another infoContainer is active.
        showDetail();
    }

    public void lockedCircle() {
        circleBorder.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/spell_circle_grey");
    }

    public void unlockedCircle() {
        circleBorder.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/spell_circle_border");
    }

    public void goldCircle() {
        circleBorder.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/spell_circle_gold");
        // The gold ring is tinted grey at 160 per channel; selectedCircle restores full white.
        circleBorder.GetComponent<Image>().color = ColorsUtil.colorFromRGB(160, 160, 160);
    }

    public void selectedCircle() {
        circleBorder.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/spell_circle_gold_selected");
        circleBorder.GetComponent<Image>().color = new Color(1, 1, 1);
    }

    public void spellLvl(int level) {
        // For example, level 3 loads sprites/spells/roman_3.
        lvl.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/spells/roman_" + level);
    }

    public bool IsAnyWindowOpen() {
        var allHolder = GameObject.FindGameObjectsWithTag("helpWindow");
        foreach (GameObject holder in allHolder) {
            if (holder.activeSelf) {
                return true;
            }
        }

        return false;
    }

    public void showDetail() {
        if (isLocked || isDragging) {
            return;
        }

        // An active object tagged infoContainer takes priority, so the spell detail stays hidden.
        var allHolder = GameObject.FindGameObjectsWithTag("infoContainer");
        foreach (GameObject holder in allHolder) {
            if (holder.activeSelf) {
                return;
            }
        }

        if (launcherFighter != null) {
            spellDetailContainer.GetComponent<SpellDetailContainer>().LoadSpell(GameModel.Instance.spellList.ElementAt(spellId), launcherFighter);
        }

        spellDetailContainer.SetActive(true);
    }

    public void hideDetail() {
        spellDetailContainer.SetActive(false);
    }

    /// <summary>
    /// Potions cannot be dragged, and nothing is dragged outside FightScene. Position and parent
    /// are saved for OnEndDrag. Moving the icon onto the Canvas lets it be placed anywhere on
    /// screen, and the mouse position is converted to a canvas local point and then to a world
    /// point.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        if (spellId == (int)Consts.SpellId.POTIONS) {
            return;
        }

        if (!SceneManager.GetActiveScene().name.Equals("FightScene")) {
            return;
        }

        isDragging = true;

        //Disable spell icon animator
        FightModel.Instance.fightMain.launcher.GetComponent<CharInFight>().spellIconAnimator.enabled = false;

        FightMain.draggedSpell = this.gameObject;
        initialPosition = transform.position;
        initialParent = transform.parent;
        var canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        transform.SetParent(canvas.transform);

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);
        transform.position = canvas.transform.TransformPoint(localPoint);

        // Dragging an unselected spell selects it through OnPointerDown with a null event.
        if (!isSelected) {
            unselect();
            OnPointerDown(null);
        }
    }

    public void OnDrag(PointerEventData eventData) {
        if (spellId == (int)Consts.SpellId.POTIONS) {
            return;
        }

        if (!SceneManager.GetActiveScene().name.Equals("FightScene")) {
            return;
        }

        // Each drag step hides the detail and keeps the icon under the mouse.
        spellDetailContainer.SetActive(false);

        var canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);
        transform.position = canvas.transform.TransformPoint(localPoint);
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (!SceneManager.GetActiveScene().name.Equals("FightScene")) {
            return;
        }

        // Releasing over a focused fighter acts as a pointer press on that fighter. Otherwise the
        // selection is cleared, and support spells restore the launcher's spell list.
        if (FightMain.fighterFocused != null) {
            FightMain.fighterFocused.PointerDown();
            FightModel.Instance.fightMain.launcher.GetComponent<CharInFight>().spellIconAnimator.enabled = false;
        }
        else {
            unselect();
            FightModel.Instance.fightMain.unselectSpell();
            var droppedSpell = GameModel.Instance.spellList.ElementAt(spellId);
            if (droppedSpell.isSupportSpell) {
                launcherFighter.showSpells();
            }
        }

        isDragging = false;
        // Nothing is restored when no drag was registered in FightMain.draggedSpell, for example
        // when OnBeginDrag returned early for potions.
        if (FightMain.draggedSpell == null) {
            return;
        }
        FightMain.draggedSpell = null;

        transform.SetParent(initialParent);
        transform.position = initialPosition;

        var spell = GameModel.Instance.spellList.ElementAt(spellId);
        // Moving the icon back under its parent makes it the last child, so support spells get
        // their saved sibling index back.
        if (spell.isSupportSpell) {
            transform.SetSiblingIndex(spellPosition);
        }
    }
}
