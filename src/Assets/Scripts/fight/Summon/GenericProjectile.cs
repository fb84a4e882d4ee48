/*
 * Moves a spell projectile toward a target point and reports the hit. Each frame while
 * needTranslate is true, Update either flips the sprite once to face the target or, when
 * needOrientation is false, spins it by 15 degrees per frame, and then steps it toward
 * targetPosition. Reaching the target, or passing it on x, calls hitTarget, which tells the
 * SpellAnimation which fighter position was hit and stops the projectile sound. reset clears the
 * facing and the previous direction.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/* Projectile usage : Every projectile need GetComponent<GenericProjectile>().spellAnimation reference with SpellAnimation instance, GetComponent<GenericProjectile>().getAnimator().SetInteger("projectile_id", projectileId); with projectileId the id from json sprite config, GetComponent<GenericProjectile>().haveFinishTranslation if the projectile has finish to move, and call after finish translation : spellAnimation.hitTarget(positionOfTheTargetInFight)*/
public class GenericProjectile : MonoBehaviour {

    public bool needTranslate { get; set; }
    public Vector2 targetPosition { get; set; }
    public float speed = 0.3f;

    public GameObject projectileSprite;
    public SpellAnimation spellAnimation { get; set; }
    public bool haveFinishTranslation;
    public int positionOfTheTargetInFight;
    private bool rotationInitialized;

    public bool needOrientation = true;
    private int i = 1;

    void Start() {
    }

    /// <summary>
    /// Direction of the previous step; it stays (0,0) until the first step and is used to detect
    /// passing the target.
    /// </summary>
    private Vector2 oldVector = new Vector2(0, 0);
    
    void Update() {
        if (needTranslate) {
            if(!rotationInitialized && needOrientation) { 
                checkRotation();
            }

            if (!needOrientation) {
                projectileSprite.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, i));
                i += 15;
            }

            moveToTargetPosition();
        }
    }
	
    public void setProjectileId(int projectileId) {
        gameObject.SetActive(true);
        // The renderer is hidden while the animator's projectile_id is changed and shown again
        // afterwards.
        projectileSprite.GetComponent<SpriteRenderer>().enabled = false;
		getAnimator().SetInteger("projectile_id",projectileId); 
        if (!needOrientation) {
            getAnimator().SetTrigger("activateRotation");
		}
        projectileSprite.GetComponent<SpriteRenderer>().enabled = true;    
	}

    public Animator getAnimator() {
		return this.projectileSprite.GetComponent<Animator>();
    }

    public void reset() {
        rotationInitialized = false;
        projectileSprite.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        oldVector = new Vector2(0, 0);
    }

    public void checkRotation() {
		rotationInitialized = true;	
        if (this.GetComponent<RectTransform>().anchoredPosition.x > targetPosition.x) {
			// An x scale of -100 mirrors the sprite to face left when it starts to the right of
			// the target.
			transform.localScale = new Vector3(-100 , 100, 1);
        } else {
			transform.localScale = new Vector3(100 , 100, 1);
        }			
	}

    /// <summary>
    /// Zero counts as the same sign as anything, so only a strict change from positive to negative,
    /// or back, returns false.
    /// </summary>
    private bool haveSameSign(float num1, float num2) {
        if (num1 > 0 && num2 < 0) {
            return false;
        }
        else if (num1 < 0 && num2 > 0) {
            return false;
        }
        return true;
    }

    private void moveToTargetPosition() {
        // Within 0.5 scaled units of the target the speed is halved, and within 0.2 the target
        // counts as reached. With CHAR_SCALING 1, a projectile 0.3 units away moves at half speed.
        float newSpeed = speed * DevUtils.CHAR_SCALING;
        Vector2 actualPosition = this.GetComponent<RectTransform> ().anchoredPosition;

        float coefficient = 1;
        float margin = 0.2f;

        if (Vector2.Distance(actualPosition, targetPosition) > margin * DevUtils.CHAR_SCALING) {

            if (Vector2.Distance(actualPosition, targetPosition) < 0.5f * DevUtils.CHAR_SCALING) {
                coefficient = 2;
            }

            Vector2 direction = targetPosition - actualPosition;

            direction.Normalize();

            if (oldVector.x == 0 && oldVector.y == 0) {
                oldVector = direction;
            }

            // A flipped sign of the x direction means the last step went past the target on x, so
            // the projectile counts as having hit instead of turning back.
            if (!haveSameSign(oldVector.x, direction.x)) {
				hitTarget ();
                return;
            }

            oldVector = direction;

            // Step length is speed times CHAR_SCALING times deltaTime along the normalized
            // direction, divided by the coefficient.
            GetComponent<RectTransform>().transform.Translate(direction.x * newSpeed / coefficient * Time.deltaTime, direction.y * newSpeed / coefficient * Time.deltaTime, 0);
        } else {
            hitTarget();
        }
    }

    public void hitTarget() {
        spellAnimation.hitTarget(positionOfTheTargetInFight);
        projectileSprite.GetComponent<ProjectileSound>().stopSound();
    }
}
