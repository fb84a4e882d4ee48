using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the SpellAnimation that matches spell.animationId, fills it with the cast results, starts
/// it and stores it on the launcher.
/// </summary>
public class AnimationManager
{
    private static bool crit, parade, effect;

    public AnimationManager()
	{
	}

    /// <summary>
    /// The four result lists run in parallel with targetList, so entry i of each describes target
    /// i. Single-target animations read targetList[0] in play, so targetList must not be empty.
    /// </summary>
    public static void playAnimation(Spell spell, Fighter launcher, List<int> targetList, List<int> damageResultList, List<bool> critResultList, List<bool> paradeResultList , List<bool> effectApplied)
    {

        // Sets the same sorting order that isBackToPosition restores once the launcher is back.
        launcher.GetComponent<SpriteRenderer>().sortingOrder = 5;
        launcher.hideSpells(); // dont know why but when some spell console error "object not defined" overlayer index is very high so it stay above spell and mask the clic
        // This default speed is set before the switch so that a case, such as the one for
        // animation 4, can override it.
        launcher.movementSpeed = 2f;

        SpellAnimation animation = null;

        switch (spell.animationId)
        {
            case 0: // hit melee
                animation = new HitAnimation();
                break;
            case 1: // user char : savane attack
                animation = new ShotAnimation();
                // The MULTIPLE_SHOT talent replaces the single projectile with one projectile per
                // target.
                if (TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "MULTIPLE_SHOT"))
                {
                    animation = new MultipleShotAnimation();
                }
                animation.projectileSpeed = 0.4f;
                animation.projectileId = spell.projectileId;
                // The id set by FIRE_SHOT is kept, because the projectile check after the switch
                // skips animation 1 when the launcher has this talent.
                if (TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "FIRE_SHOT"))
                {
                    animation.projectileId = 11;
                }
                break;
            case 2: // slash : blade / sword - epee, lames
                animation = new HitAnimation();
                break;
            case 3: // brise os for savage
                animation = new HitAnimation();
                animation.hitDelay = 0.4f;
                animation.finishAttackDelay = 0.8f;
                
