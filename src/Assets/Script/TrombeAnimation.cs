/*
 * Moves the launcher from target to target, striking each in turn. hitTarget calls play again
 * after every touch when callPlayForEachTarget is set, so play runs once per index. Each run stops
 * early once currentTarget passes the list, or else sends the launcher to a point 50 units left of
 * the next target. touchTarget hits the fighter and, on the last index, restores default speed and
 * movement and sends the launcher back.
 */
using System;
using System.Linq;
using UnityEngine;

public class TrombeAnimation : SpellAnimation
{

    public TrombeAnimation()
	{
    }

    override public void play()
    {

        Debug.Log(" TROMBE play ! current target : " + currentTarget + " max target = " + totalTargetNumber);
        if (currentTarget >= targetList.Count)
        {
            Debug.Log("security finish");
            launcher.hasFinishAttack(0.1f);
            return;
        }
        int targetNumber = targetList.ElementAt(currentTarget);
        hasHit = false;
        launcherAnimator = launcher.GetComponent<Animator>();
        // Only the first target starts the launch animation; later legs move vertically only.
        if (currentTarget > 0)
        {
            launcher.movementBehaviour = MovementBehaviour.VERTICAL_ONLY;
        }
        else
        {
            launcherAnimator.SetInteger("animation_id", animationId);
            launcherAnimator.SetTrigger("launchSpell");
        }
        targetGameObject = getGameObjectOfTarget(targetNumber);
        launcher.targetPosition = new Vector2(targetGameObject.GetComponent<RectTransform>().anchoredPosition.x - 50, targetGameObject.GetComponent<RectTransform>().anchoredPosition.y);
		launcher.needTranslate = true;
        Debug.Log(" NEW TARGET === " + launcher.targetPosition);
    }

    public override void finishCasting()
    {

    }

    public override void touchTarget(int position)
    {
        Debug.Log("touch target : " + currentTarget);
        targetGameObject.GetComponent<Fighter>().getHittedWithDelay(spell.damageType, hitDelay);

        if (currentTarget == totalTargetNumber - 1)
        {
            Debug.Log("has finish, will back to position");
            launcher.movementSpeed = Fighter.DEFAULT_SPEED;
            launcher.movementBehaviour = MovementBehaviour.DEFAULT;
            launcher.needBackToInitialPosition = true;
        }
        else
        {
            Debug.Log("touch target");
            launcher.needTranslate = false;
            launcher.lastTargetPosition = launcher.targetPosition;
            if (currentTarget == 2)
            {
                launcher.movementBehaviour = MovementBehaviour.DEFAULT;
            }
            // Uses a shorter stop distance than the 0.5 set at cast time for the following legs.
            launcher.distanceBeforeStop = 0.2f;
        }
    }
}
