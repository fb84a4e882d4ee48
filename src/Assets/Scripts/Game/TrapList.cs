/*
 * Defines trap data and a wrapper list of traps. Damage and effect chance grow linearly with trap
 * level, from base values plus per-level increments. A trap counts as applying an effect when any
 * of the life, mana or stamina values it inherits is nonzero.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapList
{
    public TrapList()
    {

    }

    public List<Trap> trapList { get; set; }

}

public class Trap : ObjectWithCaract
{
    /// <summary>
    /// No fight event is added to the group unless one is set.
    /// </summary>
    public Trap()
    {
        animationId = 0;
        addFightEventOnGroup = FightEventType.NONE;
    }

    public int trapId { get; set; }
    public DamageType damageType { get; set; }

    public string name { get; set; }

    public int fxAnimationId { get; set; }

    public int target { get; set; }
    public bool singleActivation { get; set; }

    public int damage { get; set; }
    public int pl_damage { get; set; }

    public int effectId { get; set; }
    public int effectPourcent { get; set; }
    public int pl_effectPourcent { get; set; }

    public int animationId { get; set; }

    public bool specialCast { get; set; }
    public bool shootProjectiles { get; set; }

    public FightEventType addFightEventOnGroup { get; set; }

    public int themeMin { get; set; }

    public string customTriggerSound { get; set; }

    public string getSpritePath()
    {
        return "sprites/traps/" + name;
    }

    public bool doesTrapApplyDamage()
    {
        return damage > 0;
    }

    /// <summary>
    /// life, mana and stamina are not declared here, so they come from ObjectWithCaract.
    /// </summary>
    public bool doesTrapApplyEffect()
    {
        if (life != 0 || mana != 0 || stamina != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Level 1 gives the base damage and each further level adds pl_damage: damage 10, pl_damage 3
    /// and level 4 give 10 + 3 * 3 = 19. Level 0 would subtract one increment.
    /// </summary>
    public int getDamage(int level)
    {
        return damage + pl_damage * (level - 1);
    }

    /// <summary>
    /// Same linear growth for the effect chance.
    /// </summary>
    public int getEffectPourcent(int level)
    {
        return effectPourcent + (level - 1) * pl_effectPourcent;
    }
}