                break;
            case 4: // user chago : trombe animation
                animation = new TrombeAnimation();
                launcher.movementSpeed = 1.5f;
                // The launcher stops this far from the first target. TrombeAnimation lowers it to
                // 0.2 for the later targets.
                launcher.distanceBeforeStop = 0.5f;
                animation.hitDelay = 0.1f;
                // With this flag, and when the spell does not bounce, hitTarget calls play again
                // for each following target.
                animation.callPlayForEachTarget = true;
                break;
            case 5: // user feca : arakmanule
                animation = new ShotAnimation();
                if (spell.isMultipleShot)
                {
                    animation = new MultipleShotAnimation();
                }
                animation.projectileSpeed = 0.3f;
                animation.projectileId = spell.projectileId;
                break;
            case 6: // use de l'eca ; baton 
                animation = new HitAnimation();
                break;
            case 7: // user enu : arc enu
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.15f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 8: // user eca : piege bouftou
                animation = new CastAnimation();
                break;
            case 9: // user iop : puissance d'iop 
                animation = new CastAnimation();
                break;
            case 10: // user xelor : sablier
                animation = new ShotAnimationAoE();
                // isAoE makes hitTarget show damage on every object of the target side instead of
                // only the current target, as long as spell.bounce is 0.
                animation.isAoE = true;
                animation.projectileSpeed = 0.3f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 11: // user osa : javelot
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.4f;
                break;
            case 12: // user sadida : lacération
                animation = new LacerationAnimation();
                animation.hitDelay = 0.6f;
                animation.finishAttackDelay = 0.8f;
                break;
            case 13: // user eni : festin de chaire
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.15f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 14: // user sadi : racine
                animation = new CastAnimation();
                break;
            case 15: // user cra : fleche magique
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.5f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 16: // user crao : coup de bouklier
                animation = new HitAnimation();
                animation.hitDelay = 0.2f;
                break;
            case 17: // user osa : pression typhon
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.3f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 18: // user sadi : rage de sevines, détriment
                animation = new HitAnimation();
                break;
            case 19: // user ush : désinvoc
                animation = new HitAnimation();
                break;
            case 20: // user panda : bambou vicieux
                animation = new CastAnimation();
                break;
            case 21: // user ouginak : muscle de piaf
                animation = new CastAnimation();
                break;
            case 22: // user ouginack : charge bondissante 
                animation = new HitAnimation();
                break;
            case 23: // user sacri : brise os
                animation = new HitAnimation();
                animation.hitDelay = 0.8f;
                animation.finishAttackDelay = 0.9f;
                break;
            case 24: // user sram : cuivrure 
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.2f;
                animation.projectileId = spell.projectileId;
                break;
            case 25: // user forgelance : coups du forgelance
                // Returns before any animation is built, so nothing plays and
                // launcher.spellAnimation keeps its previous value.
                return;
            case 26: // user panda : piege vicieux 
                animation = new CastAnimation();
                break;
            case 27: // user xelor : lancer de sablier
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.3f;
                ((ShotAnimation)animation).speedAfterTouchTarget = 0.15f;
                break;
            case 28: // user osa : connaissance des poisons
                animation = new CastAnimation();
                break;
            case 29: // user eni : toucher douloureux
                animation = new HitAnimation();
                break;
            case 30: // user sadi : piege de turquasse
                animation = new CastAnimation();
                break;
            case 31: // user sacri : fléau
                animation = new CastAnimation();
                break;
            case 32: // user sadi : épine 
                animation = new HitAnimation();
                break;
            case 33: // user cra : flèche adaptative
               animation = new CastAnimation();
                break;
            case 34: // user cra : flèche ralentissante
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.3f;
                animation.projectileId = spell.projectileId;
                ((ShotAnimation)animation).switchToProjectileIdAfterTouchTarget = 9;
                ((ShotAnimation)animation).speedAfterTouchTarget = 0.1f;
                break;
            case 35: // user ouginack : tacle
                animation = new HitAnimation();
                break;
            case 36: // user ouginack : passer son tour
                animation = new PassTurnAnimation();
                break;
            case 37: // user osa : souff d'épine 
                animation = new HitAnimation();
                break;
            case 38: // user osa : vole éssence
                animation = new HitAnimation(); 
                break;
            case 39: // user sadi : ronce insidieuse
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.2f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 40: // user xelor : cadran vicieux
                animation = new CastAnimation();
                break;
            case 41: // user ouginack : coup de pompe 
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.15f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 42: // user ouginack : muscle de piaf
                animation = new CastAnimation();
                break;
            case 43: // user eca : peur bouftou
                animation = new CastAnimation();
                break;
            case 44: // user sram : chausse trappe
                animation = new ShotAnimationAoE();
                animation.isAoE = true;
                animation.projectileSpeed = 1;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 45: // user forge : invocation chaffer
                animation = new CastAnimation();
                break;
            case 46: // user sadi : fouet
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.15f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 47: // user enu : racine vicieuses
                animation = new CastAnimation();
                break;
            case 48: // user ouginak : coup de tarla
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.15f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 49: // user osa : soif de sang
                animation = new CastAnimation();
                break;
            case 50: // user forgeron : coup du marteau
                animation = new ShotAnimation();
                animation.projectileSpeed = 0.15f;
                ((ShotAnimation)animation).projectileId = spell.projectileId;
                break;
            case 51: // user forgeron : forgeron demoniaque
                animation = new CastAnimation();
                break;
            case 52: // user iop : fulmicoup
                animation = new HitAnimation();
                break;
            case 53: // user sacri : fleau
                animation = new CastAnimation();
                break;
            case 54: // user panda : banpajo
                animation = new CastAnimation();
                break;
            case 55: // user forgelance : véranda des roches
                animation = new CastAnimation();
                break;
            default:
                // Unknown ids also return without animating or touching launcher.spellAnimation.
                Debug.Log("## ERROR : animation not managed : " + spell.animationId);
                return;

        }

        // A projectileId of 0 keeps the id and orientation that the case and class defaults set. A
        // nonzero id overrides the one set in the switch, except the FIRE_SHOT one.
        if (spell.projectileId != 0)
        {
            if (spell.animationId != 1 || !TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "FIRE_SHOT"))
            {
                animation.projectileId = spell.projectileId;
            }
            animation.needOrientateProjectile = spell.needOrientateProjectile;
        }

        animation.animationId = spell.animationId;
        animation.launcher = launcher;
        animation.spell = spell;
        animation.launcherAnimator = launcher.getAnimator();
        animation.suffixAnim = spell.suffixAnim;

        animation.targetList = targetList;
        // Fixed here from targetList.Count. The subclasses treat currentTarget ==
        // totalTargetNumber - 1 as the last target, so 3 targets end the spell on index 2.
        animation.totalTargetNumber = targetList.Count;
        animation.damageResultList = damageResultList;
        animation.critResultList = critResultList;
        animation.paradeResultList = paradeResultList;
        animation.effectAppliedList = effectApplied;
        // Cleared so that hitTarget accepts the first hit of this cast.
        animation.hasHit = false;

        animation.play();

        launcher.spellAnimation = animation;
    }

}
