/*
 * Fills a spell detail panel: name, description, damage or heal amount with its stat icon, one
 * effect with its chance, stat change and duration, the life/mana/stamina costs and a range icon.
 * Both LoadSpell overloads work out the effect level and hand off to loadSpellwithEffectLevel.
 * That method reads every value from Spell for the launcher and shows or hides each sub-container.
 * The icon is dimmed when the launcher lacks the life or mana, or when silence blocks the spell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class SpellDetailContainer : MonoBehaviour
{
	public Image spellIcon;
	public Text spellName;
	public Text spellDescription;
	public Text damageText;
	public Image typeDamageImage;

	public GameObject effectContainer;
	public GameObject noEffectText;
	public Text effectPourcent;
	public Image effectImage;
	public Text effectName;
	public Text noCaractText;

	public CaractViewer effectCaractViewer;

	public GameObject turnContainer;
	public Text turnDurationText;

	public GameObject lifeCostContainer;
	public Text lifeCostText;

	public GameObject manaContainer;
	public Text manaCostText;

	public GameObject staminaContainer;
	public Text staminaCostText;

	public GameObject noCostText;

	public Image lineOfSight;

	// Use this for initialization
	void Start ()
	{
		spellName.color = ColorsUtil.titleColor;
		effectName.color = ColorsUtil.titleColor;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void LoadSpell(Spell spell, CharInFight launcher)
	{
		// The effect level is computed from getFighter(), while every other value is read from
		// launcher.warrior.
		int level = spell.getEffectLevel(launcher.getFighter());
		loadSpellwithEffectLevel(spell, launcher.warrior, level);
	}

	public void LoadSpell(Spell spell, Warrior warrior)
	{
		int level = spell.getEffectLevel(warrior);
		loadSpellwithEffectLevel(spell, warrior, level);
	}

	private void loadSpellwithEffectLevel(Spell spell, Warrior launcher, int effectLevel)
	{
		spellName.text = Strings.Get(spell.name);
		// This overrides the title colour set in Start.
		spellName.color = ColorsUtil.blueColorForEffect;
		
		spellDescription.text = Strings.Get(spell.name + "_DESC");

		int damage = spell.getBaseDamageForFighter(launcher);

		damageText.gameObject.SetActive(true);
		typeDamageImage.gameObject.SetActive(true);

		// With zero damage, the row is hidden unless the spell heals by a percentage, which shows
		// as, for example, "30%" with the life icon.
		if (damage == 0)
		{
			damageText.gameObject.SetActive(false);
			typeDamageImage.gameObject.SetActive(false);

			if (spell.getHealInPourcent(launcher) > 0)
			{
				damageText.gameObject.SetActive(true);
				typeDamageImage.gameObject.SetActive(true);
				damageText.text = spell.getHealInPourcent(launcher) + "%";

				typeDamageImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/life");
			}
		}
		else
		if (damage < 0)
		{
			// Negative damage is shown as healing: -12 shows as "12" with the life icon.
			damageText.gameObject.SetActive(true);
			typeDamageImage.gameObject.SetActive(true);
			damageText.text = (damage*-1)+"";
			typeDamageImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/life");
		}
		else
		if (spell.getBaseDamageForFighter(launcher) > 0)
		{
			damageText.text = ""+damage;

			// A damage type outside these three cases leaves whatever sprite the previous load
			// set.
			switch (spell.damageType)
			{
				case DamageType.PHYSICAL:
					typeDamageImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/str");
					break;
				case DamageType.MAGICAL:
					typeDamageImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/mag");
					break;
				case DamageType.PUR:
					typeDamageImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/pur");
					break;
			}
		}

		string effectLevelText = EffectLevelDisplayer.getDisplayedEffectLevel(effectLevel);
	
		Effect effect = null;

		// Ids of 0 or less mean no effect. When both ids are positive, the regular effect wins
		// because it is assigned last. Ids index effectList by position.
		int effectOnCastId = spell.getEffectOnCastId(launcher);
		
		if (effectOnCastId > 0)
		{
			effect = GameModel.Instance.effectList.ElementAt(effectOnCastId);
		}
		
		int effectId = spell.getEffectId(launcher);
		
		if (effectId > 0)
		{
			effect = GameModel.Instance.effectList.ElementAt(effectId);
		}
		
		if (effect != null)
		{
			effectContainer.SetActive(true);
			noEffectText.SetActive(false);
			effectPourcent.gameObject.SetActive(true);
			effectPourcent.text = spell.getEffectPourcent(launcher) + "%";

			// When the regular chance is 0, the on-cast chance is shown instead.
			if (spell.getEffectPourcent(launcher) == 0)
			{
				effectPourcent.text = spell.getEffectOnCastPourcent(launcher) + "%";
			}
			
			effectImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(effect.getSpriteName());
			effectName.text = Strings.Get(effect.name) + " " + effectLevelText;
			effectName.color = ColorsUtil.blueColorForEffect;

			effectPourcent.color = Color.white;
			
			// Without a stat viewer assigned, the whole detail block is skipped, including the
			// turn duration.
			if (effectCaractViewer != null)
			{
				if (effect.needDescription())
				{
					effectCaractViewer.gameObject.SetActive(false);
					noCaractText.gameObject.SetActive(true);
					noCaractText.text = Strings.Get(effect.name+"_DESC");
				}
				else
				if (effect.displayDetailAsText())
				{
					effectCaractViewer.gameObject.SetActive(false);
					noCaractText.gameObject.SetActive(true);
					
					noCaractText.text = effect.getDescriptionText(effectLevel, false);
				}
				else
				{
					effectCaractViewer.gameObject.SetActive(true);
					noCaractText.gameObject.SetActive(false);

					if (effect.getDamagePerTurn(effectLevel) > 0)
					{
						effectCaractViewer.GetComponent<CaractViewer>().loadWithCaract(-effect.getDamagePerTurn(effectLevel), "life", true,null);
					}
					else
					{

						// Reflection lists ObjectWithCaract's public properties and reads each one
						// from the effect. PropertyInfo.GetValue needs an instance of the
						// declaring type, so the effect must be an ObjectWithCaract. Each value
						// must also parse as an int.
						ObjectWithCaract myObject = new ObjectWithCaract();
						Type type = myObject.GetType();
						IList<PropertyInfo> props = new List<PropertyInfo>(type.GetProperties());
						int number = 0;
						foreach (PropertyInfo prop in props)
						{
							int val = int.Parse(prop.GetValue(effect, null) + "");

							// Names containing "pl" are skipped; per-level growth is added
							// separately through getPLValueOfStat. Only the first non-zero stat is
							// displayed, and any others log an error.
							if (val != 0 && !prop.Name.Contains("pl"))
							{
								if (number >= 1)
								{
									Debug.LogError("Error : can't manage more than 1 caract");
									continue;
								}

								int plValue = effect.getPLValueOfStat(prop.Name, effectLevel);

								val = val + plValue;

								effectCaractViewer.GetComponent<CaractViewer>().showReductionInPourcent = false;
								effectCaractViewer.gameObject.SetActive(true);
								effectCaractViewer.GetComponent<CaractViewer>().loadWithCaract(val, prop.Name, true, null);
								number++;
							}
						}

						if (effect.resPhysical != 0)
						{
							effectCaractViewer.GetComponent<CaractViewer>().showReductionInPourcent = false;
							effectCaractViewer.GetComponent<CaractViewer>().showAPourcent = true;
							effectCaractViewer.gameObject.SetActive(true);
							// Resistances are loaded after the loop, so they replace any stat it
							// showed, and magical replaces physical. Example: resPhysical 10,
							// pl_resPhysical 5 at level 3 gives 10 + 5 * 2 = 20, shown as "20%".
							int val = effect.resPhysical + effect.pl_resPhysical * (effectLevel - 1);
							effectCaractViewer.GetComponent<CaractViewer>().loadWithCaract(val, "armor", true, null);
							effectCaractViewer.GetComponent<CaractViewer>().displayedValue = val + "%";
						}
						
						if (effect.resMagical != 0)
						{
							effectCaractViewer.GetComponent<CaractViewer>().showReductionInPourcent = false;
							effectCaractViewer.GetComponent<CaractViewer>().showAPourcent = true;
							effectCaractViewer.gameObject.SetActive(true);
							int val = effect.resMagical + effect.pl_resMagical * (effectLevel - 1);
							effectCaractViewer.GetComponent<CaractViewer>().loadWithCaract(val, "mr", true, null);
							effectCaractViewer.GetComponent<CaractViewer>().displayedValue = val + "%";
						}

						
					}
				}

				// Visibility depends on the base duration, while the text shows the level-adjusted
				// one.
				turnContainer.SetActive(effect.turnDuration > 0);
				turnDurationText.text = effect.getTurnDuration(effectLevel)+"";
			}
		}
		else
		{
			// With no effect, a mana burst fills the effect area as a negative mana value;
			// otherwise the "no effect" text is shown.
			int manaBurst = spell.getManaBurst(launcher);
			
			if (manaBurst > 0)
			{
				effectContainer.SetActive(true);
				noEffectText.SetActive(false);
				effectImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/Mana");
				effectName.text = Strings.Get("MANA_BURST");
				effectName.color = ColorsUtil.manaColor;
				effectPourcent.gameObject.SetActive(false);

				effectCaractViewer.GetComponent<CaractViewer>().loadWithCaract(-manaBurst, "mana", true, null);
				turnContainer.SetActive(false);
			}
			else
			{
				effectContainer.SetActive(false);
				noEffectText.SetActive(true);
			}
		}

		// Costs depend on the launcher's talent levels.
		int lifeCost = spell.getLifeCost(launcher.talentLevelList);
		int manaCost = spell.getManaCost(launcher.talentLevelList);
		int staminaCost = spell.getStaminaCost(launcher.talentLevelList);

		lifeCostText.text = " "+lifeCost;
		manaCostText.text = " "+manaCost;
		staminaCostText.text = " "+staminaCost;

		// Only life and mana are checked against the launcher's current values; stamina is never
		// compared.
		if (lifeCost > launcher.life || manaCost > launcher.mana)
		{
			lifeCostText.color = ColorsUtil.redColor;
			manaCostText.color = ColorsUtil.redColor;

			spellIcon.color = new Color(0.4f,0.4f,0.4f);
		}
		else
		if (launcher.effectManager.isSilenced() && spell.isAffectedBySilence())
		{
			lifeCostText.color = Color.white;
			manaCostText.color = Color.white;
			
			spellIcon.color = new Color(0.4f,0.4f,0.4f);
		}
		else
		{
			lifeCostText.color = Color.white;
			manaCostText.color = Color.white;
			
			spellIcon.color = new Color(1,1,1);
		}

		// Each cost row appears only when its cost is non-zero. noCostText appears only when all
		// three are zero.
		lifeCostContainer.SetActive(lifeCost != 0);
		manaContainer.SetActive(manaCost != 0);
		staminaContainer.SetActive(staminaCost != 0);

		noCostText.SetActive(lifeCost == 0 && manaCost == 0 && staminaCost == 0);

		bool noSight = false;
		bool siderShown = true;

		if (spell.isBuffSpell())
		{
			siderShown = false;
		}

		// A target value of 3 hides the range icon.
		switch(spell.getSpellTarget(launcher))
		{
			case 3:
				noSight = true;
				break;
		}

		lineOfSight.gameObject.SetActive(siderShown);
		lineOfSight.gameObject.SetActive(!noSight);

		if (!noSight)
		{
			lineOfSight.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/range_icon");
		}
		
		// Support spells hide the damage row whatever the branches above decided.
		if (spell.isSupportSpell)
		{
			damageText.gameObject.SetActive(false);
			typeDamageImage.gameObject.SetActive(false);
		}
		
	}

}
