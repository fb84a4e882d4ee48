/*
 * Fires one projectile that travels from target to target in targetList order. play aims at the
 * first target and starts the launch animation. finishCasting takes projectile slot 0, puts it on
 * the launcher and sends it at that target. Each touchTarget hits the current fighter and either
 * redirects the projectile to the next one or hides it and ends the turn.
 */
using System.Linq;
using UnityEngine;

public class ShotAnimation : SpellAnimation
{
    public Transform shotPrefab;
    /// <summary>
    /// Kept so touchTarget can redirect or hide the same pooled projectile.
    /// </summary>
    public GameObject projectile;
    public int switchToProjectileIdAfterTouchTarget;
    /// <summary>
    /// Non-zero values replace the projectile id and speed for the legs after the first hit.
    /// </summary>
    public float speedAfterTouchTarget;

    public ShotAnimation()
	{
    }

    override public void play()
    {
        hasFinishCasting = false;
        int targetNumber = targetList.ElementAt(0);
        launcherAnimator = launcher.GetComponent<Animator>();
        targetGameObject = getGameObjectOfTarget(targetNumber);
        launcherAnimator.SetInteger("animation_id", animationId);
        launcherAnimator.SetTrigger("launchSpell");
    }

    override public void finishCasting()
    {
        if (hasFinishCasting)
        {
            return;
        }
        hasFinishCasting = true;
        projectile = FightModel.Instance.fightMain.projectileList.ElementAt(0);
        projectile.SetActive(true);
        GenericProjectile proj = projectile.GetComponent<GenericProjectile>();
        projectile.GetComponent<RectTransform>().anchoredPosition = new Vector2(launcher.GetComponent<RectTransform>().anchoredPosition.x, launcher.GetComponent<RectTransform>().anchoredPosition.y);
        proj.reset();
        proj.spellAnimation = this;
        proj.speed = this.projectileSpeed;
        projectile.GetComponent<GenericProjectile>().needOrientation = needOrientateProjectile;
        proj.setProjectileId(projectileId);
        proj.targetPosition = targetGameObject.GetComponent<RectTransform>().anchoredPosition;
        proj.needTranslate = true;
        launcher.cleanSpellAnimation();
    }

    public override void touchTarget(int position)
    {
        // Heal spells skip the hit reaction.
        if (!spell.isHeal)
        {
            targetGameObject.GetComponent<Fighter>().getHittedWithDelay(spell.damageType, hitDelay);
        }
        // if more than one target
        if (currentTarget < (totalTargetNumber - 1))
        {
            int nextTarget = targetList.ElementAt(currentTarget + 1);
            targetGameObject = getGameObjectOfTarget(nextTarget);
            GenericProjectile proj = projectile.GetComponent<GenericProjectile>();
            proj.targetPosition = targetGameObject.GetComponent<RectTransform>().anchoredPosition; ;
            proj.needTranslate = true;
            if (switchToProjectileIdAfterTouchTarget != 0)
            {
                Debug.Log("switch projectile to : " + switchToProjectileIdAfterTouchTarget);
                proj.setProjectileId(switchToProjectileIdAfterTouchTarget);
            }
            if (speedAfterTouchTarget != 0)
            {
                proj.speed = speedAfterTouchTarget;
            }
        }
        else
        {
            projectile.SetActive(false);
            FightModel.Instance.fightMain.nextTurn(1.0f);
        }
        
    }
}
