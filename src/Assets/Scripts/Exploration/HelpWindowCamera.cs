/*
 * When the system language is not French, replaces both tutorial images with the touch_w and
 * touch_a sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpWindowCamera : HelpWindow {
	public Image imageTop;
	public Image imageLeft;

	public void Start(){
		base.Start();
		if (Application.systemLanguage != SystemLanguage.French) {
			imageTop.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/tuto/touch_w");
			imageLeft.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/tuto/touch_a");
		}
	}
}
