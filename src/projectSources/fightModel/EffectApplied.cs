/*
 * Pairs an effect with the level it applies at and the turns it has left. The level starts at 1,
 * and every getter asks the effect for its value at that level.
 */
using UnityEngine;

public class EffectApplied {

  public Effect effect;
  public int level;
  public int turnLeft;

  public EffectApplied() {
    this.level = 1;
  }

  public int getDamagePerTurn() {
    return effect.getDamagePerTurn(level);
  }

  public int getHealPerTurn() {
    return effect.getHealPerTurn(level);
  }

  public int getManaRegenPerTurn() {
    return effect.getManaRegenPerTurn(level);
  }

  public float getPhysicalResist() {
    return effect.getPhysicalResist(level);
  }

  public float getMagicResist() {
    return effect.getMagicResist(level);
  }

  public int getVampirismValue() {
    return effect.getVampirismValue(level);
  }

  public int getDamageReflection() {
    return effect.getDamageReflection(level);
  }
}
