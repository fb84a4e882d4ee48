/*
 * Shows a numbered sub-effect sprite on an Image. Once subeffectId is set above zero, LateUpdate
 * swaps in that effect's sprite and starts a single 1.5-second timer; clean then resets the image
 * to the empty sprite and fires the Animator's finish trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubEffectBehaviour : MonoBehaviour {

	public int subeffectId = 0;

	public bool animationFinish = false;

	private bool timerIsActivated = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	void LateUpdate () {
		// timerIsActivated limits each effect to one scheduled clean call, and clean clears it so
		// the next id can schedule its own.
		if (this.subeffectId > 0 && !timerIsActivated) {
			activateTimerToClean();
		}

		if (GetComponent<Image> () == null) {
			Debug.LogError (gameObject.name + " doesn't have Image component !");	
		}

		if (GetComponent<Image> ().sprite != null && this.subeffectId > 0 && GetComponent<Image> ().sprite.name.Contains ("subeffect_")) {
			Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite ("sprites/fight/animations/effects/subeffect/subeffect_" + this.subeffectId);
			
			if (sprite == null) {
				return ;
			}
			GetComponent<Image> ().sprite = sprite;
			
		}
	}

	public void clean() {
		subeffectId = 0;
		// Resetting the id to 0 stops LateUpdate from swapping the sub-effect sprite back in.
		GetComponent<Image> ().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite ("sprites/empty");
		animationFinish = false;
		timerIsActivated = false;
		GetComponent<Animator>().SetTrigger("animation_finished");
	}

	public void activateTimerToClean () {
		timerIsActivated = true;
		Invoke ("clean", 1.5f);
	}
}
