/*
 * Describes one skill's data and derives its per-warrior values. Each cost or monster-count bound
 * is the stored base plus a bonus that TalentsUtil looks up from the warrior's talentLevelList by
 * a key string and this skillId. Cost reporting picks a single resource, checking life, then mana,
 * then stamina, so getCostNumber and getTypeCost always agree on which one applies. Lock state and
 * counter kind are read from flags and from the counter string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Skill
{
    /// <summary>
    /// Defaults are a pourcent of 100, a monster range of 1 to 6, the hide-token animation on, and
    /// an empty rather than null resistanceList.
    /// </summary>
    public Skill()
    {
        pourcent = 100;

        minMonster = 1;
        maxMonster = 6;
        playHideTokenAnimation = true;
        resistanceList = new List<int>();
    }

    public int skillId { get; set; }
    public string name { get; set; }
    public SkillType type { get; set; }
    public bool isLockByDefault { get; set; }
    public bool singleUse { get; set; }
    public string counter { get; set; }
    public DamageType counterType { get; set; }
    public bool disableTrap { get; set; }
    public bool avoidFight { get; set; }
    public int minMonster { get; set; }
    public int maxMonster { get; set; }
    public string specialSkill { get; set; }
    public bool takeTrapAlone { get; set; }
    public List<int> resistanceList { get; set; }
    public bool playHideTokenAnimation { get; set; }

    public int effectId { get; set; }
    public int EffectActivation { get; set; }
    public int pourcent { get; set; }
    public EffectActivation activationCondition { get; set; }

    public bool positionChangePermaEffect { get; set; }
    public int effectInFrontLine { get; set; }
    public int effectInBackLine { get; set; }

    public int life { get; set; }
    public int mana { get; set; }
    public int stamina { get; set; }

    public string sound { get; set; }

    public string getImagePath()
    {
        return "sprites/skills/skill_" + skillId;
    }

    /// <summary>
    /// A skill that is not locked by default is unlocked without consulting TalentsUtil, because ||
    /// short-circuits; otherwise it needs an unlocking talent in the warrior's talentLevelList.
    /// </summary>
    public bool isSkillUnlocked(Warrior warrior)
    {
        return !isLockByDefault || TalentsUtil.hasUnlockSkill(warrior.talentLevelList, skillId);
    }

    /// <summary>
    /// Only the first nonzero base cost counts, in the order life, mana, stamina. With life 0 and
    /// mana 20 this returns 20 plus any skillMana talent bonus and ignores stamina. Zero is
    /// returned when all three bases are zero, even if talents would add a bonus.
    /// </summary>
    public int getCostNumber(Warrior warrior)
    {
        if (life != 0)
        {
            return getLifeCost(warrior);
        }
        else if (mana != 0)
        {
            return getManaCost(warrior);
        }
        else if (stamina != 0)
        {
            return getStaminaCost(warrior);
        }
        return 0;
    }

    /// <summary>
    /// Uses the same order and tests as getCostNumber, so it names the resource whose cost that
    /// method returned, or empty when no base cost is set.
    /// </summary>
    public string getTypeCost()
    {
        if (life != 0)
        {
            return "life";
        }
        else if (mana != 0)
        {
            return "mana";
        }
        else if (stamina != 0)
        {
            return "stamina";
        }
        return string.Empty;
    }

    /// <summary>
    /// The talent bonus is added to the stored cost, so life 5 with a bonus of -2 gives 3; the
    /// result is not clamped.
    /// </summary>
    public int getLifeCost(Warrior warrior)
    {
        return life + TalentsUtil.getBonusInTalentForSkill("skillLife", warrior.talentLevelList, skillId);
    }

    public int getManaCost(Warrior warrior)
    {
        return mana + TalentsUtil.getBonusInTalentForSkill("skillMana", warrior.talentLevelList, skillId);
    }

    public int getStaminaCost(Warrior warrior)
    {
        return stamina + TalentsUtil.getBonusInTalentForSkill("skillStamina", warrior.talentLevelList, skillId);
    }

    /// <summary>
    /// A null counter is logged and treated as not a monster counter; otherwise the match against
    /// "monster" is exact and case-sensitive.
    /// </summary>
    public bool isMonsterCounter()
    {
        if(counter == null)
        {
            Debug.LogError("counter null for counter type : " + counterType);
            return false;
        }
        return (counter != null && counter.Equals("monster"));
    }

    /// <summary>
    /// Same null handling as isMonsterCounter, matching "trap" exactly.
    /// </summary>
    public bool isTrapCounter()
    {
        if (counter == null)
        {
            Debug.LogError("counter null for counter type : " + counterType);
            return false;
        }
        return counter.Equals("trap");
    }

    /// <summary>
    /// Each bound is its base plus a talent bonus: minMonster 1 with a skillMinMonster bonus of 1
    /// gives 2, and getMaxMonsterCondition does the same with maxMonster.
    /// </summary>
    public int getMinMonsterCondition(Warrior warrior)
    {
        return minMonster + TalentsUtil.getBonusInTalentForSkill("skillMinMonster", warrior.talentLevelList, skillId);
    }

    public int getMaxMonsterCondition(Warrior warrior)
    {
        return maxMonster + TalentsUtil.getBonusInTalentForSkill("skillMaxMonster", warrior.talentLevelList, skillId);
    }
}
