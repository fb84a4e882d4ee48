/*
 * Fills a small spell card with the spell's cached sprite, its localized title and description,
 * and its mana and stamina costs computed from the given talent list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpellSmallDetail : MonoBehaviour {
	
	public Image image;
	public Text title;
	public Text description;
	public GameObject manaContainer;
	public Text manaCost;
	public Text staminaCost;
	public Text levelReq;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void load(Spell spell,List<TalentLevel> talentList,int indice)
	{
		image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spell.getSpriteName());

		this.title.text = Strings.Get( spell.name);
		// The description is localized under the spell name with a "_DESC" suffix.
		this.description.text = Strings.Get( spell.name+"_DESC");
		
		this.manaCost.text = string.Empty+spell.getManaCost(talentList);
		this.staminaCost.text = string.Empty+spell.getStaminaCost(talentList);

		// Slots 1, 2 and 3 require levels 1, 3 and 5; any other indice leaves levelReq's text
		// unchanged.
		switch(indice)
		{
			case 1:
				levelReq.text = "1";
				break;
			case 2:
				levelReq.text = "3";
				break;
			case 3:
				levelReq.text = "5";
				break;
		}
	}
}
