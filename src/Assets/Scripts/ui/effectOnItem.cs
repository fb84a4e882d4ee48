/*
 * Fills one effect row with its icon, localized name, description and short duration text, after
 * resetting the row's scale to 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class effectOnItem : MonoBehaviour
{
	public Image effectImage;
	public Text effectName;
	public Text effectDescription;
	public Text turnText;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void loadForEffect(Effect effect, int effectLevel)
	{
		transform.localScale = new Vector3(1,1,1);
		effectImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(effect.getSpriteName());
		effectName.color = ColorsUtil.blueColorForEffect;
		effectName.text = Strings.Get(effect.name);
		effectName.color = ColorsUtil.blueColorForEffect;

		// The same effect level drives both the description and the duration text, so one row can
		// show any level of an effect.
		effectDescription.text = effect.getDescriptionText(effectLevel, false);
		
		turnText.text = effect.getShortDurationText(effectLevel);
		turnText.color = ColorsUtil.darkOrangeText;
	}
}
