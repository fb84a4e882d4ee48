/*
 * Adds equipment and effect bonuses to a fighter's stats through reflection over its stat
 * properties, and formats a stat for display. isFiltered decides which properties a pass skips;
 * both add methods change the fighter in place.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class StatsCalculator
{
    public static bool isFiltered(string propName, bool forFight)
    {
        // The "pl_" prefix is dropped, so "pl_maxLife" is judged as maxLife.
        string caract = propName.Replace("pl_", string.Empty);
        if (caract == "maxLife" || caract == "maxMana" || caract == "maxStamina")
        {
            // Max life, mana and stamina are never added to; current life, mana and stamina are
            // skipped only for fights.
            return true;
        }
        return forFight && (caract == "life" || caract == "mana" || caract == "stamina");
    }

    public static ObjectWithCaract addEquipmentStatsToFighter(ObjectWithCaract fighter, List<ItemOnChar> equipement, bool forFight)
    {
        foreach (ItemOnChar itemOnChar in equipement)
        {
            Item item = GameModel.Instance.getItem(itemOnChar.itemId);
            // Item ids unknown to GameModel are skipped.
            if (item == null)
            {
                continue;
            }
            foreach (PropertyInfo prop in fighter.getCaractList())
            {
                if (isFiltered(prop.Name, forFight))
                {
                    continue;
                }
                // Adds the item's value for each stat to the fighter's; the same object is
                // returned.
                prop.SetValue(fighter, fighter.getCaractValue(prop.Name) + item.getCaractValue(prop.Name), null);
            }
        }
        return fighter;
    }

    public static void addEffectStatsToFighter(ObjectWithCaract fighter, List<EffectApplied> effectAppliedList)
    {
        foreach (EffectApplied effectApplied in effectAppliedList)
        {
            Effect effect = effectApplied.effect;
            foreach (PropertyInfo prop in fighter.getCaractList())
            {
                if (isFiltered(prop.Name, true))
                {
                    continue;
                }
                int value = effect.getCaractValue(prop.Name);
                // Stats the effect doesn't touch are skipped, so the level-based part is added
                // only when the base value isn't 0.
                if (value == 0)
                {
                    continue;
                }
                // A base of 2 with scale 3 and level value 5 adds 2*3+5 = 11.
                value = value * effect.getBonusScaleForStat() + effect.getPLValueOfStat(prop.Name, effectApplied.level);
                prop.SetValue(fighter, fighter.getCaractValue(prop.Name) + value, null);
            }
        }
    }

    public static string getTextInfoForCaract(string caract, int value, bool showReductionInPourcent, List<EffectApplied> effectAppliedList)
    {
        // Armor and mr may be shown as the percent of damage they remove, against physical and
        // magical damage.
        if (showReductionInPourcent && (caract == "armor" || caract == "mr"))
        {
            DamageType damageType = caract == "armor" ? DamageType.PHYSICAL : DamageType.MAGICAL;
            // A reduction of 0.254 is shown as "25%".
            return Mathf.RoundToInt(DamageReduction.getPourcentOfReduction(value, effectAppliedList, damageType) * 100) + "%";
        }
        return value.ToString();
    }
}
