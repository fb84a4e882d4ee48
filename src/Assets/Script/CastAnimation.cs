/*
 * Plays a spell cast in place, with no movement or projectile. play only starts the launcher's
 * launchSpell animation. finishCasting then, once per cast, applies effects, damage, heal numbers
 * and FX to every targeted fighter and reveals reinforcement monsters. It then asks fightMain for
 * the next turn after 2 seconds.
 */
using System;
using System.Linq;
using UnityEngine;

public class CastAnimation : SpellAnimation
{
    public CastAnimation()
	{
    }

    override public void play()
    {
        hasFinishCasting = false;
        launcherAnimator = launcher.getAnimator();
        launcherAnimator.SetInteger("animation_id", animationId);
        launcherAnimator.SetTrigger("launchSpell");
    }

    override public void finishCasting()
    {
        // hasFinishCasting makes a second call a no-op, so targets are not hit twice.
        if (hasFinishCasting)
        {
            Debug.Log("has finish casting already applied");
            return;
        }
        hasFinishCasting = true;

        foreach (GameObject targetGameObject in getGameObjectTargetedList())
        {
            Fighter target = targetGameObject.GetComponent<Fighter>();

            // The target's index within getGameObjectTargetedList picks its entry in
            // effectAppliedList and the index passed to displayDamage.
            int effectId = spell.getEffectId(launcher.getFighter());
            // si un effet est associés et que le sort ne fait pas de dommage alors il s'agit d'un sort d'effet
            // si le sort fait de l'effet mais qu'il fait aussi du dommage alors l'effet est géré par getHitted
            if (effectId > 0 
                && spell.dmg == 0
                && effectAppliedList.ElementAt<bool>(getGameObjectTargetedList().IndexOf(targetGameObject)))
            {
                Effect effect = GameModel.Instance.effectList.ElementAt(effectId);
                target.applyAndPlayEffect(effect.effectId, launcher.getEffectLevel(spell.spellId), false);
            }
            // Damaging spells use the spell's own hittedDelay, not the animation's hitDelay.
            if (spell.dmg > 0)
            {
                target.getHittedWithDelay(spell.damageType, spell.hittedDelay);
                displayDamage(getGameObjectTargetedList().IndexOf(targetGameObject));
            }
            if (spell.isHeal)
            {
                displayDamage(getGameObjectTargetedList().IndexOf(targetGameObject));
            }
            if (spell.fxAnimationId != 0)
            {
                target.trapFXAnimator.SetInteger("secondaryAnimationId", spell.fxAnimationId);
                target.trapFXAnimator.SetTrigger("playFX");
            }
        }

        if (spell.isReinforcement)
        {
            Debug.Log("show reinforcement on " + getGameObjectTargetedList().Count + " positions");
            foreach (GameObject targetGameObject in getGameObjectTargetedList())
            {
                // Only targeted objects that carry a monster are shown. Each is activated and its
                // sprite is hidden for 0.5 seconds. The trigger is reinforcement, or summoned when
                // the custom animation is "invocation"; any other name is only logged.
                if (targetGameObject.GetComponent<MonsterInFight>().monster != null)
                {
                    targetGameObject.SetActive(true);
                    targetGameObject.GetComponent<MonsterInFight>().hideCharSpriteDuring(0.5f);
                    if (spell.customReinforcementAnimation == null)
                    {
                        targetGameObject.GetComponent<Animator>().SetTrigger("reinforcement");
                    } else if (spell.customReinforcementAnimation.Equals("invocation"))
                    {
                        targetGameObject.GetComponent<Animator>().SetTrigger("summoned");
                    } else
                    {
                        Debug.LogError("Custom reinforcement animation : " + spell.customReinforcementAnimation + " not managed");
                    }
                }
            }
        }

        FightModel.Instance.fightMain.nextTurn(2.0f, true);
    }

    public override void touchTarget(int position)
    {
        // Entered through hitTarget, the nested hitTarget(-1) returns at its guard because
        // currentTarget is already recorded; called directly, it runs the full hit sequence.
        if (spell.dmg > 0)
        {
            Debug.LogError("soudn't pass by here");
            hitTarget(-1);
        }
    }
}
