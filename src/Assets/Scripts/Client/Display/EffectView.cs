/*
 * Fills one effect row: it takes the effect at position effectId in the game's effect list, sets
 * its sprite, and shows its translated name with the level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EffectView : MonoBehaviour {

	public Image effectImage;
	public Text nameText;

	public void loadEffectInfo(int effectId, int effectLevel) {
		Effect effect = GameModel.Instance.effectList.ElementAt(effectId);
		effectImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(effect.getSpriteName());
		nameText.text = Strings.Get(effect.name) + " " + Strings.Get("LEVEL") + " " + effectLevel;
	}
}
