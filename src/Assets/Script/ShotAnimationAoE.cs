/*
 * Projectile shot aimed at a single area object instead of at each fighter. play picks the area
 * object on the launcher's opposing side, and finishCasting sends projectile slot 0 from the
 * launcher to it. touchTarget then hits all targeted fighters at once and applies effects of
 * non-damaging spells. It then plays the area effect, hides the projectile and ends the turn.
 */
using System.Linq;
using UnityEngine;

public class ShotAnimationAoE : ShotAnimation
{
    public ShotAnimationAoE()
	{
        
    }

    override public void play()
    {
        hasFinishCasting = false;
        launcherAnimator = launcher.GetComponent<Animator>();
        // A monster launcher aims at aoeCharacterObject, anyone else at aoeMonsterObject.
        if (launcher.isAMonster())
        {
            targetGameObject = FightModel.Instance.fightMain.aoeCharacterObject;
        }
        else
        {
            targetGameObject = FightModel.Instance.fightMain.aoeMonsterObject;
        }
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
        proj.reset();
        proj.spellAnimation = this;
        proj.speed = this.projectileSpeed;
        proj.setProjectileId(projectileId);
        projectile.GetComponent<RectTransform>().anchoredPosition = new Vector2(launcher.GetComponent<RectTransform>().anchoredPosition.x, launcher.GetComponent<RectTransform>().anchoredPosition.y);
        proj.targetPosition = targetGameObject.GetComponent<RectTransform>().anchoredPosition;
        proj.needTranslate = true;
    }

    public override void touchTarget(int position)
    {
        // targetIndex counts in the order of getGameObjectTargetedList and selects each fighter's
        // entry in effectAppliedList.
        int targetIndex = 0;
        foreach (GameObject go in getGameObjectTargetedList())
        {
            go.GetComponent<Fighter>().getHittedWithDelay(spell.damageType, 0);
            int effectId = spell.getEffectId(launcher.getFighter());
            // si un effet est associés et que le sort ne fait pas de dommage alors il s'agit d'un sort d'effet
            // si le sort fait de l'effet mais qu'il fait aussi du dommage alors l'effet est géré par getHitted
            if (effectId > 0
                && spell.dmg == 0
                && effectAppliedList.ElementAt<bool>(targetIndex))
            {
                Fighter target = go.GetComponent<Fighter>();
                Effect effect = GameModel.Instance.effectList.ElementAt(effectId);
                target.applyAndPlayEffect(effect.effectId, launcher.getEffectLevel(spell.spellId), false);
            }
            targetIndex++;
        }
        targetGameObject.GetComponent<Animator>().SetInteger("effect_animation_id", animationId);
        targetGameObject.GetComponent<Animator>().SetTrigger("playEffect");
        projectile.SetActive(false);
        // hitTarget(-1) shows the damage numbers when touchTarget is called directly. When
        // touchTarget itself came from hitTarget, this nested call returns at its guard, and the
        // outer call shows them after nextTurn has been requested.
        hitTarget(-1);
        FightModel.Instance.fightMain.nextTurn(1.0f);
    }
}
