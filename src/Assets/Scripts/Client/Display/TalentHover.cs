/*
 * Fills a talent tooltip. loadTalentHover looks up the talent and its level, then refresh clears
 * the stats row, the description, the image and the effect panels and builds them again. refresh
 * runs loadStatBonus first, then loadSpellInfos or loadSkillInfos, then checks the talent-wide
 * bonuses. Each of these steps writes talentDesc.text, so a later match mostly replaces an earlier
 * one, and the last branch that applies sets the final sentence. Stat and cost numbers become
 * CaractViewer prefabs under statsContainer through addCaractViewer, and every amount shown is the
 * talent's per-level value times the stored level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class TalentHover : MonoBehaviour {

	public Text talentDesc;
	public Image skillImage;
	public GameObject statsContainer;
	public GameObject effectContainer;
	public EffectView effectViewer;
	public Text pourcentEffectText;

	/// <summary>
	/// Talent currently shown. Start clears it, and while it is set loadTalentHover ignores new
	/// requests unless forceRefresh is true.
	/// </summary>
	Talent talent;
	/// <summary>
	/// Multiplier for every displayed bonus. After a load it is at least 1.
	/// </summary>
	int talentLevel;

	/// <summary>
	/// One-shot override: the next loadTalentHover reloads even when a talent is already shown or
	/// no warrior is selected, then this flag resets itself.
	/// </summary>
	public bool forceRefresh = false;

	// Use this for initialization
	void Start () {
		talent = null;
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Skips the load when no warrior is selected or a talent is already loaded, unless
	/// forceRefresh is set.
	/// </summary>
	public void loadTalentHover(int talentId, int talentLevel) {
		if(EquipmentMain.selectedWarrior == null || talent != null) {
			if(!forceRefresh) {
				return;
			}
		}
		forceRefresh = false;
		talent = GameModel.Instance.getTalentWithId(talentId);
		// Level 0 is shown as level 1, so the tooltip still shows first-rank values: a +3 bonus
		// reads +3 rather than +0.
		if(talentLevel == 0) {
			talentLevel = 1;
		}
		this.talentLevel = talentLevel;
		refresh();
	}

	public void refresh() {
		// Destroys the old stat viewers and hides every optional panel, so only the sections the
		// current talent turns on again stay visible.
		foreach(Transform child in statsContainer.transform) {
			GameObject.Destroy(child.gameObject);
		}
		talentDesc.text = string.Empty;
		skillImage.gameObject.SetActive(false);
		effectContainer.gameObject.SetActive (false);
		statsContainer.gameObject.SetActive(false);
		pourcentEffectText.gameObject.SetActive (false);

		// Stat bonuses run first, so the spell, skill and special texts below can overwrite their
		// description.
		loadStatBonus ();

		// A spell or skill id of -1 means none. The spell is checked first, so a talent with both
		// ids shows only the spell info.
		if(talent.spellId != -1) {
			loadSpellInfos ();
		}
		else if(talent.skillId != -1) {
			loadSkillInfos ();
		}


		// static bonus (talents.xml)
		if(talent.specialBonus != null && !talent.specialBonus.Equals(string.Empty) && talentDesc.text == string.Empty){
			talentDesc.text = Strings.Get(talent.specialBonus).Replace("%value", (talent.specialBonusValue*talentLevel).ToString()).
				Replace("%chance", (talent.specialBonusChance*talentLevel).ToString());
		}

		// bonus pour tout les sort
		if(talent.effectOnTargetWhichGiveDmgBonus != 0) {
			// Effect ids are used directly as positions in effectList. An id of 0 means no effect,
			// here and in the effect fields below.
			Effect effect = GameModel.Instance.effectList.ElementAt(talent.effectOnTargetWhichGiveDmgBonus);

			effectContainer.gameObject.SetActive (true);
			effectViewer.loadEffectInfo(effect.effectId, talent.spellEffectLevel * talentLevel);
			talentDesc.text = Strings.Get ("INCREASE_POURCENT_DAMAGE_ON_EFFECT").Replace("%value", (talent.pourcentDamageBonusOnEffect*talentLevel).ToString()).
				Replace("%effect", Strings.Get(effect.name));
			// With a linked spell, the spell-specific sentence replaces the generic one and starts
			// with a space.
			if(talent.spellId != -1) {
				Spell spell = GameModel.Instance.spellList.ElementAt(talent.spellId);
				talentDesc.text = " " + Strings.Get ("INCREASE_POURCENT_DAMAGE_ON_EFFECT_WITH_SPELL").Replace("%value", (talent.pourcentDamageBonusOnEffect*talentLevel).ToString()).
					Replace("%effect", Strings.Get(effect.name)).Replace("%spell", Strings.Get(spell.name));
			}
		}

		// crit sur X Y
		if (talent.autoCritOnEffectId != 0) {
			Effect effect = GameModel.Instance.effectList.ElementAt(talent.autoCritOnEffectId);

			talentDesc.text = Strings.Get("AUTO_CRIT_ON_EFFECT").Replace("%effect", Strings.Get(effect.name));
			if (talent.spellId != -1) {
				Spell spell = GameModel.Instance.spellList.ElementAt(talent.spellId);
				talentDesc.text = Strings.Get("AUTO_CRIT_ON_EFFECT_WITH_SPELL").Replace("%effect", Strings.Get(effect.name)).Replace("%spell", Strings.Get(spell.name));
			}
		}

		if(talent.addImmunity != 0) {
			Effect effect = GameModel.Instance.effectList.ElementAt(talent.addImmunity);
			talentDesc.text = Strings.Get("IS_IMMUNE_TO_EFFECT").Replace("%effect", Strings.Get (effect.name));
		}
		// Wraps the description built so far into the condition's sentence through %bonus. It
		// therefore has to come after the bonus texts above and before the ones below, which
		// replace it.
		if(talent.condition != PersonnalityCondition.NONE) {

			string bonusDesc = talentDesc.text;
			talentDesc.text = Strings.Get (talent.condition.ToString()).Replace ("%bonus", bonusDesc);

		}

		// The chance scales with level, e.g. 10 per level at level 3 reads 30.
		if(talent.effectWhenTouched != 0) {
			Effect effect = GameModel.Instance.effectList.ElementAt (talent.effectWhenTouched);
			talentDesc.text = Strings.Get ("EFFECT_WHEN_TOUCHED")
				.Replace ("%chance", (talent.pourcentEffectWhenTouched * talentLevel).ToString ())
				.Replace ("%effect", Strings.Get (effect.name));
		}
		if(talent.effectOnKill != 0) {
			Effect effect = GameModel.Instance.effectList.ElementAt (talent.effectOnKill);
			talentDesc.text = Strings.Get ("EFFECT_ON_KILL").Replace ("%effect", Strings.Get (effect.name));
		}
		
		
		// The level increase is the amount that scales, while the effect named comes from
		// effectIdIncreasedOnAllSpell.
		if(talent.increaseEffectLevelOnAllSpells != 0) {
			Effect effect = GameModel.Instance.effectList.ElementAt (talent.effectIdIncreasedOnAllSpell);
			talentDesc.text = Strings.Get ("INCREASE_EFFECT_LEVEL_ON_ALL_SPELLS").Replace ("%value", (talent.increaseEffectLevelOnAllSpells * talentLevel).ToString())
				.Replace("%effect", Strings.Get (effect.name));
		}
	}

	public string generateDescription(){
		return string.Empty;
	}

	/// <summary>
	/// Reflects over every public property declared by ObjectWithCaract and reads the value of the
	/// same name from the talent.
	/// </summary>
	public void loadStatBonus(){
		Type objectWC = (new ObjectWithCaract()).GetType();
		IList<PropertyInfo> props = new List<PropertyInfo>(objectWC.GetProperties());
		foreach(PropertyInfo property in props){
			// Each value goes through its string form to a float, so int and float properties are
			// read the same way.
			float value = float.Parse(property.GetValue(talent, null).ToString());
			// Only positive stats go into the sentence: the first one sets INCREASE_STAT and each
			// later one appends AND_OF.
			if(value > 0){
				if(talentDesc.text.Equals(string.Empty)) {
					talentDesc.text = Strings.Get ("INCREASE_STAT").Replace("%stat", Strings.Get (property.Name));
				}
				else {
					talentDesc.text += " " + Strings.Get ("AND_OF").Replace("%stat", Strings.Get (property.Name));
				}
			}
			// Every nonzero scaled value gets a viewer, negative ones included, and the cast
			// truncates: 1.5 at level 3 gives 4.5 and shows 4.
			float valueToShow = value * talentLevel;
			if(valueToShow != 0) {
				addCaractViewer((int)valueToShow, property.Name.ToString());
			}
		}
	}

	public void loadSpellInfos(){
		skillImage.gameObject.SetActive(true);
		skillImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite("sprites/spells/spell_" + talent.spellId);
		Spell spell = GameModel.Instance.spellList.ElementAt(talent.spellId);
		// Stays null when the spell has no effect (id 0). The blocks below then take the effect
		// from the talent's fields.
		Effect effect = null;
		if(spell.effectId != 0) {
			effect = GameModel.Instance.effectList.ElementAt (spell.effectId);
		}
		// bonus de dmg pour un sort
		if(talent.spellDmg != 0){
			talentDesc.text = Strings.Get ("INCREASE_DMG_OF").Replace("%spell", Strings.Get (spell.name));
			// The damage bonus appears as a str viewer unless the spell deals magical damage:
			// spellDmg 2.5 at level 2 on a magical spell shows a mag viewer of 5.
			string caract = "str";
			if(spell.damageType == DamageType.MAGICAL) {
				caract = "mag";
			}
			int realCaractValue = (int)(talent.spellDmg * talentLevel);
			addCaractViewer(realCaractValue, caract);
		}
		// modif effets
		if(talent.spellEffectLevel != 0) {
			// A spell with no effect of its own shows the effect the talent adds. An on-cast
			// effect on the spell overrides either choice.
			if(spell.effectId == 0) {
				effect = GameModel.Instance.effectList.ElementAt (talent.spellNewEffect);
			} 
			if(spell.effectOnCast > 0) {
				effect = GameModel.Instance.effectList.ElementAt (spell.effectOnCast);
			}
			effectContainer.gameObject.SetActive(true);
			effectViewer.loadEffectInfo(effect.effectId, talent.spellEffectLevel*talentLevel);
			pourcentEffectText.gameObject.SetActive(true);
			pourcentEffectText.text = "+"+talent.spellEffectLevel*talentLevel;
			talentDesc.text = Strings.Get ("IMPROVE_EFFECT_OF").Replace("%value", (talent.spellEffectLevel*talentLevel).ToString()).Replace("%effect",Strings.Get (effect.name))
				.Replace("%spell", Strings.Get (spell.name));
		}
		// Uses the effect chosen earlier: the spell's own, or spellNewEffect when the spell has
		// none. The label shows the scaled chance with a percent sign, e.g. 5 at level 2 reads
		// +10%.
		if(talent.spellEffectPourcent != 0) {
			if(spell.effectId == 0) {
				effect = GameModel.Instance.effectList.ElementAt (talent.spellNewEffect);
			}
			effectContainer.gameObject.SetActive(true);
			effectViewer.loadEffectInfo(effect.effectId, talent.spellEffectLevel*talentLevel);
			pourcentEffectText.gameObject.SetActive(true);
			pourcentEffectText.text = "+"+talent.spellEffectPourcent*talentLevel + "%";
			talentDesc.text = Strings.Get ("INCREASE_APPLY_CHANCE").Replace("%effect", Strings.Get (effect.name)).Replace("%spell", Strings.Get (spell.name));
		}
		// modif effets onCast
		if(talent.effectOnCast != 0) {
			effect = GameModel.Instance.effectList.ElementAt (talent.effectOnCast);
			effectContainer.gameObject.SetActive(true);
			effectViewer.loadEffectInfo(effect.effectId, talent.spellEffectLevel*talentLevel);
			pourcentEffectText.gameObject.SetActive(true);
			// The chance scales with level, e.g. 15 at level 2 shows 30%.
			int pourcentChance = talent.effectOnCastPourcentChance*talentLevel;
			pourcentEffectText.text = pourcentChance +"%";
			talentDesc.text = Strings.Get ("POURCENT_CHANCE_APPLY_EFFECT_ON_CAST").Replace("%effect", Strings.Get (effect.name)).Replace("%spell", Strings.Get (spell.name));
		}

		// bonus cout sort
		if(talent.spellLifeCost != 0 || talent.spellManaCost != 0 || talent.spellStaminaCost != 0) {
			// When several costs are nonzero, each later check overwrites the earlier one, so
			// stamina wins over mana and mana over life, and only one viewer is added.
			int valueToAdd = 0;
			string caract = string.Empty;
			if(talent.spellLifeCost != 0) {
				caract = "life";
				valueToAdd = (int)(talent.spellLifeCost * talentLevel);
			}
			if(talent.spellManaCost != 0) {
				caract = "mana";
				valueToAdd = (int)(talent.spellManaCost*talentLevel);
			}
			if(talent.spellStaminaCost != 0) {
				caract = "stamina";
				valueToAdd = (int)(talent.spellStaminaCost * talentLevel);
			}
			// Only a reduction writes the sentence: spellManaCost -2 at level 3 gives -6, the
			// REDUCE_COST_OF text and a mana viewer of -6. An increase keeps the earlier text.
			if(valueToAdd < 0) {
				talentDesc.text = Strings.Get ("REDUCE_COST_OF").Replace("%spell", Strings.Get (spell.name));
			}

			addCaractViewer(valueToAdd, caract);
		}
		// heal mana
		if(talent.healManaOnCast > 0) {
			talentDesc.text = Strings.Get ("HEAL_MANA_WHEN_CAST").Replace("%value", (talent.healManaOnCast * talentLevel).ToString()).Replace("%spell", Strings.Get (spell.name));
		}
		
		// crit chance bonus
		if(talent.spellCritChanceBonus != 0) {
			float calcBonus = talent.spellCritChanceBonus * talentLevel;
			talentDesc.text = Strings.Get ("SPELL_CRIT_CHANCE").Replace("%chance", calcBonus.ToString()).Replace("%spell", Strings.Get (spell.name));
		}

		// bonus cible multiple
		if (talent.newSpellTargetType != -1) {
			talentDesc.text = Strings.Get ("SPELL_TARGET_ALL").Replace ("%spell", Strings.Get (spell.name));
		}

		// The bounce, mana burst, per-DoT and heal bonuses each replace the description, so if
		// several are set the last one here wins.
		if(talent.spellBounce != 0) {
			talentDesc.text = Strings.Get ("SPELL_BOUNCE").Replace ("%value", (talent.spellBounce * talentLevel).ToString ()).Replace ("%spell", Strings.Get (spell.name));
		}

		if(talent.manaBurst != 0) {
			talentDesc.text = Strings.Get ("SPELL_MANA_BURST").Replace ("%value", (talent.manaBurst * talentLevel).ToString ()).Replace ("%spell", Strings.Get (spell.name));
		}

		if(talent.pourcentDamageBonusPerDoT != 0) {
			talentDesc.text = Strings.Get ("SPELL_DAMAGE_BONUS_PER_DOT").Replace ("%value", (talent.pourcentDamageBonusPerDoT * talentLevel).ToString ()).Replace ("%spell", Strings.Get (spell.name));
		}

		if(talent.spellHealPourcent != 0) {
			talentDesc.text = Strings.Get ("SPELL_HEAL").Replace ("%value", (talent.spellHealPourcent * talentLevel).ToString ()).Replace ("%spell", Strings.Get (spell.name));
		}
	}

	public void loadSkillInfos() {
		skillImage.gameObject.SetActive(true);
		skillImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite("sprites/skills/skill_" + talent.skillId);
		Skill skill = GameModel.Instance.skillList.ElementAt(talent.skillId);
		if(talent.skillUnlock) {
			talentDesc.text = Strings.Get("UNLOCK_SKILL").Replace("%ability", Strings.Get(skill.name));
		}
		// bonus cout ability
		if(talent.skillLife != 0 || talent.skillMana != 0 || talent.skillStamina != 0) {
			int valueToAdd = 0;
			string caract = string.Empty;
			if(talent.skillLife != 0) {
				caract = "life";
				valueToAdd = (int)(talent.skillLife * talentLevel);
			}
			if(talent.skillMana != 0) {
				caract = "mana";
				valueToAdd = (int)(talent.skillMana*talentLevel);
			}
			if(talent.skillStamina != 0) {
				caract = "stamina";
				valueToAdd = (int)(talent.skillStamina * talentLevel);
			}
			if(valueToAdd < 0) {
				talentDesc.text = Strings.Get ("REDUCE_COST_OF").Replace("%spell", Strings.Get (skill.name));
			}

			addCaractViewer(valueToAdd, caract);
		}

		// skill effect when launched
		if(talent.skillEffectBonusOnLaunch != 0) {
			Effect effect = GameModel.Instance.effectList.ElementAt (talent.skillEffectBonusOnLaunch);
			effectContainer.gameObject.SetActive(true);
			effectViewer.loadEffectInfo (effect.effectId, talent.skillEffectLevelOnLaunch * talentLevel);
			talentDesc.text = Strings.Get ("EFFECT_WHEN_LAUNCH").Replace("%skill", Strings.Get (skill.name)).Replace("%effect", Strings.Get(effect.name));
			// Effects 35 and 36 get an extra scaled figure, e.g. speed 2 at level 3 appends +6.
			if(effect.effectId == 35) { // speed
				talentDesc.text += " +" + (effect.speed * talentLevel) +" " + Strings.Get ("speed");
			}
			else if(effect.effectId == 36) { // mana
				talentDesc.text += " " + Strings.Get ("EFFECT_MANA_PER_TURN").Replace("%i", (effect.manaRegenPerTurn*talentLevel).ToString());
			}
		}
		
		// A raised maximum target count takes priority over a lowered minimum.
		if(talent.skillMaxMonster != 0) {
			talentDesc.text = Strings.Get ("INCREASE_TARGET_NUMBER").Replace("%value", (talent.skillMaxMonster * talentLevel).ToString()).Replace("%skill", Strings.Get(skill.name));
		}
		else if(talent.skillMinMonster != 0) {
			// skillMinMonster is negated for display, e.g. -1 at level 2 reads 2.
			talentDesc.text = Strings.Get ("REDUCE_TARGET_NUMBER").Replace("%value", (talent.skillMinMonster * talentLevel * -1).ToString()).Replace("%skill", Strings.Get (skill.name));
		}
	}

	public void addCaractViewer(int value, string caract) {
		// Each call creates a new stat prefab loaded from Resources, and refresh destroys these
		// again.
		GameObject caractViewer = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/fight/statPrefab"));
		caractViewer.GetComponent<CaractViewer>().loadWithCaract(value, caract, true, null);
		caractViewer.GetComponent<CaractViewer>().notInOverlay = true;
		caractViewer.GetComponent<CaractViewer>().hover = null;
		caractViewer.transform.SetParent(statsContainer.transform);
		// After parenting, the viewer is doubled in size and moved to the container origin.
		caractViewer.transform.localScale = new Vector3(2, 2,0);
		caractViewer.transform.localPosition = new Vector3(0, 0);
		// The container becomes visible only here, so it shows only when at least one viewer
		// exists.
		statsContainer.gameObject.SetActive(true);
	}
}
