/*
 * Records one fight event for the history panel: a spell cast with its damage results, an effect
 * applied or resisted, a position switch between two fighters, or a potion use. Each constructor
 * fills only the fields of its own kind, and the rest keep their defaults.
 */
using System.Collections.Generic;


public class FightHistoryTurn {

    public Fighter launcher;
    public Spell spell;

    public EffectApplied effectApplied;
    public Effect effectResisted;
    
    public List<HistoryDamageResult> historyDamageResultList = new List<HistoryDamageResult>();

    public bool switchPosition;
    public CharInFight switchFighter1;
    public CharInFight switchFighter2;

    public bool takePotion;
    public Item potionUsed;

    public FightHistoryTurn() { }

    public FightHistoryTurn(Fighter launcher, Spell spell) {
        this.launcher = launcher;
        this.spell = spell;
        this.historyDamageResultList = new List<HistoryDamageResult>();
    }

    public FightHistoryTurn(Fighter launcher, EffectApplied effectApplied) {
        this.launcher = launcher;
        this.effectApplied = effectApplied;
    }

    public FightHistoryTurn(Fighter launcher, Effect effectResisted) {
        this.launcher = launcher;
        this.effectResisted = effectResisted;
    }

}
