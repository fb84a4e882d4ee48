/*
 * Fires one projectile per target at once. play only starts the launch animation. finishCasting
 * takes a pooled projectile for each target, places it on the launcher and sends it at that
 * target, tagged with the target's number. touchTarget hits the fighter at the reported position,
 * hides that projectile and ends the turn once the last index is reached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultipleShotAnimation : SpellAnimation
{
    public Transform shotPrefab;
    public List<GameObject> targetGameObjectList;
    public int switchToProjectileIdAfterTouchTarget;
    public float speedAfterTouchTarget;

    public MultipleShotAnimation()
	{
    }

    override public void play()
    {
        hasFinishCasting = false;
        launcherAnimator = launcher.GetComponent<Animator>();
        targetGameObjectList = new List<GameObject>();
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
        foreach (int targetNumber in targetList)
        {
            GameObject targetGameObject = getGameObjectOfTarget(targetNumber);
            targetGameObjectList.Add(targetGameObject);
            // The target number doubles as the index into fightMain.projectileList, so each target
            // gets its own projectile slot.
            GameObject flecheExemple = FightModel.Instance.fightMain.projectileList.ElementAt(targetNumber);

            flecheExemple.SetActive(true);
            GenericProjectile proj = flecheExemple.GetComponent<GenericProjectile>();
            flecheExemple.GetComponent<RectTransform>().anchoredPosition = new Vector2(launcher.GetComponent<RectTransform>().anchoredPosition.x, launcher.GetComponent<RectTransform>().anchoredPosition.y);
            proj.reset();
            // Tagging with the target number lets touchTarget tell which fighter and projectile an
            // arrival belongs to.
            proj.positionOfTheTargetInFight = targetNumber;
            proj.spellAnimation = this;
            proj.speed = this.projectileSpeed;
            proj.GetComponent<GenericProjectile>().needOrientation = needOrientateProjectile;
            proj.setProjectileId(projectileId);
            proj.targetPosition = targetGameObject.GetComponent<RectTransform>().anchoredPosition;
            proj.needTranslate = true;
        launcher.cleanSpellAnimation();
        }
    }

    public override void touchTarget(int position)
    {
        foreach (GameObject go in targetGameObjectList)
        {
            if (go.GetComponent<Fighter>().position == position)
            {
                go.GetComponent<Fighter>().getHittedWithDelay(spell.damageType, hitDelay);
            }
        }
        FightModel.Instance.fightMain.projectileList.ElementAt(position).SetActive(false);

        // Relies on hitTarget advancing currentTarget after each touch: with three targets, only
        // the touch seen at index 2 calls nextTurn.
        if (currentTarget < (totalTargetNumber - 1))
        {
            return;
        }

        FightModel.Instance.fightMain.nextTurn(1.0f);
    }
}
