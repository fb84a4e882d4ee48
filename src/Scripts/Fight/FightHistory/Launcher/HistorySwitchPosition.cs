/// <summary>
/// A history turn that records two fighters swapping places; the first fighter is also the
/// launcher.
/// </summary>
public class HistorySwitchPosition : FightHistoryTurn {
    
    public HistorySwitchPosition(CharInFight fighter1, CharInFight fighter2) {
        launcher = fighter1;
        switchPosition = true;
        switchFighter1 = fighter1;
        switchFighter2 = fighter2;
    }
}
