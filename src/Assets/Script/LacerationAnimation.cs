/*
 * Plays a move-and-strike sequence against the first target only. play starts the launch animation
 * and sends the launcher to that target, and touchTarget hits it after hitDelay, then ends the
 * attack after finishAttackDelay; finishCasting does nothing.
 */
using System.Linq;
using UnityEngine;

public class LacerationAnimation : SpellAnimation
{
    public LacerationAnimation()
	{
        
}

    override public void play()
    {
        int targetNumber = targetList.ElementAt(0);
        launcherAnimator = launcher.GetComponent<Animator>();
        targetGameObject = getGameObjectOfTarget(targetNumber);
        launcherAnimator.SetInteger("animation_id", animationId);
        launcherAnimator.SetTrigger("launchSpell");
        launcher.targetPosition = targetGameObject.GetComponent<RectTransform>().anchoredPosition;
        launcher.needTranslate = true;
    }

    override public void finishCasting()
    {

    }

    public override void touchTarget(int position)
    {
        targetGameObject.GetComponent<Fighter>().getHittedWithDelay(spell.damageType, hitDelay);
        launcher.hasFinishAttack(finishAttackDelay);
    }
}
