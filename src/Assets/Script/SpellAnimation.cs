/*
 * Base for every spell animation. It holds the launcher, the spell, the ordered target numbers and
 * the per-target result lists, and a subclass implements play, finishCasting and touchTarget.
 * hitTarget is the shared entry for a landed hit: it records the hit, triggers the launcher's
 * hitTarget animation and runs touchTarget, then shows damage and advances currentTarget. Target
 * numbers resolve to scene objects through one of two lists, chosen by whether the launcher is a
 * monster and whether the spell is a buff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class SpellAnimation
{

    public Animator launcherAnimator;
    public string suffixAnim;
    public bool hasHit;
    public bool hasFinishCasting;
    public bool callPlayForEachTarget; // for some spells like trombe we need to use "play" method for each target
    public int animationId;

    /// <summary>
    /// hitDelay goes to getHittedWithDelay and prepareDisplayDamageAndEffect, finishAttackDelay to
    /// the launcher's hasFinishAttack, and projectileSpeed is copied to GenericProjectile.speed.
    /// </summary>
    public float hitDelay = 0.1f;
    public float finishAttackDelay = 0.5f;
    public float projectileSpeed = 0.2f;
    public int totalTargetNumber { get; set; }

    /**
     * used when the cast has to be on yourself and 
     * when nothing has to move
     */ 
    public GameObject launcherGameObject;
    public GameObject targetGameObject;
    /// <summary>
    /// Holds currentTarget indices, not fighter positions, so hitTarget runs at most once per
    /// index.
    /// </summary>
    public List<int> targetAlreadyTouched;

    public Fighter launcher;
    public Spell spell;

    public bool needOrientateProjectile = true;

    public bool isAoE;
    /// <summary>
    /// Index into targetList and the parallel result lists, starting at 0; hitTarget moves it
    /// forward.
    /// </summary>
    public int currentTarget;
    public List<int> targetList;
    public List<int> damageResultList;
    public List<bool> critResultList;
    public List<bool> paradeResultList;
    public List<bool> effectAppliedList;

    public int projectileId;

    public SpellAnimation()
	{
        targetAlreadyTouched = new List<int>();
    }

    public abstract void play();

    public abstract void finishCasting();

    public abstract void touchTarget(int position);

    public GameObject getGameObjectOfTarget(int targetNumber)
    {
        // Only logs when the number is out of range; ElementAt still runs and throws in that case.
        if (getGameObjectTargetList().Count <= targetNumber)
        {
            Debug.LogError("you search target " + targetNumber + " in a list of " + getGameObjectTargetList().Count + " targets");
        }
        return getGameObjectTargetList().ElementAt(targetNumber);
    }

    /**
     * defined the list of target where we will search the object of the target by his position
     * normaly the list is switch when the launcher is a monster
     * but for some spell, the monster can heal himself.
     * So, test on is monster AND spell is not buff makes no sense
     **/
    public List<GameObject> getGameObjectTargetList()
    {
        // A non-monster casting a non-buff spell, or a monster casting a buff, resolves against
        // monsterObjectList; every other case uses characterObjectList. Example: a monster
        // attacking gets characterObjectList.
        bool isMonsterAndHealHimselfBecauseSomeBugs = !launcher.isAMonster() && !spell.isBuffSpell();
        bool isCharacterAndHealHimself = launcher.isAMonster() && spell.isBuffSpell();
        if (isMonsterAndHealHimselfBecauseSomeBugs || isCharacterAndHealHimself)
        {
            return FightModel.Instance.fightMain.monsterObjectList;
        }
        else
        {
            return FightModel.Instance.fightMain.characterObjectList;
        }
    }

    /**
      * like getGameObjectTargetList but filtered by the list of target
     **/
    public List<GameObject> getGameObjectTargetedList()
    {
        bool isMonsterAndHealHimselfBecauseSomeBugs = !launcher.isAMonster() && !spell.isBuffSpell();
        bool isCharacterAndHealHimself = launcher.isAMonster() && spell.isBuffSpell();

        // Keeps the scene list's order, not targetList's, and adds each object once even if its
        // position repeats in targetList.
        List<GameObject> returnList = new List<GameObject>();
        if (isMonsterAndHealHimselfBecauseSomeBugs || isCharacterAndHealHimself)
        {
            foreach(GameObject go in FightModel.Instance.fightMain.monsterObjectList)
            {
                if (targetList.Contains(go.GetComponent<Fighter>().position))
                {
                    returnList.Add(go);
                }
            }
        }
        else
        {
            foreach (GameObject go in FightModel.Instance.fightMain.characterObjectList)
            {
                if (targetList.Contains(go.GetComponent<Fighter>().position))
                {
                    returnList.Add(go);
                }
            }
        }
        return returnList;
    }

    public void hitTarget(int position)
    {
        // Stops a second hit on a single-target spell and a repeat hit on an already recorded
        // index. Because the index is added before touchTarget runs, a touchTarget that calls
        // hitTarget again returns here at once.
        if ((hasHit && targetList.Count == 1) || targetAlreadyTouched.Contains(currentTarget))
        {
            return;
        }
        targetAlreadyTouched.Add(currentTarget);
        
        if (launcherAnimator == null)
        {
            Debug.Log("ERROR isBackToPositon NOT IMPLEMENTED WELL, launcherAnimator is null");
            return;
        }

        launcherAnimator.SetTrigger("hitTarget");
        hasHit = true;
        touchTarget(position);

        // For a non-bouncing AoE, damage is shown for indices 0 up to the scene list's count minus
        // one; displayDamage rejects any index at or past targetList's count.
        if (isAoE && spell.bounce == 0)
        {
            // play the animation on all the targets
            int i = 0;
            foreach (GameObject item in getGameObjectTargetList())
            {
                displayDamage(i);
                i++;
            }
        }
        else
        {
            displayDamage(currentTarget);
            // Example with three targets: a hit at index 0 shows its damage and moves
            // currentTarget to 1. For a non-bouncing spell flagged callPlayForEachTarget, it then
            // calls play for the next target; at index 2 nothing advances.
            if (currentTarget < totalTargetNumber - 1)
            {
                currentTarget++;
                if (spell.bounce == 0 && callPlayForEachTarget)
                {
                    play(); // call multi touched target
                }
            }
        }
    }

    public void displayDamage(int currentTarget)
    {
        // The parameter shadows the field and is an index into targetList and the result lists,
        // not a fighter position.
        if (targetList.Count <= currentTarget)
        {
            Debug.LogError("targetList.Count <= currentTarget, we don't play dmg");
            return;
        }
        GameObject targetGameObject = getGameObjectOfTarget(targetList.ElementAt(currentTarget));
        int effectId = -1;

        // The FX plays before the result checks, so it still shows when the damage entry is
        // missing.
        if (spell.fxAnimationId != 0)
        {
            targetGameObject.GetComponent<Fighter>().trapFXAnimator.SetInteger("secondaryAnimationId", spell.fxAnimationId);
            targetGameObject.GetComponent<Fighter>().trapFXAnimator.SetTrigger("playFX");
        }

        if (damageResultList.Count <= currentTarget
            || targetGameObject.GetComponent<Fighter>() == null)
        {
            Debug.LogError("can't apply on target : " + currentTarget + "damageResultList.Count =  " + damageResultList.Count);
            return;
        }

        if (effectAppliedList.ElementAt(currentTarget))
        {
            effectId = spell.getEffectId(launcher.getFighter());
        }
        int damage = damageResultList.ElementAt(currentTarget);
        // A negative result is a heal: -12 plays a 12-point heal, refreshes the life bar and skips
        // crit, parade and effect display.
        bool isHeal = damage < 0;
        if (isHeal)
        {
            int lifeAmount = -1 * damage;
            targetGameObject.GetComponent<Fighter>().playHealAnimation(HealType.HEAL, lifeAmount);
            targetGameObject.GetComponent<Fighter>().reloadLifeSlider();
            return;
        }
        targetGameObject.GetComponent<Fighter>().prepareDisplayDamageAndEffect(damage, critResultList.ElementAt(currentTarget), paradeResultList.ElementAt(currentTarget), effectId, launcher.getEffectLevel(spell.spellId), false, hitDelay);
    }

    public void isBackToPosition()
    {
        // Resets the draw order to 5, the same value AnimationManager sets when the spell starts.
        launcher.GetComponent<SpriteRenderer>().sortingOrder = 5;

        if (launcherAnimator == null)
        {
            Debug.Log("ERROR isBackToPositon NOT IMPLEMENTED WELL, launcherAnimator is null");
            return;
        }
        launcherAnimator.SetTrigger("isBackToPosition");
    }
}
