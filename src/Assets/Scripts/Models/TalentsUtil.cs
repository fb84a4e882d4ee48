/*
 * Reads a fighter's talents and turns them into spell, skill, effect and special bonuses, and
 * checks whether a warrior's equipment meets a talent condition. Every method walks a list of
 * TalentLevel entries, skips those at level 0, and resolves each talent through
 * GameModel.Instance.getTalentWithId. The methods then combine matches in one of two ways. Summing
 * methods add every matching talent's value times its level. First-match methods return from the
 * first matching talent in list order, so with duplicates the list order decides the result. When
 * nothing matches, each method returns its own default: 0, 1, 100, -1 or false.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TalentsUtil {

    /// <summary>
    /// Sums a named spell bonus over all learned talents tied to spellId, each weighted by its
    /// talent level. For example, two talents with spellDmg 5 at level 2 and spellDmg 3 at level 1
    /// give 5*2 + 3*1 = 13. The total is kept as a float and only truncated to int at the end. A
    /// bonus name not in the list logs an error once per matching talent and adds 0.
    /// </summary>
    public static int getBonusInTalentForSpell (string bonus, List<TalentLevel> talentList, int spellId) {
        float result = 0f;
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.spellId != spellId) {
                continue;
            }
            // Tracks whether the bonus name matched any known field, so unknown names can be
            // reported.
            bool bonusFound = false;

            float value = 0; // value that will be return by function (and so multiply with talentLevel
            if (bonus.Equals("spellDmg")) {
                bonusFound = true;
                value += talent.spellDmg;
            }
            if (bonus.Equals("spellLifeCost")) {
                bonusFound = true;
                value += talent.spellLifeCost;
            }
            if (bonus.Equals("spellManaCost")) {
                bonusFound = true;
                value += talent.spellManaCost;
            }
            if (bonus.Equals("spellStaminaCost")) {
                bonusFound = true;
                value += talent.spellStaminaCost;
            }
            if (bonus.Equals("manaBurst")) {
                bonusFound = true;
                value += talent.manaBurst;
            }
            if (bonus.Equals("staminaBurst")) {
                bonusFound = true;
                value += talent.staminaBurst;
            }
            if (bonus.Equals("spellPourcentEffect")) {
                bonusFound = true;
                value += talent.spellEffectPourcent;
            }
            if (bonus.Equals("effectOnCastPourcentChance")) {
                bonusFound = true;
                value += talent.effectOnCastPourcentChance;
            }
            if (bonus.Equals("spellEffectLevel")) {
                bonusFound = true;
                value += talent.spellEffectLevel;
            }
            if (bonus.Equals("spellBounce")) {
                bonusFound = true;
                value += talent.spellBounce;
            }
            if (bonus.Equals("spellCritChanceBonus")) {
                bonusFound = true;
                value += talent.spellCritChanceBonus;
            }
            if (bonus.Equals("spellCritChanceMultiplicator")) {
                bonusFound = true;
                value += talent.spellCritChanceMultiplicator;
            }
            if (bonus.Equals("spellHealPourcent")) {
                bonusFound = true;
                value += talent.spellHealPourcent;
            }
            if (!bonusFound) {
                Debug.LogError("ERROR: bonus " + bonus + " isn't managed in getBonusInTalentForSpell");
            }

            // Weighting by level happens here, once per talent, after the field was picked.
            result += value * talentLevel.level;
        }
        return (int)result;
    }

    /// <summary>
    /// Returns the all-spells effect level increase for effectId from the first learned talent that
    /// raises it, times that talent's level. Because the talent's id must be above 0, an effectId
    /// of 0 or less never matches and gives 0.
    /// </summary>
    public static int getEffectLevelBonus(List<TalentLevel> talentList, int effectId) {
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.effectIdIncreasedOnAllSpell > 0 &&  talent.effectIdIncreasedOnAllSpell == effectId) {
                return talent.increaseEffectLevelOnAllSpells * talentLevel.level;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the extra effect id the first matching talent adds to spellId, or 0 when none does;
    /// the talent level plays no part here.
    /// </summary>
    public static int getAddEffectOnSpell(List<TalentLevel> talentList, int spellId) {
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.spellId == spellId && talent.spellNewEffect != 0) {
                return talent.spellNewEffect;
            }
        }
        return 0;
    }

    /// <summary>
    /// Gives the id of the effect triggered on casting spellId, taken from the first learned talent
    /// with a non-zero effectOnCast, or 0 if none.
    /// </summary>
    public static int getEffectOnCastForSpell(ObjectWithCaract fighter, int spellId) {
        foreach (TalentLevel talentLevel in fighter.talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.spellId == spellId && talent.effectOnCast != 0) {
                return talent.effectOnCast;
            }
        }
        return 0;
    }

    /// <summary>
    /// Uses the same match test as getEffectOnCastForSpell, so it reads the same talent and returns
    /// its spellEffectLevel times its level. For example, spellEffectLevel 2 at level 3 gives 6.
    /// </summary>
    public static int getEffectLevelOnCastForSpell(ObjectWithCaract fighter, int spellId) {
        foreach (TalentLevel talentLevel in fighter.talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.spellId == spellId && talent.effectOnCast != 0) {
                return talent.spellEffectLevel * talentLevel.level;
            }
        }
        return 0;
    }

    /// <summary>
    /// Chance, in percent, that the on-cast effect fires, read from the same talent as
    /// getEffectOnCastForSpell: chance 25 at level 2 gives 50. With no such talent it returns 100,
    /// so callers treat the effect as certain.
    /// </summary>
    public static int getEffectOnCastPourcentChanceForSpell(ObjectWithCaract fighter, int spellId) {
        foreach (TalentLevel talentLevel in fighter.talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.spellId == spellId && talent.effectOnCast != 0) {
                return talent.effectOnCastPourcentChance * talentLevel.level;
            }
        }
        return 100;
    }

    /// <summary>
    /// Unlike the on-cast lookups, this one sums mana regained over every matching talent. Each
    /// talent's share is truncated to int before it is added.
    /// </summary>
    public static int getManaRegenWhenCastSpell(List<TalentLevel> talentList, int spellId) {
        int result = 0;
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);

            if (talent.spellId == spellId && talent.healManaOnCast != 0) {
                result += (int) (talent.healManaOnCast * talentLevel.level);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the target type code of the first talent that changes how spellId targets, or -1
    /// when no talent changes it; -1 is the 'keep the spell's own target' value.
    /// </summary>
    public static int getNewSpellTarget(ObjectWithCaract fighter, int spellId) {
        foreach (TalentLevel talentLevel in fighter.talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.spellId == spellId && talent.newSpellTargetType != -1) {
                return talent.newSpellTargetType;
            }
        }
        return -1;
    }

    /// <summary>
    /// Skill counterpart of getBonusInTalentForSpell: it sums value times level over learned
    /// talents tied to skillId and truncates at the end. An unknown bonus name adds 0 without
    /// logging.
    /// </summary>
    public static int getBonusInTalentForSkill(string bonus, List<TalentLevel> talentList, int skillId) {
        float result = 0f;
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.skillId != skillId) {
                continue;
            }

            float value = 0; // value that will be return by function (and so multiply with talentLevel
            if (bonus.Equals("skillLife")) {
                value += talent.skillLife;
            }
            if (bonus.Equals("skillMana")) {
                value += talent.skillMana;
            }
            if (bonus.Equals("skillStamina")) {
                value += talent.skillStamina;
            }
            if (bonus.Equals("skillMinMonster")) {
                value += talent.skillMinMonster;
            }
            if (bonus.Equals("skillMaxMonster")) {
                value += talent.skillMaxMonster;
            }
            result += value * talentLevel.level;
        }
        return (int)result;
    }

    /// <summary>
    /// Effect id granted when the skill is launched, from the first matching talent, or 0 for none.
    /// </summary>
    public static int getEffectOnUsingSkill(List<TalentLevel> talentList, int skillId) {
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.skillId == skillId && talent.skillEffectBonusOnLaunch != 0) {
                return talent.skillEffectBonusOnLaunch;
            }
        }
        return 0;
    }

    /// <summary>
    /// Finds the same talent as getEffectOnUsingSkill and returns its launch effect level times its
    /// talent level. It returns 1 when no talent matches, or when that talent sets no level (0), so
    /// callers always get a usable level of at least 1 for those cases.
    /// </summary>
    public static int getEffectLevelOnUsingSkill(List<TalentLevel> talentList, int skillId) {
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.skillId == skillId && talent.skillEffectBonusOnLaunch != 0) {
                if (talent.skillEffectLevelOnLaunch == 0) {
                    return 1;
                }
                return talent.skillEffectLevelOnLaunch * talentLevel.level;
            }
        }
        return 1;
    }

    /// <summary>
    /// True as soon as one learned talent tied to skillId has skillUnlock set.
    /// </summary>
    public static bool hasUnlockSkill(List<TalentLevel> talentList, int skillId) {
        foreach (TalentLevel talentLevel in talentList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.skillId == skillId && talent.skillUnlock) {
                return true;
            }
        }
        return false;
    }

    public static bool doesWarriorHasSpecialTalent(ObjectWithCaract warrior, string specialTalent) {
        return doesTalentListHasSpecialTalent(warrior.talentLevelList, specialTalent);
    }
    /// <summary>
    /// Matches by specialBonus name. specialTalent must not be null, since Equals is called on it.
    /// A talent with a null specialBonus simply does not match.
    /// </summary>
    public static bool doesTalentListHasSpecialTalent(List<TalentLevel> talentLevelList, string specialTalent) {
        foreach (TalentLevel talentLevel in talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (specialTalent.Equals(talent.specialBonus)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Percent chance of the first learned talent with this special bonus. A chance of 0 means
    /// always, giving 100 whatever the level; otherwise chance times level, e.g. 10 at level 3
    /// gives 30. It returns 0 when no talent matches.
    /// </summary>
    public static int getPourcentOfSpecialTalent(ObjectWithCaract warrior, string specialTalent) {
        foreach (TalentLevel talentLevel in warrior.talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (specialTalent.Equals(talent.specialBonus)) {
                if (talent.specialBonusChance == 0) {
                    return 100;
                }
                else {
                    return talent.specialBonusChance * talentLevel.level;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Same rule as getPourcentOfSpecialTalent, applied across the team. Warriors are scanned in
    /// list order and the first match wins; chances from several warriors are not added together.
    /// </summary>
    public static int getPourcentOfSpecialTalentInTeam(List<Warrior> warriorList, string specialTalent) {
        foreach (Warrior warrior in warriorList) {
            foreach (TalentLevel talentLevel in warrior.talentLevelList) {
                if (talentLevel.level == 0) {
                    continue;
                }
                Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
                if (specialTalent.Equals(talent.specialBonus)) {
                    if (talent.specialBonusChance == 0) {
                        return 100;
                    }
                    else {
                        return talent.specialBonusChance * talentLevel.level;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Value of the first learned talent with this special bonus, times its level, or 0.
    /// </summary>
    public static int getBonusValueOfSpecialTalent(ObjectWithCaract warrior, string specialTalent) {
        foreach (TalentLevel talentLevel in warrior.talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (specialTalent.Equals(talent.specialBonus)) {
                return talent.specialBonusValue * talentLevel.level;
            }
        }
        return 0;
    }
    /// <summary>
    /// Unlike the chance lookup, this one sums over every matching talent of every warrior. For
    /// example, two warriors with value 5 at levels 1 and 2 give 15.
    /// </summary>
    public static int getBonusValueOfSpecialTalentInTeam(List<Warrior> warriorList, string specialBonus) {
        int result = 0;
        foreach (Warrior warrior in warriorList) {
            foreach (TalentLevel talentLevel in warrior.talentLevelList) {
                if (talentLevel.level == 0) {
                    continue;
                }
                Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
                if (specialBonus.Equals(talent.specialBonus)) {
                    result += talent.specialBonusValue * talentLevel.level;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// True when a learned talent grants auto-crit against an effect the target currently has. A
    /// talent spellId of -1 applies to any spell; otherwise it must equal spellId.
    /// </summary>
    public static bool doesWarriorHasAutoCritOnTarget(ObjectWithCaract fighter, Fighter target, int spellId) {
        foreach (TalentLevel talentLevel in fighter.talentLevelList) {
            if (talentLevel.level == 0) {
                continue;
            }
            Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
            if (talent.autoCritOnEffectId != 0 ) {
                if (spellId == talent.spellId || talent.spellId == -1) {
                    if (target.getEffectManager().hasEffect(talent.autoCritOnEffectId)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fetches the main weapon and the left-hand item before the switch, because several conditions
    /// need them. The left-hand item is looked up by id through GameModel and stays null when that
    /// slot is empty.
    /// </summary>
    public static bool doesWarriorRespectCondition(Warrior warrior, TalentCondition talentCondition) {
        Item currentWeapon = warrior.getCurrentWeapon();
        Item leftHandItem = null;
        ItemOnChar leftHandItemOnChar = warrior.GetItemAtPlace(Place.LEFT_HAND);
        if (leftHandItemOnChar != null) {
            leftHandItem = GameModel.Instance.getItem(leftHandItemOnChar.itemId);
        }
        switch (talentCondition) {
            case TalentCondition.HAS_A_BOW:
                return warrior.hasEquippedABow();
            case TalentCondition.HAS_A_TWO_HANDED_WEAPON:
                if (currentWeapon == null) {
                    return false;
                }
                return currentWeapon.twoHandedWeapon;
            case TalentCondition.HAS_A_SHIELD:
                // A shield counts only in the left hand.
                if (leftHandItem == null || leftHandItem.subCategory != SubCategory.shield) {
                    return false;
                }
                return true;
            case TalentCondition.HAS_TWO_WEAPON:
                // Both hands must be filled before the left-hand item's place is checked.
                if (currentWeapon == null || leftHandItem == null) {
                    return false;
                }
                return leftHandItem.place == Place.WEAPON; // left hand item is a weapon (yes it's for ascended dual wielders)
            case TalentCondition.HAS_A_SPEAR:
                if (currentWeapon == null || currentWeapon.subCategory != SubCategory.spear) {
                    return false;
                }
                return true;
            case TalentCondition.HAS_A_MOJO:
                if (leftHandItem == null || leftHandItem.subCategory != SubCategory.mojo) {
                    return false;
                }
                return true;
            case TalentCondition.NONE:
                return true;
            // Unhandled conditions are logged but reported as met, so they never block the talent.
            default:
			    Debug.LogError("talent condition not implemented : " + talentCondition);
                return true;
        }
    }
}
