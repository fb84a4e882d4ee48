using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// No launcher animation plays. play calls finishCasting directly, so effects and the next turn
/// happen in the same call.
/// </summary>
public class PassTurnAnimation : SpellAnimation
{
    public PassTurnAnimation()
	{
    }

    override public void play()
    {
        finishCasting();
    }

    override public void finishCasting()
    {
        if (hasFinishCasting)
        {
            Debug.Log("has finish casting already applied");
            return;
        }
        hasFinishCasting = true;

        foreach (GameObject targetGameObject in getGameObjectTargetedList())
        {
            Fighter target = targetGameObject.GetComponent<Fighter>();

            int effectId = spell.getEffectId(launcher.getFighter());
            // si un effet est associés et que le sort ne fait pas de dommage alors il s'agit d'un sort d'effet
            // si le sort fait de l'effet et des dommages alors ce sont les dommages qui portent l'effet
            if (effectId > 0
                && spell.dmg == 0
                && effectAppliedList.ElementAt<bool>(getGameObjectTargetedList().IndexOf(targetGameObject)))
            {
                Effect effect = GameModel.Instance.effectList.ElementAt(effectId);
                target.applyAndPlayEffect(effect.effectId, launcher.getEffectLevel(spell.spellId), false);
            }
            if (spell.dmg > 0)
            {
                target.getHittedWithDelay(spell.damageType, spell.hittedDelay);
                Debug.Log("display dmg on target : " + currentTarget);
                displayDamage(getGameObjectTargetedList().IndexOf(targetGameObject));
            }
            if (spell.fxAnimationId != 0)
            {
                target.trapFXAnimator.SetInteger("secondaryAnimationId", spell.fxAnimationId);
                target.trapFXAnimator.SetTrigger("playFX");
            }
        }
        
        FightModel.Instance.fightMain.nextTurn(1.0f, true);
    }

    /// <summary>
    /// Left empty because nothing travels to a target.
    /// </summary>
    public override void touchTarget(int position)
    {
        
    }
}
