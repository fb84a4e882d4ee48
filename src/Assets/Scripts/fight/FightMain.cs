/*
 * Scene controller for a fight, sharing turn state with the FightModel singleton (turnList,
 * currentTurnIndex). Awake resets that state and hides the windows; Start fills the character and
 * monster slots, builds the turn order and opens the first round and turn. A turn runs from
 * beginTurn to either a delayed monster move or a player spell chosen through selectSpellForChar
 * and launchSpell; nextTurn schedules endTurn, which advances the index and starts a new round
 * after the last fighter. checkEndOfFight stops everything once one side has nobody alive and
 * shows the win or game-over window. The closing methods save progress and leave the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FightMain : MonoBehaviour {

    public static Fighter fighterFocused;
    public static GameObject draggedSpell;

    public List<GameObject> characterObjectList;
    public List<GameObject> monsterObjectList;
    public List<GameObject> projectileList;
    public GameObject aoeCharacterObject;
    public GameObject aoeMonsterObject;

    public GameObject infoFighter;
    public InfoContainer infoContainer;
    public FighterFullDetailsWindow fighterFullDetail;
    public SupportSpellContainer supportSpellContainer;
    public PotionsPanel potionsPanel;
    public GameObject potionHelp;
    public FightDialogBoxRaycast fightDialogBoxRaycast;
    public WinWindow winWindow;
    public GameObject gameOverWindow;
    public GameObject loadingMask;

    public SpriteImageCaching imageCaching;
    public Fighter launcher;
    public Spell selectedSpell;
    /// <summary>
    /// Targets found at spell selection; launchSpell reuses them for multi-target spells instead of
    /// searching again.
    /// </summary>
    public List<GameObject> targetListStored = new List<GameObject>();
    /// <summary>
    /// True only while a character is choosing a spell; cleared when a spell is cast, when a turn
    /// ends and when the fight ends.
    /// </summary>
    public bool canSelectSpell;
    public bool fightIsOver;
    public bool detailLoaded;

    /// <summary>
    /// Set while an endTurn is scheduled so a second nextTurn call cannot schedule another; endTurn
    /// clears it.
    /// </summary>
    private bool turnEnding;
    /// <summary>
    /// Polled from Update until its Update returns true, then dropped.
    /// </summary>
    private SaveGameResultService saveGameService;

    private const float TRANSFORMATION_DELAY = 1f;

    /// <summary>
    /// Unity runs Awake before Start, so FightModel already points to this controller with an empty
    /// turn list before any fighter is loaded.
    /// </summary>
    void Awake() {
        FightModel fightModel = FightModel.Instance;
        fightModel.fightMain = this;
        fightModel.turnList = new List<Fighter>();
        fightModel.historyTurnList = new List<FightHistoryTurn>();
        fightModel.currentTurnIndex = 0;
        fightModel.showAllLifeBar = true;
        imageCaching = new SpriteImageCaching();
        loadingMask.SetActive(false);
        winWindow.gameObject.SetActive(false);
        gameOverWindow.SetActive(false);
        supportSpellContainer.gameObject.SetActive(false);
        potionsPanel.gameObject.SetActive(false);
        fightDialogBoxRaycast.gameObject.SetActive(false);
    }

    void Start() {
        FightModel fightModel = FightModel.Instance;
        PlayerModel.Instance.currentScene = "FightScene";
        loadCharacters();
        loadMonsters();
        detailLoaded = true;

        if (MusicHelper.Instance != null) {
            MusicHelper.Instance.playWithLoop(MusicManager.generateMusic(MusicType.FIGHT, DungeonModel.Instance.dungeon.theme));
        }

        // An empty fight loads the fighters but never starts a turn; the flag is cleared so it
        // applies to this fight only.
        if (fightModel.emptyFight) {
            fightModel.emptyFight = false;
            return;
        }

        // Characters are already in the turn list from loadCharacters; this adds the monsters and
        // sorts everyone with CharComparator.
        refreshTurnList();
        fightModel.currentTurnIndex = 0;
        DialogManager.checkAndLaunchRequiredDialogInBeginOfFight(this);
        beginRound();
        beginTurn();
    }

    void Update() {
        if (saveGameService != null && saveGameService.Update()) {
            saveGameService = null;
        }
        // a friend match lost here hangs its loss call on the exploration, which the fight has unloaded
        if (PlayerModel.Instance.exploMain?.matchResultService?.Update() == true) {
            PlayerModel.Instance.exploMain.matchResultService = null;
        }
        if (!FightModel.Instance.canInteract()) {
            return;
        }
        // Enum arithmetic: SPELL_1 and the two values after it pick spell slots 0 to 2 of the
        // current launcher.
        for (int i = 0; i < 3; i++) {
            if (ShortcutsService.doesShortcutPressedByPlayer(ShortcutAction.SPELL_1 + i)) {
                ((CharInFight)launcher).spellList[i].GetComponent<SpellBehaviour>().keyShortcutPressed();
            }
        }
    }

    private void loadCharacters() {
        // Each slot is loaded even when no warrior stands at its position, but only living
        // warriors join the turn order.
        for (int position = 0; position < characterObjectList.Count; position++) {
            Warrior warrior = DungeonModel.Instance.team.getWarriorAtPosition(position);
            CharInFight charInFight = characterObjectList[position].GetComponent<CharInFight>();
            charInFight.dialogBox.gameObject.SetActive(false);
            charInFight.loadWithWarrior(warrior);
            if (warrior != null && warrior.life > 0) {
                FightModel.Instance.turnList.Add(charInFight);
            }
        }
    }

    private void loadMonsters() {
        // Every monster slot is hidden first, so only positions used by the group are shown.
        foreach (GameObject monsterObject in monsterObjectList) {
            monsterObject.GetComponent<MonsterInFight>().dialogBox.gameObject.SetActive(false);
            monsterObject.SetActive(false);
        }
        List<MonsterInFight> monsterInFightList = new List<MonsterInFight>();
        foreach (MonsterInPosition monsterInPosition in FightModel.Instance.monsterGroup.monsterInPositionList) {
            GameObject monsterObject = monsterObjectList[monsterInPosition.pos];
            monsterObject.SetActive(true);
            MonsterInFight monsterInFight = monsterObject.GetComponent<MonsterInFight>();
            monsterInFight.initialize(monsterInPosition, true);
            float damagePercent = FightModel.Instance.damagePercentOnMonsterGroup;
            if (damagePercent > 0) {
                Monster monster = monsterInFight.monster;
                // Pre-fight damage as a percent of max life, never below 1 life: max 200 at 25%
                // removes 50, so 120 life becomes 70.
                monster.life = Math.Max(1, monster.life - (int)(monster.maxLife * damagePercent / 100));
                monsterInFight.refreshSliders();
            }
            if (FightModel.Instance.fightEventType == FightEventType.CAMOUFLAGE) {
                monsterInFight.setAsUndiscovered();
            }
            monsterInFightList.Add(monsterInFight);
        }
        // Cleared after use so the damage applies to this fight only.
        FightModel.Instance.damagePercentOnMonsterGroup = 0;
        // Passive effects are added only after every monster is initialized, so each one sees the
        // whole group.
        foreach (MonsterInFight monsterInFight in monsterInFightList) {
            monsterInFight.addEffectFromPassiveSpell(monsterInFightList);
        }
    }

    public List<Fighter> getAllFighters() {
        List<Fighter> fighters = new List<Fighter>();
        // Both lists are scanned, inactive slots included; slots whose getFighter is null are left
        // out.
        foreach (GameObject fighterObject in characterObjectList.Concat(monsterObjectList)) {
            Fighter fighter = fighterObject.GetComponent<Fighter>();
            if (fighter.getFighter() != null) {
                fighters.Add(fighter);
            }
        }
        return fighters;
    }

    // ===================
    // TURNS
    // ===================
    public void refreshTurnList() {
        // Adds living fighters not yet listed, compared by reference so none appears twice, then
        // re-sorts; fighters already listed stay even if dead.
        FightModel fightModel = FightModel.Instance;
        foreach (Fighter fighter in getAllFighters()) {
            if (!fightModel.turnList.Any(f => ReferenceEquals(f, fighter)) && fighter.isAlive()) {
                fightModel.turnList.Add(fighter);
            }
        }
        Fighter current = currentFighter();
        fightModel.turnList.Sort(new CharComparator());
        if (current != null) {
            // Sorting can move the fighter whose turn it is, so the index is searched again to
            // keep the turn with the same fighter.
            fightModel.currentTurnIndex = fightModel.turnList.FindIndex(f => ReferenceEquals(f, current));
        }
    }

    private Fighter currentFighter() {
        FightModel fightModel = FightModel.Instance;
        // An index outside the list means no current fighter; beginTurn and endTurn both handle
        // null.
        if (fightModel.currentTurnIndex < 0 || fightModel.currentTurnIndex >= fightModel.turnList.Count) {
            return null;
        }
        return fightModel.turnList[fightModel.currentTurnIndex];
    }

    private void beginRound() {
        foreach (Fighter fighter in FightModel.Instance.turnList) {
            fighter.hasPlayedThisTurn = false;
        }
        // Crumbling picks new targets at the start of every round.
        if (FightModel.Instance.fightEventType == FightEventType.CRUMBLING) {
            FightEventManager.chooseTheTargetsForCrumbling();
        }
    }

    private void beginTurn() {
        if (checkEndOfFight()) {
            return;
        }
        Fighter fighter = currentFighter();
        // Dead, obstacle or inactive fighters are skipped by ending their turn at once, which
        // moves straight on to the next fighter.
        if (fighter == null || !fighter.isAlive() || fighter.isAnObstacle() || !fighter.gameObject.activeSelf) {
            endTurn();
            return;
        }
        launcher = fighter;
        selectedSpell = null;
        infoFighter.GetComponent<InfoFighter>().loadForFighter(fighter);

        EffectManager effectManager = fighter.getEffectManager();
        effectManager.displayAllEffectOnFighter(fighter);
        // Start-of-turn effects can kill the fighter; nothing more is scheduled then.
        if (!fighter.isAlive()) {
            return;
        }
        // Each effect that needs an animation adds one second: two of them make a blocked turn end
        // after 3 seconds and a monster act after 3 seconds.
        float effectDelay = effectManager.getNumberOfEffectWhichNeedAnimations();
        if (effectManager.getEffectWhichBlocksTurn() != null) {
            nextTurn(1 + effectDelay);
            return;
        }

        DialogManager.checkAndLaunchRequiredDialogAtBeginOfTurn(this, fighter);
        if (fighter.isAMonster()) {
            canSelectSpell = false;
            // Invoke by method name; checkEndOfFight and forceNextTurnWithDelay cancel it by that
            // same name.
            Invoke("playMonsterTurn", 1 + effectDelay);
        } else {
            canSelectSpell = true;
            fighter.selectForTurn();
        }
    }

    private void playMonsterTurn() {
        // The fight may end during the delay before this runs.
        if (fightIsOver) {
            return;
        }
        IAManager.playTurn((MonsterInFight)launcher, monsterObjectList);
    }

    public void nextTurn(float delay) {
        nextTurn(delay, false);
    }

    public void nextTurn(float delay, bool launcherBackToPosition) {
        // A second request while an endTurn is already scheduled is ignored, not queued.
        if (turnEnding) {
            return;
        }
        if (launcherBackToPosition && launcher != null && launcher.spellAnimation != null) {
            launcher.spellAnimation.isBackToPosition();
        }
        turnEnding = true;
        Invoke("endTurn", delay);
    }

    /// <summary>
    /// Unlike nextTurn, this cancels any pending endTurn and monster move and schedules a fresh
    /// endTurn even while one is pending.
    /// </summary>
    public void forceNextTurnWithDelay(float delay) {
        CancelInvoke("endTurn");
        CancelInvoke("playMonsterTurn");
        turnEnding = true;
        Invoke("endTurn", delay);
    }

    private void endTurn() {
        turnEnding = false;
        Fighter fighter = currentFighter();
        if (fighter != null) {
            fighter.hasPlayedThisTurn = true;
            // Effect turn counters tick down at the end of the owner's turn.
            fighter.getEffectManager().decreaseTurnNumber();
            fighter.hideSpells();
            fighter.unselect();
        }
        unselectSpell();
        canSelectSpell = false;
        // Refreshes every fighter's isDead flag before the end-of-fight check.
        foreach (Fighter each in getAllFighters()) {
            each.isDead = !each.isAlive();
        }
        if (checkEndOfFight()) {
            return;
        }
        FightModel fightModel = FightModel.Instance;
        fightModel.currentTurnIndex++;
        // After the last fighter the index wraps to 0, a new round resets the played flags and the
        // order is sorted again.
        if (fightModel.currentTurnIndex >= fightModel.turnList.Count) {
            fightModel.currentTurnIndex = 0;
            beginRound();
            fightModel.turnList.Sort(new CharComparator());
        }
        beginTurn();
    }

    private bool checkEndOfFight() {
        if (fightIsOver) {
            return true;
        }
        bool anyCharacterAlive = characterObjectList.Any(o => o.GetComponent<CharInFight>().isAlive());
        // Obstacles do not count as living monsters, so a group left with only obstacles is
        // beaten.
        bool anyMonsterAlive = monsterObjectList.Any(o => o.GetComponent<MonsterInFight>().isAlive() && !o.GetComponent<MonsterInFight>().isAnObstacle());
        if (anyCharacterAlive && anyMonsterAlive) {
            return false;
        }
        fightIsOver = true;
        canSelectSpell = false;
        // Cancels every pending Invoke on this component, including scheduled turn ends and
        // monster moves.
        CancelInvoke();
        if (!anyCharacterAlive) {
            gameOverWindow.SetActive(true);
            gameOverWindow.GetComponent<GameOverWindow>().beginShading();
            // On defeat the dungeon in progress is cleared and saved.
            PlayerModel.Instance.dungeonInProgress.dungeon = null;
            PlayerModel.Instance.dungeonInProgress.Save();
        } else {
            winWindow.gameObject.SetActive(true);
            winWindow.applyWin(FightModel.Instance.monsterGroup.monsterInPositionList);
            // The heroic key is granted at once, but the window shows it after 1 second.
            if (FightModel.Instance.monsterGroup.hasHeroicKey) {
                DungeonService.obtainHeroicKey();
                winWindow.Invoke("displayHeroicKey", 1f);
            }
        }
        return true;
    }

    // ===================
    // SPELLS
    // ===================
    public void selectSpellForChar(Spell spell, CharInFight charInFight) {
        // Picks the fighters that may be clicked for the spell, from the numeric target code the
        // spell returns for the caster; unlisted codes fall back to every living enemy.
        selectedSpell = spell;
        launcher = charInFight;
        bool onlyOneLine = false;
        List<GameObject> targets;
        List<GameObject> allies = aliveObjects(characterObjectList);
        List<GameObject> enemies = aliveObjects(monsterObjectList);
        switch (spell.getSpellTarget(charInFight.getFighter())) {
        case 9:
            targets = new List<GameObject> { charInFight.gameObject };
            break;
        case 5:
        case 6:
        case 7:
        case 10:
            targets = allies;
            break;
        case 8:
            targets = allies;
            onlyOneLine = true;
            break;
        case 1:
            targets = TargetingUtil.getPossibleTargetWithFrontCalculation(charInFight, enemies);
            break;
        case 2:
        case 3:
            targets = enemies.Where(o => TargetingUtil.isFrontLinePosition(o.GetComponent<Fighter>().position)).ToList();
            // With nobody on the enemy front line, every living enemy can be targeted.
            if (targets.Count == 0) {
                targets = enemies;
            }
            break;
        case 0:
            targets = enemies;
            onlyOneLine = true;
            break;
        default:
            targets = enemies;
            break;
        }

        TargetType targetType = spell.getTargetType();
        targetListStored = targets;
        foreach (GameObject target in targets) {
            Fighter fighter = target.GetComponent<Fighter>();
            fighter.targetType = targetType;
            fighter.onlyOneLine = onlyOneLine;
            // The flag tells each target whether it is the caster itself.
            fighter.loadForSelectedSpell(fighter == charInFight);
        }
    }

    private List<GameObject> aliveObjects(List<GameObject> fighterObjects) {
        // A slot counts only when its object is active and its fighter is alive.
        return fighterObjects.Where(o => o.activeSelf && o.GetComponent<Fighter>().isAlive()).ToList();
    }

    public void unselectSpell() {
        // Resets targeting on every fighter and drops the stored targets.
        selectedSpell = null;
        foreach (Fighter fighter in getAllFighters()) {
            fighter.targetType = TargetType.NO_TARGET;
            fighter.onlyOneLine = false;
            fighter.hidePreviewImpact();
        }
        targetListStored = new List<GameObject>();
    }

    public void launchSpell(Fighter target, TargetType targetType) {
        // Clicks are ignored when no spell is selected or spell selection is closed.
        if (selectedSpell == null || !canSelectSpell) {
            return;
        }
        List<GameObject> targetList = new List<GameObject> { target.gameObject };
        // Multi-target spells hit all stored targets; with onlyOneLine set on the clicked target,
        // only those on its line: clicking a back-line monster then hits only back-line targets.
        if (targetType == TargetType.MULTI_TARGET) {
            targetList = targetListStored.Where(o => !target.onlyOneLine
                || TargetingUtil.isBackLinePosition(o.GetComponent<Fighter>().position) == TargetingUtil.isBackLinePosition(target.position)).ToList();
        }
        launchSpell(selectedSpell, target, targetList, targetType, characterObjectList);
    }

    public void launchSpell(Spell spell, Fighter target, List<GameObject> targetList, TargetType targetType, List<GameObject> characterObjectList) {
        // Closed first so a second cast cannot start while this one resolves.
        canSelectSpell = false;
        Fighter spellLauncher = launcher;
        spellLauncher.hideSpells();
        if (!spellLauncher.isAMonster()) {
            ((CharInFight)spellLauncher).unselectAllSpells();
        }
        unselectSpell();
        // unselectSpell cleared selectedSpell, so it is set again for the animation and the turn
        // that follow.
        selectedSpell = spell;

        if (spell.channeling) {
            // Channeling toggles between 0 and 1, so the same spell alternates between its two
            // steps.
            spellLauncher.spellChanneling = spellLauncher.spellChanneling == 0 ? 1 : 0;
        }

        List<Fighter> targetFighterList = targetList.Select(o => o.GetComponent<Fighter>()).ToList();
        // Positions are taken only from slots that hold a fighter.
        List<int> targetPositionList = targetFighterList.Where(f => f.getFighter() != null).Select(f => f.position).ToList();
        List<int> damageResultList = new List<int>();
        List<bool> critResultList = new List<bool>();
        List<bool> paradeResultList = new List<bool>();
        List<bool> effectAppliedList = new List<bool>();
        // ApplySpell fills the four result lists in place; they are then handed to the animation.
        SpellManager.ApplySpell(spell, spellLauncher, targetFighterList, targetPositionList, damageResultList, critResultList, paradeResultList, effectAppliedList);

        foreach (GameObject characterObject in characterObjectList) {
            characterObject.GetComponent<Fighter>().refreshSliders();
        }
        // switching positions moves the turn on by itself
        if (spell.spellId == 41) {
            return;
        }

        // A changed spellAnimation reference is taken to mean an animation started; only when it
        // is unchanged does this method schedule the next turn itself, after 1 second.
        SpellAnimation previousAnimation = spellLauncher.spellAnimation;
        AnimationManager.playAnimation(spell, spellLauncher, targetPositionList, damageResultList, critResultList, paradeResultList, effectAppliedList);
        if (spellLauncher.spellAnimation == previousAnimation) {
            nextTurn(1);
        }
    }

    public void callTransformationDelayed(Spell spell, List<GameObject> monsterObjectList, MonsterInFight monsterInFight) {
        // The transformation waits TRANSFORMATION_DELAY, one second, in a coroutine.
        StartCoroutine(applyTransformationAfterDelay(spell, monsterObjectList, monsterInFight));
    }

    private IEnumerator applyTransformationAfterDelay(Spell spell, List<GameObject> monsterObjectList, MonsterInFight monsterInFight) {
        yield return new WaitForSeconds(TRANSFORMATION_DELAY);
        ReinforcementManager.applyTransformation(spell, monsterObjectList, monsterInFight);
    }

    public void refreshAllEffectsOnMonsters() {
        // Empty monster slots are skipped.
        List<MonsterInFight> monsterInFightList = monsterObjectList.Select(o => o.GetComponent<MonsterInFight>()).Where(m => m.monster != null).ToList();
        // Effects from other monsters are all removed before any are added back, so effects are
        // rebuilt from the current group rather than stacked.
        foreach (MonsterInFight monsterInFight in monsterInFightList) {
            monsterInFight.removeAllEffectFromAnotherMonster();
        }
        foreach (MonsterInFight monsterInFight in monsterInFightList) {
            monsterInFight.addEffectFromPassiveSpell(monsterInFightList);
            monsterInFight.refreshStats();
        }
    }

    public void hideSpellsOfChar(int classeId) {
        // Applies to every character of the class, which can be more than one.
        foreach (CharInFight charInFight in charactersOfClasse(classeId)) {
            charInFight.hideSpells();
        }
    }

    public void unlockSpellOnChar(int spellId, int classeId) {
        foreach (CharInFight charInFight in charactersOfClasse(classeId)) {
            // The spell id is added only if missing, so repeated unlocks leave no duplicates.
            if (!charInFight.warrior.unlockedSpell.Contains(spellId)) {
                charInFight.warrior.unlockedSpell.Add(spellId);
            }
            charInFight.initializeSpells();
            // Spell buttons are shown again only for the character whose turn it is.
            if (charInFight == launcher) {
                charInFight.showSpells();
            }
        }
    }

    private List<CharInFight> charactersOfClasse(int classeId) {
        // Matches on the class's own classeId, not on the warrior's stored classeId.
        return characterObjectList.Select(o => o.GetComponent<CharInFight>())
            .Where(c => c.warrior != null && c.warrior.getClasse().classeId == classeId).ToList();
    }

    // ===================
    // END OF THE FIGHT
    // ===================
    public void CleanScene() {
        // Hides spells, targeting and info panels so the end-of-fight windows sit on a bare scene.
        foreach (Fighter fighter in getAllFighters()) {
            fighter.hideSpells();
            fighter.targetType = TargetType.NO_TARGET;
            fighter.hideBasicInformations();
        }
        supportSpellContainer.gameObject.SetActive(false);
        potionsPanel.gameObject.SetActive(false);
        potionHelp.SetActive(false);
        infoFighter.SetActive(false);
        fightDialogBoxRaycast.gameObject.SetActive(false);
    }

    public void finishFight() {
        ShowLoadingMask();
        // Stores a snapshot of the dungeon state and saves it before the exploration scene is
        // loaded.
        PlayerModel.Instance.dungeonInProgress = new DungeonInProgress(DungeonModel.Instance);
        PlayerModel.Instance.saveAll();
        // Detaches this controller from FightModel before the scene changes.
        FightModel.Instance.fightMain = null;
        SceneTransition.LoadSceneWithStripFade("ExplorationScene");
    }

    public void ShowLoadingMask() {
        loadingMask.SetActive(true);
    }

    public void exitDungeon() {
        try {
            DungeonModel.Instance.cleanRoomInformations();
            // The dungeon in progress is reset before saving, so a finished save stores no
            // dungeon.
            PlayerModel.Instance.dungeonInProgress = new DungeonInProgress();
            // On a save error the message is shown and the exit goes ahead anyway through
            // saveSuccess.
            saveGameService = new SaveGameResultService(saveSuccess, () => {
                sendSaveError("ERROR: please try again or contact the devs");
                saveSuccess();
            });
            DungeonModel.Instance.checkNeedSaveBeforeExit(saveGameService);
        } catch (Exception) {
            // Any exception while preparing the save exits the dungeon directly, with no save.
            DungeonModel.Instance.exitDungeon();
        }
    }

    public void saveSuccess() {
        // Exits first, then saves the dungeon in progress that exitDungeon reset.
        DungeonModel.Instance.exitDungeon();
        PlayerModel.Instance.dungeonInProgress.Save();
    }

    public void sendSaveError(string message) {
        infoContainer.showInfo(message);
    }
}
