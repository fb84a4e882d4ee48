/*
 * Defines the talent data that spell and skill lookups draw bonuses from, plus a wrapper holding a
 * list of talents. A Talent carries an optional spell link and an optional skill link by id. It
 * also holds flat bonus fields for costs, damage, bounces, crit, effects and monster bounds.
 * Several field names match the key strings that Spell and Skill pass to TalentsUtil.
 * talentRequiredList holds talent ids, and TalentList's constructor leaves talentList null.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalentList
{
    public TalentList()
    {

    }

    public List<Talent> talentList { get; set; }
}

public class Talent : ObjectWithCaract
{
    public int linkToChar;
    public string charNameForPicturePath;

    public int talentId;
    public string name;

    public int nbLevel;
    
    public TalentCondition condition;

    public string specialBonus;
    public int specialBonusChance;
    public int specialBonusValue;

    public int spellId;
    public float spellDmg;
    public float spellLifeCost;
    public float spellManaCost;
    public float spellStaminaCost;
    public float spellBounce;
    public float manaBurst;
    public float staminaBurst;
    public float spellCritChanceMultiplicator;
    public float spellCritChanceBonus;
    /// <summary>
    /// Defaults to -1, the value Spell.getSpellTarget treats as keeping the spell's own target.
    /// </summary>
    public int newSpellTargetType = -1;
    public int spellNewEffect;
    public int spellEffectPourcent;
    public int spellEffectLevel;
    public bool spellRemoveBuff;
    public bool spellRemoveDebuff;
    public int spellHealPourcent;
    public float healManaOnCast;
    public int effectOnCast;
    public int effectOnCastPourcentChance;

    public int skillId;
    public float skillLife;
    public float skillMana;
    public float skillStamina;
    public bool skillUnlock;
    public int skillEffectBonusOnLaunch;
    public int skillEffectLevelOnLaunch;
    public int skillMinMonster;
    public int skillMaxMonster;

    public int effectOnLauncherWhichGiveDmgBonus;
    public int effectOnTargetWhichGiveDmgBonus;
    public int pourcentDamageBonusOnEffect;
    public int pourcentDamageBonusPerDoT;

    public int addImmunity;
    public int effectWhenTouched;
    public float pourcentEffectWhenTouched;
    public int effectWhenFightWithEvent;
    
    public int effectOnKill;
    public float pourcentEffectOnKill;
    /// <summary>
    /// Unlike the other effect fields, this level starts at 1 rather than 0.
    /// </summary>
    public int effectLevelOnKill = 1;

    public int autoCritOnEffectId;

    public int increaseEffectLevelOnAllSpells;
    public int effectIdIncreasedOnAllSpell;

    /// <summary>
    /// Initialised empty, so it is not null unless reassigned.
    /// </summary>
    public List<int> talentRequiredList = new List<int>();

    /// <summary>
    /// The spell and skill links start at -1 rather than the default 0.
    /// </summary>
    public Talent()
    {
        spellId = -1;
        skillId = -1;
    }

    /// <summary>
    /// Combines charNameForPicturePath and name; a null part concatenates as empty text.
    /// </summary>
    public string getPicturePath()
    {
        return "sprites/talents/" + charNameForPicturePath + "/" + name;
    }
}
