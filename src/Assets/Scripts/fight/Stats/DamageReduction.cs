/*
 * Computes fight modifiers from fighter stats and effects. getDamageReductionOfTargetOnSpell picks
 * armor for physical spells and mr for magical ones, and getPourcentOfReduction turns that value
 * and the target's active effects into a reduction fraction capped at 0.75; pure damage gets no
 * reduction. getDamagePourcentAmplification sums integer percent bonuses from the launcher's
 * talents and from both fighters' effect managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageReduction {

    /// <summary>
    /// Together these shape the curve value*0.03/(1+value*0.025), which rises toward 1.2 but is cut
    /// at 0.75.
    /// </summary>
    static float multiplicateIndicator = 0.03f;
    static float reductionIndicator = 0.025f;

    public static float getDamageReductionOfTargetOnSpell(Fighter target, Spell spell) {

        // A target with no underlying fighter gets no reduction.
        if (target.getFighter() == null) {
            return 0;
        }

        float damageReduction = 0;

        switch (spell.damageType) {
            case DamageType.PHYSICAL:
                damageReduction = getPourcentOfReduction(target.getFighter().armor, target.getEffectManager().effectAppliedList, spell.damageType);
                break;
            case DamageType.MAGICAL:
                damageReduction = getPourcentOfReduction(target.getFighter().mr, target.getEffectManager().effectAppliedList, spell.damageType);
                break;
            case DamageType.PUR:
                break;
        }

        return damageReduction;
    }


    /// <summary>
    /// Adds up percent points. Each talent with a level above 0 is fetched by id from GameModel and
    /// can add several bonuses; the two effect-manager amplifications are added once at the end. A
    /// level 3 talent with pourcentDamageBonusOnEffect 5 whose effect is on the target adds 15.
    /// </summary>
    public static int getDamagePourcentAmplification(Fighter launcher, Fighter target, Spell spell) {

        int damageChange = 0;

        foreach (TalentLevel currentTalentLevel in launcher.getFighter().talentLevelList) {

            if (currentTalentLevel.level == 0) {
                continue;
            }

            Talent talent = GameModel.Instance.getTalentWithId(currentTalentLevel.talentId);

            // On augmente les dégâts lorsque le lanceur possède l'effet donné par le talent
            if (talent.effectOnLauncherWhichGiveDmgBonus != 0 && launcher.getEffectManager().hasEffect(talent.effectOnLauncherWhichGiveDmgBonus)) {
                damageChange += talent.pourcentDamageBonusOnEffect * currentTalentLevel.level;
            }

            // On augmente les dégâts lorqu'un effet est present sur la cible, cet effet peut être lancé par qui que ce soit
            if (talent.effectOnTargetWhichGiveDmgBonus != 0 && target.getEffectManager().hasEffect(talent.effectOnTargetWhichGiveDmgBonus)) {
                damageChange += talent.pourcentDamageBonusOnEffect * currentTalentLevel.level;

                Debug.Log("--- increase bonus damage " + talent.pourcentDamageBonusOnEffect * currentTalentLevel.level + "% on this target with effect : " + talent.effectOnTargetWhichGiveDmgBonus);

            }

            // On augmente les dégâts des sorts des effets de DoT qui sont present sur la cible
            if (talent.pourcentDamageBonusPerDoT > 0) {
                // This bonus is not scaled by talent level: 4 per DoT with 2 DoT effects on the
                // target adds 8.
                damageChange += talent.pourcentDamageBonusPerDoT * target.getEffectManager().getNumberOfEffectWithDoT();
            }

            // On augmente les dégâts d'un sort en fonction de la vie en pourcentage de la cible
            if (talent.specialBonus != null && talent.specialBonus.Equals("BONUS_DAMAGE_ON_LIFE") && talent.spellId == spell.spellId) {
                // Integer arithmetic: life 60 of maxLife 120 gives 50, and 50*10/20 gives a 25
                // percent bonus, half the life percentage rounded down.
                int pourcentOfLife = target.getFighter().life * 100 / target.getFighter().maxLife;
                int pourcentOfDamage = (pourcentOfLife * 10) / 20;

                Debug.Log("Bonus damage based on target life : +" + pourcentOfDamage + "%");
               
                damageChange += pourcentOfDamage;
            }
        }

        damageChange += launcher.getEffectManager().getDamageDealtAmplification();
        damageChange += target.getEffectManager().getDamageReceivedAmplification();

        return damageChange;
    }

    public static float getPourcentOfReduction(int armorValue, List<EffectApplied> effectAppliedList, DamageType damageType) {

        // Armor 40 gives 1.2/2.0 = 0.6; armor 100 gives 3/3.5, about 0.857, which the cap below
        // lowers to 0.75.
        float pourcentOfReduction = armorValue * multiplicateIndicator / (1 + (armorValue * reductionIndicator));

        if (pourcentOfReduction > 0.75f) {
            pourcentOfReduction = 0.75f;
        }

        if (effectAppliedList == null) {
            return pourcentOfReduction;
        }

        // Each effect adds its physical or magical resist according to the damage type, and other
        // types add nothing. The 0.75 cap is applied again after every effect, so only the upper
        // bound is enforced.
        foreach (EffectApplied effectApplied in effectAppliedList) {

            switch (damageType) {
                case DamageType.PHYSICAL:
                    pourcentOfReduction += effectApplied.getPhysicalResist();

                    break;
                case DamageType.MAGICAL:
                    pourcentOfReduction += effectApplied.getMagicResist();

                    break;
            }

            if (pourcentOfReduction > 0.75f) {
                pourcentOfReduction = 0.75f;
            }
        }

        return pourcentOfReduction;
    }
}
