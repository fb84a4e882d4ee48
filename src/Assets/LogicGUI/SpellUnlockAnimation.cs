/*
 * Shows a popup announcing an unlocked spell. It sets the spell's localised name, with the
 * UNLOCKED string appended, and the spell's icon, then shows the popup; hide removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SpellUnlockAnimation : SoundPlayer
{
	public Image spellIcon ;
	public Text spellName ; 

	// Use this for initialization
	void Start ()
	{
		base.Start() ;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void unlockSpell(int spellId)
	{
		// spellId is used as an index into GameModel's spellList.
		Spell spell = GameModel.Instance.spellList.ElementAt(spellId) ;
		spellName.text = Strings.Get(spell.name)+" "+Strings.Get("UNLOCKED") ;
		spellIcon.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spell.getSpriteName()) ;
		gameObject.SetActive(true);
	}
	public void hide()
	{
		gameObject.SetActive(false);
	}
}
