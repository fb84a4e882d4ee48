/*
 * Holds one spell's data and derives the values a caster actually uses by adding to each base
 * field a bonus that TalentsUtil finds for this spellId in the caster's talents, keyed by a
 * string. Effect ids, cast effects and targets fall back to or are overridden by talent lookups.
 * The target code also classifies the spell as single-target, multi-target or buff.
 * getNumberOfBounce is the only method that writes to the spell's own state, filling maxBounce
 * when it is zero, and it draws a random bounce count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spell
{
    public int priority = 1;

    /// <summary>
    /// Defaults are level requirement 1, no effect chance, a crit multiplier of 1, one allowed
    /// reinforcement with an empty list of possible ones, and oriented projectiles.
    /// </summary>
    public Spell()
    {
        levelReq = 1;
        effectPourcent = 0;
        critChanceMultiplicator = 1;
        reinforcementPossibleList = new List<int>();
        maximumReinforcement = 1;
        needOrientateProjectile = true;
    }

    public int spellId { get; set; }
    public string name { get; set; }
    public string customImage { get; set; }

    public int levelReq { get; set; }
    public bool unupgradableSpell { get; set; }
    public bool isSupportSpell { get; set; }

    public int life { get; set; }
    public int mana { get; set; }
    public int stamina { get; set; }

    public float pl_life { get; set; }
    public float pl_mana { get; set; }
    public float pl_stamina { get; set; }

    public int target { get; set; }

    public bool isMultipleShot { get; set; }

    public DamageType damageType { get; set; }
    public float dmg { get; set; }
    public float pl_dmg { get; set; }
    public int baseDmg { get; set; }
    public float pl_baseDmg { get; set; }
    public int healInPourcent { get; set; }    

    
    public float critChanceMultiplicator { get; set; }
    public bool ignoreParry { get; set; }

    public int manaBurst { get; set; }
    public int pl_manaBurst { get; set; }
    public int staminaBurst { get; set; }
    public int pl_staminaBurst { get; set; }
    public bool removeOneBuff { get; set; }
    public int chanceToRemoveABuff { get; set; }
    public int chanceToStealABuff { get; set; }

    public string caractScale { get; set; }

    public int animationId { get; set; }
    public string suffixAnim { get; set; }
    public int fxAnimationId { get; set; }

    public bool channeling;

    public bool isHeal;

    public bool passive;

    public int permaEffect;

    public bool effectOnAllTeam;

    public int effectFrontLine;
    public int effectBackLine;

    public int effectWhenTouched;
    public int pourcentEffectWhenTouched;

    public int effectOnCast;
    public int effectOnCastPourcentChance;

    public int projectileId { get; set; }
    public bool needOrientateProjectile { get; set; }

    public float hittedDelay { get; set; }

    public int effectId { get; set; }

    public int effectPourcent { get; set; }
    public int pl_effectPourcent { get; set; }

    public string specialEffect { get; set; }
    public bool isResurrection { get; set; }

    public bool isReinforcement { get; set; }
    public bool isTransformation { get; set; }
    public string customReinforcementAnimation { get; set; }
    public int maximumReinforcement { get; set; }
    public List<int> reinforcementPossibleList { get; set; }

    public bool isFormSwitching { get; set; }

    public int bounce { get; set; }
    public int maxBounce { get; set; }

    public List<string> specialBonusList { get; set; }

    /// <summary>
    /// A customImage name takes priority over the id-based sprite path.
    /// </summary>
    public string getSpriteName()
    {
        if (customImage != null)
        {
            return "sprites/spells/" + customImage;
        }
        return "sprites/spells/spell_" + spellId;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is true for any spell flagged isMultipleShot, or
    /// for spellId 1 alone when the caster has the MULTIPLE_SHOT special talent.
    /// </summary>
    public bool canHitAdditionnalTarget(ObjectWithCaract launcherCaracts)
    {
        return isMultipleShot || spellId == 1 && TalentsUtil.doesWarriorHasSpecialTalent(launcherCaracts, "MULTIPLE_SHOT");
    }

    public bool canBounce(ObjectWithCaract launcherCaracts)
    {
        return getBounce(launcherCaracts) > 0;
    }

    /// <summary>
    /// Base bounce plus the spellBounce talent bonus; canBounce is true when this total is
    /// positive.
    /// </summary>
    public int getBounce(ObjectWithCaract launcherCaracts)
    {
        return bounce + TalentsUtil.getBonusInTalentForSpell("spellBounce", launcherCaracts.talentLevelList, spellId);
    }

    /// <summary>
    /// Returns a random count between the bonus-adjusted bounce and maxBounce, both inclusive,
    /// since the int Random.Range excludes its upper bound. When maxBounce is 0 it is overwritten
    /// with that minimum and stays so for later calls. Bounce 1 with a talent bonus of 1 sets
    /// maxBounce to 2 and returns 2; with maxBounce 4 the result is 2, 3 or 4.
    /// </summary>
    public int getNumberOfBounce(ObjectWithCaract launcherCaracts)
    {
        int _minBounce = getBounce(launcherCaracts);
        
        if (_minBounce == 0)
        {
            return 0;
        }

        if(maxBounce == 0)
        {
            maxBounce = _minBounce;
        }

        int _numberOfBounce = UnityEngine.Random.Range(_minBounce, maxBounce + 1);
        Debug.Log("numberOfBounce " + _numberOfBounce +" (min : "+ _minBounce + " max : "+ maxBounce + ")");
        return _numberOfBounce;
    }

    /// <summary>
    /// Starts from critChanceMultiplicator, 1 by default, and adds the spellCritChanceMultiplicator
    /// talent bonus; getCritChanceBonus returns only a talent part.
    /// </summary>
    public float getCritChanceMultiplicator(ObjectWithCaract launcherCaracts)
    {
        return critChanceMultiplicator + 
            TalentsUtil.getBonusInTalentForSpell("spellCritChanceMultiplicator", launcherCaracts.talentLevelList, spellId);
    }

    public float getCritChanceBonus(ObjectWithCaract launcherCaracts)
    {
        return TalentsUtil.getBonusInTalentForSpell("spellCritChanceBonus", launcherCaracts.talentLevelList, spellId);
    }

    /// <summary>
    /// Target codes 1, 3, 5 and 9 count as single-target; getTargetType maps every other code to
    /// MULTI_TARGET.
    /// </summary>
    public bool isSingleTarget()
    {
        return target == 1
            || target == 5
            || target == 9
            || target == 3;
    }

    /// <summary>
    /// A talent-provided target replaces the stored one whenever TalentsUtil returns something
    /// other than -1.
    /// </summary>
    public int getSpellTarget(ObjectWithCaract launcherCaracts)
    {
        int newTargetId = TalentsUtil.getNewSpellTarget(launcherCaracts, spellId);
        if (newTargetId != -1)
        {
            return newTargetId;
        }

        return target;
    }

    public TargetType getTargetType()
    {
        if (isSingleTarget())
        {
            return TargetType.SINGLE_TARGET;
        }
        return TargetType.MULTI_TARGET;
    }

    /// <summary>
    /// Scales the caster's caractScale stat by dmg, rounds, then adds baseDmg and the spellDmg
    /// talent bonus. A stat of 40 with dmg 0.5 and baseDmg 10 gives 20 + 10 = 30 before talents.
    /// System.Math.Round uses banker's rounding here, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    public int getBaseDamageForFighter(ObjectWithCaract launcherCaracts)
    {
        int caractToLook = launcherCaracts.getCaractValue(caractScale);
        float increaseDamage = caractToLook * dmg;
        int dmgSpell = (int)System.Math.Round(increaseDamage) + baseDmg;
        dmgSpell += TalentsUtil.getBonusInTalentForSpell("spellDmg", launcherCaracts.talentLevelList, spellId);
        return dmgSpell;
    }

    /// <summary>
    /// The cost methods take the talent list directly rather than the caster, and add the matching
    /// cost bonus to each base.
    /// </summary>
    public int getLifeCost(List<TalentLevel> talentList)
    {
        return life + TalentsUtil.getBonusInTalentForSpell("spellLifeCost", talentList, spellId);
    }

    public int getManaCost(List<TalentLevel> talentList)
    {
        return mana + TalentsUtil.getBonusInTalentForSpell("spellManaCost", talentList, spellId);
    }

    public int getStaminaCost(List<TalentLevel> talentList)
    {
        return stamina + TalentsUtil.getBonusInTalentForSpell("spellStaminaCost", talentList, spellId);
    }


    /// <summary>
    /// Checks only base costs; talent bonuses are not considered.
    /// </summary>
    public bool hasAnyCost()
    {
        return life != 0 || mana != 0 || stamina != 0;
    }

    /// <summary>
    /// Stamina-only spells are not affected by silence; any life or mana cost makes the spell
    /// affected.
    /// </summary>
    public bool isAffectedBySilence()
    {
        return mana != 0 || life != 0;
    }

    /// <summary>
    /// The spell's own positive effectId wins; only when it is zero or negative is an effect added
    /// by talents looked up.
    /// </summary>
    public int getEffectId(ObjectWithCaract launcherCaracts)
    {
        if(effectId > 0)
        {
            return effectId;
        }
        return TalentsUtil.getAddEffectOnSpell(launcherCaracts.talentLevelList, spellId);
    }

    /// <summary>
    /// Same precedence for the cast effect: a positive effectOnCast is used, otherwise
    /// TalentsUtil's cast effect for this spell.
    /// </summary>
    public int getEffectOnCastId(ObjectWithCaract launcherCaracts)
    {
        if (effectOnCast > 0)
        {
            return effectOnCast;
        }
        return TalentsUtil.getEffectOnCastForSpell(launcherCaracts, spellId);
    }

    /// <summary>
    /// The level starts at 1, adds the spellEffectLevel bonus, then adds a bonus looked up by the
    /// stored effectId field.
    /// </summary>
    public int getEffectLevel(ObjectWithCaract launcherCaracts)
    {
        int effectLevel = 1 + TalentsUtil.getBonusInTalentForSpell("spellEffectLevel", launcherCaracts.talentLevelList, spellId);
        effectLevel += TalentsUtil.getEffectLevelBonus(launcherCaracts.talentLevelList, effectId);
        return effectLevel;
    }

    /// <summary>
    /// This chance and the ones below add talent bonuses to the base value with no upper bound
    /// applied.
    /// </summary>
    public int getEffectPourcent(ObjectWithCaract launcherCaracts)
    {
        return effectPourcent + TalentsUtil.getBonusInTalentForSpell("spellPourcentEffect", launcherCaracts.talentLevelList, spellId);
    }

    public int getEffectOnCastPourcent(ObjectWithCaract launcherCaracts)
    {
        return effectOnCastPourcentChance + TalentsUtil.getBonusInTalentForSpell("effectOnCastPourcentChance", launcherCaracts.talentLevelList, spellId);
    }

    public int getManaBurst(ObjectWithCaract launcherCaracts)
    {
        return manaBurst + TalentsUtil.getBonusInTalentForSpell("manaBurst", launcherCaracts.talentLevelList, spellId);
    }

    public int getStaminaBurst(ObjectWithCaract launcherCaracts)
    {
        return staminaBurst + TalentsUtil.getBonusInTalentForSpell("staminaBurst", launcherCaracts.talentLevelList, spellId);
    }

    public int getHealInPourcent(ObjectWithCaract launcherCaracts)
    {
        return healInPourcent + TalentsUtil.getBonusInTalentForSpell("spellHealPourcent", launcherCaracts.talentLevelList, spellId);
    }

    /// <summary>
    /// Codes 5 through 10 are buff targets; 5 and 9 are also single-target according to
    /// isSingleTarget.
    /// </summary>
    public bool isBuffSpell()
    {
        switch(target)
        {
            case 6:
            case 8:
            case 7:
            case 9:
            case 5:
            case 10:
                return true;
            default:
                return false;
        }
        
    }

    /// <summary>
    /// A null customReinforcementAnimation means no invocation; otherwise only the exact string
    /// "invocation" does.
    /// </summary>
    public bool isInvocation()
    {
        if(customReinforcementAnimation == null)
        {
            return false;
        }
        return customReinforcementAnimation.Equals("invocation");
    }
}
