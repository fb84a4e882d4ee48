/*
 * Fills a spell detail view with name, description, icon, costs and the passive flag. For
 * attacking spells it then shows the damage type and base damage; otherwise it shows a stat line
 * and duration for the spell's effect. A second section shows the effect with its chance or, for
 * spells without an effect, a mana or stamina burst. Costs and damage are computed for the given
 * launcher, and effect values scale with effectLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SpellDetail : MonoBehaviour {

	public Text spellName;
	public Image spellImage;
	public Text spellDesc;

	public Image damageType;
	public Text baseDamages;
	public Text ratioDamages;

	public Text effectPercent;
	public Text effectDescription;
	public Text effectDuration;
	public GameObject effectContainer;
	public GameObject effectViewer;
	public GameObject applyLabel;
	public GameObject damageLabel;

	public GameObject noCostContainer;
	public CostContainer lifeCostContainer;
	public CostContainer manaCostContainer;
	public CostContainer staminaCostContainer;
	public GameObject costLabel;
	public GameObject passiveLabel;

	public GameObject silenceContainer;
	
	public Image lvl;

	public void loadSpellDetails(Spell spell, ObjectWithCaract launcher, EffectManager effectManager, int effectLevel){

		spellName.text = Strings.Get(spell.name);
		spellName.color = ColorsUtil.blueColorForEffect;
		spellDesc.text = Strings.Get(spell.name+"_DESC");
		spellImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spell.getSpriteName());

		costLabel.SetActive(!spell.passive);
		passiveLabel.SetActive(spell.passive);

		// The no-cost notice shows only for active spells with no cost; passive spells show the
		// passive label instead.
		noCostContainer.SetActive(!spell.hasAnyCost() && !spell.passive);
		lifeCostContainer.loadCost(spell.getLifeCost(launcher.talentLevelList));
		manaCostContainer.loadCost(spell.getManaCost(launcher.talentLevelList));
		staminaCostContainer.loadCost(spell.getStaminaCost(launcher.talentLevelList));

		
		
		// efffet 1
		int effectId = spell.getEffectId(launcher);


		// A positive dmg counts as an attack. The damage type picks one stat icon, and a type not
		// listed leaves the previous sprite.
		if(spell.dmg > 0)
		{
			// skill de type attack
			damageLabel.SetActive(true);
			baseDamages.gameObject.SetActive(true);
			damageLabel.GetComponent<Text>().text = Strings.Get("DAMAGE");

			damageType.gameObject.SetActive(true);
			switch(spell.damageType)
			{
			case DamageType.PHYSICAL:
				damageType.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/str");
				break;
			case DamageType.MAGICAL:
				damageType.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/mag");
				break;
			case DamageType.PUR:
				damageType.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/pur");
				break;
			}
			baseDamages.text = spell.getBaseDamageForFighter(launcher).ToString();
		}else{
			// sinon

			damageLabel.SetActive(false);
			baseDamages.gameObject.SetActive(false);

			// The effect id indexes the global effect list.
			Effect effect1 = GameModel.Instance.effectList.ElementAt(effectId) ;



			damageType.gameObject.SetActive(false);

			// Only ids 1, 2, 3, 9 and 11 write a stat line, computed as base plus level times the
			// per-level value: crit 5 with pl_crit 2 at level 3 gives +11%. Other ids leave
			// ratioDamages unchanged.
			if(effectId == 1)
			{
				ratioDamages.text = Strings.Get("PHYSICAL_RES") +" : +"+(effect1.resPhysical+effectLevel*effect1.pl_resPhysical)+"%";
			}
			
			if(effectId == 2)
			{
				ratioDamages.text = Strings.Get("Str") +" : +"+(effect1.str+effectLevel*effect1.pl_str);
			}
			
			if(effectId == 3)
			{
				ratioDamages.text = Strings.Get("Crit") +" : +"+(effect1.crit+effectLevel*effect1.pl_crit)+"%";
			}

			if(effectId == 9)
			{
				// This stat line has no plus sign.
				ratioDamages.text = Strings.Get("Str") +" : "+(effect1.str+effectLevel*effect1.pl_str);
			}

			if(effectId == 11)
			{
				ratioDamages.text = Strings.Get("Parade") +" : +"+(effect1.parade+effectLevel*effect1.pl_parade)+"%";
			}

			baseDamages.text = "" + effect1.getTurnDuration(effectLevel);
		}


		// All effect parts are shown first, and the no-effect branch then hides the ones it does
		// not use.
		effectContainer.SetActive(true);
		effectViewer.SetActive(true);
		applyLabel.SetActive(true);
		effectDuration.gameObject.SetActive(true);
		effectPercent.gameObject.SetActive(true);
		
		// An effect id of 0 means the spell applies no effect.
		if(effectId != 0)
		{
			effectPercent.text = ""+spell.getEffectPourcent(launcher)+"%";
			effectViewer.GetComponent<EffectView>().loadEffectInfo(effectId,effectLevel);
			Effect effect1 = GameModel.Instance.effectList.ElementAt(effectId);
			effectDescription.text = effect1.getDescriptionText(effectLevel,false);
			effectDuration.text = effect1.getDurationText(effectLevel);
		}else{


			int manaBurst = spell.getManaBurst(launcher);
			int staminaBurst = spell.getStaminaBurst(launcher);
			effectDuration.gameObject.SetActive(false);
			effectPercent.gameObject.SetActive(false);
			applyLabel.SetActive(false);
			// Mana burst takes precedence; a stamina burst shows only when the mana burst is zero
			// or less.
			if(manaBurst > 0)
			{
				
				effectContainer.SetActive(true);
				effectViewer.GetComponent<EffectView>().effectImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/Mana");
				effectViewer.GetComponent<EffectView>().nameText.text = Strings.Get("MANA_BURST");
				effectDescription.text = "-"+manaBurst+" "+Strings.Get("mana");
			}else if(staminaBurst > 0)
			{
				
				effectContainer.SetActive(true);
				effectViewer.GetComponent<EffectView>().effectImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/Stamina");
				effectViewer.GetComponent<EffectView>().nameText.text = Strings.Get("STAMINA_BURST");
				effectDescription.text = "-"+staminaBurst+" "+Strings.Get("stamina");
			}else{
				// With neither burst, the effect section is hidden and its percent is cleared.
				effectContainer.SetActive(false);
				effectPercent.text = null;
			}
			
			
		}

		// Without an effect manager, the silence marker keeps its previous state.
		if(effectManager != null)
		{
			silenceContainer.SetActive(effectManager.isSilenced() && spell.isAffectedBySilence());
		}

		
	}
}
