/*
 * Turns a spell's base damage into the final hit. A crit multiplies it and a parry halves it. The
 * launcher's amplification percentage is then added and the target's reduction fraction taken off.
 * Any non-zero result is raised to at least 1.
 */
using UnityEngine;
using System;

public class DamageCalculator  {

	public static int getDamage(Spell spell, Fighter launcher, Fighter target, bool critResult, bool paradeResult)
	{
		
		ObjectWithCaract fighter = launcher.getFighter();
		int damageValue = spell.getBaseDamageForFighter(fighter);

		// A zero base returns 0 before the floor of 1 below, which is how SpellManager tells a
		// non-damaging spell from a hit.
		if(damageValue == 0) {
			return damageValue;
		}


		// applying specific talents bonus
		if(critResult)
		{
			float critMultiplier = 1.5f;

			critMultiplier+= (TalentsUtil.getBonusValueOfSpecialTalent(launcher.getFighter(),"INCREASE_CRIT_DMG")/100f);

			damageValue = (int)(damageValue*critMultiplier);
		}

		if(paradeResult){
			damageValue = damageValue / 2;			
		}

		// damage reduction !!
		int damagePourcentAmplification = DamageReduction.getDamagePourcentAmplification(launcher,target,spell);

		// Example: 32 damage with 25% amplification adds Math.Round(8.0) = 8, giving 40; a 0.3
		// reduction then removes 12, leaving 28.
		int damageAmplifiedWithPourcentage = (int)Math.Round(damageValue * ((double)damagePourcentAmplification/100.0));
		
		damageValue += damageAmplifiedWithPourcentage;
		
		float reduction = DamageReduction.getDamageReductionOfTargetOnSpell(target,spell);
		int damageToReduce = (int)Math.Round( reduction * (float)damageValue);
		damageValue = damageValue - damageToReduce;



		if(damageValue<1)
		{
			damageValue = 1;
		}
		
		return damageValue;
	}
}
