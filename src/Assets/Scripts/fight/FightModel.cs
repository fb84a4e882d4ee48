/*
 * A single shared fight state: the running fight, the turn order with its current index, and the
 * turn history. canInteract combines the checks that must all hold before the player may act: a
 * fight exists and isn't over, spell selection is open, the current turn is a character's, and no
 * fighter's dialog box is showing.
 */
using System.Collections.Generic;

public class FightModel {

    private static FightModel instance = null;

    public static FightModel Instance {
        get {
            if (instance == null) {
                instance = new FightModel();
            }
            return instance;
        }
    }

    public FightMain fightMain;
    public Group monsterGroup;
    public FightEventType fightEventType;
    public float damagePercentOnMonsterGroup;
    public bool emptyFight;
    public bool showAllLifeBar = true;

    public List<Fighter> turnList = new List<Fighter>();
    public int currentTurnIndex;
    public List<FightHistoryTurn> historyTurnList = new List<FightHistoryTurn>();

    public bool currentTurnIsCharacterTurn() {
        // An index outside turnList or an empty slot counts as no character turn, so canInteract
        // fails instead of throwing.
        if (currentTurnIndex < 0 || currentTurnIndex >= turnList.Count || turnList[currentTurnIndex] == null) {
            return false;
        }
        return !turnList[currentTurnIndex].isAMonster();
    }

    public bool hasAnyDialogOpen() {
        if (fightMain == null) {
            return false;
        }
        foreach (Fighter fighter in fightMain.getAllFighters()) {
            if (fighter.dialogBox != null && fighter.dialogBox.gameObject.activeSelf) {
                return true;
            }
        }
        return false;
    }

    public bool canInteract() {
        return fightMain != null && !fightMain.fightIsOver && fightMain.canSelectSpell && currentTurnIsCharacterTurn() && !hasAnyDialogOpen();
    }

    public List<FightHistoryTurn> getClonedHistoryList() {
        // Copies the list but not its entries: adding to the copy leaves historyTurnList
        // unchanged, while changing a turn object shows in both.
        return new List<FightHistoryTurn>(historyTurnList);
    }
}
