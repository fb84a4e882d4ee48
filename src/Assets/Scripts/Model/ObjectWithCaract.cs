/*
 * Holds a fighter's stats and spends or restores life, mana and stamina, keeping each between 0
 * and its max value. The refresh methods rebuild stats by reflection: they first copy every
 * unfiltered base property from a source object, then, for each property prefixed pl_, add its
 * per-level value times level to the matching base stat. Spell use goes through canUseSpell and
 * then payCostOfSpell, which deducts the costs computed from talentLevelList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using System.Collections;

public class ObjectWithCaract
{
	public int life {get; set;}
	public int mana {get; set;}
	public int stamina {get; set;}
	public int maxLife {get; set;}
	public int maxMana {get; set;}
	public int maxStamina {get; set;}
	public int str {get; set;}
	public int armor {get; set;}
	public int mag {get; set;}
	public int mr {get; set;}
	public int speed {get; set;}
	public int crit {get; set;}
	public int parade {get; set;}
	/// <summary>
	/// This is a field, not a property, so the reflection loops never copy or scale it.
	/// </summary>
	public List<TalentLevel> talentLevelList;

	public ObjectWithCaract ()
	{
		this.talentLevelList = new List<TalentLevel>();
	}

	/// <summary>
	/// Reads fromObject through this object's own property list, so fromObject must expose the same
	/// properties. Copying the bases before adding the bonuses means a repeat call starts from
	/// fresh values rather than stacking bonuses.
	/// </summary>
	public void refreshStat(bool forFight ,object fromObject, int level) {
		Type thisType = this.GetType();
		IList<PropertyInfo> props = new List<PropertyInfo>(thisType.GetProperties());
		foreach (PropertyInfo prop in props) {

			if (StatsCalculator.isFiltered(prop.Name, forFight)) {
				continue;
			}

			if (prop.Name.Contains("pl_")) {
				continue;
			}
			
			int propValue = Int32.Parse(prop.GetValue(fromObject, null).ToString());
			prop.SetValue(this, propValue, null);
		}

		// puis on calcul la progression
		foreach (PropertyInfo prop in props) {

			if (prop.Name.Contains("pl_")) {

				if (StatsCalculator.isFiltered(prop.Name, forFight)) {
					continue;
				}

				string pl_propValueStr = prop.GetValue(fromObject, null).ToString();
				float pl_propValue = float.Parse(pl_propValueStr);
				string propName = prop.Name.Replace("pl_", string.Empty);
				
				PropertyInfo propToModify = this.GetType().GetProperty(propName);

				// Convert.ToInt32 rounds to nearest with ties to even: pl_str 1.5 at level 3 gives
				// 4.5, a bonus of 4, so a base str of 10 becomes 14.
				int bonus = Convert.ToInt32(pl_propValue * level);

				int actualValue = Int32.Parse(propToModify.GetValue(this, null).ToString());

				int newValue = (int) (actualValue + bonus);

				propToModify.SetValue(this, newValue, null);

			}
		}
	}

	
	/// <summary>
	/// Uses ObjectWithPLCaract's property list both to read baseObject and to write this, so both
	/// must be instances that list applies to.
	/// </summary>
	public void refreshStatsWithFilter(bool forFight ,object baseObject, int level) {

		ObjectWithPLCaract emptyObject = new ObjectWithPLCaract();

		Type objectType = emptyObject.GetType();
		IList<PropertyInfo> props = new List<PropertyInfo>(objectType.GetProperties());
		foreach (PropertyInfo prop in props) {
			
			if (StatsCalculator.isFiltered(prop.Name, forFight)) {
				continue;
			}
			
			if (prop.Name.Contains("pl_")) {
				continue;
			}
			
			int propValue = Int32.Parse(prop.GetValue(baseObject, null).ToString());
			prop.SetValue(this, propValue, null);
		}

		// si c'est un monstre on arrête la
		if (baseObject.GetType() == typeof(Monster)) {
			// Only the exact Monster type skips the level bonus; a subclass of Monster still gets
			// it.
			return;
		}

		// puis on calcul la progression
		foreach (PropertyInfo prop in props) {

			if (prop.Name.Contains("pl_")) {

				if (StatsCalculator.isFiltered(prop.Name, forFight)) {
					continue;
				}

				string pl_propValueStr = prop.GetValue(baseObject, null).ToString();
				float pl_propValue = float.Parse(pl_propValueStr);
				string propName = prop.Name.Replace("pl_", string.Empty);
				
				PropertyInfo propToModify = this.GetType().GetProperty(propName);
				
				int bonus = Convert.ToInt32(pl_propValue * level);
				
				int actualValue = Int32.Parse(propToModify.GetValue(this, null).ToString());
				
				int newValue = (int) (actualValue + bonus);
				
				propToModify.SetValue(this, newValue, null);
			}
		}
	}

	public void getDamaged(int damage)
	{
		this.life -= damage;
		if (this.life < 0) this.life = 0;
	}

	public void getHealed(int heal)
	{
		this.life += heal;
		if (this.life  > this.maxLife) this.life = this.maxLife;
	}
	
	public void burnMana(int burnValue)
	{
		this.mana -= burnValue;
		if (this.mana < 0) this.mana = 0;
	}

	public void regenMana(int regen)
	{
		this.mana += regen;
		if (this.mana  > this.maxMana) this.mana = this.maxMana;
	}

	
	public void burnStamina(int burnValue)
	{
		this.stamina -= burnValue;
		if (this.stamina < 0) this.stamina = 0;
	}
	
	public void regenStamina(int regen)
	{
		this.stamina += regen;
		if (this.stamina > this.maxStamina) this.stamina = this.maxStamina;
	}

	/// <summary>
	/// Lists ObjectWithCaract's own properties, never a subclass's, whatever type this instance is.
	/// </summary>
	public List<PropertyInfo> getCaractList() {
		ObjectWithCaract emptyObject = new ObjectWithCaract();
		return new List<PropertyInfo>(emptyObject.GetType().GetProperties());
		                                
	}

	public int getCaractValue(string caract) {
		Type thisType = this.GetType();
		IList<PropertyInfo> props = new List<PropertyInfo>(thisType.GetProperties());
		foreach (PropertyInfo prop in props) {

			if (prop.Name.Equals(caract)) {
				return Int32.Parse(prop.GetValue(this, null).ToString());
			}

		}
		// An unknown name yields 0, the same as a stat whose value is 0.
		return 0;
	}

	public bool canUseSpell(Spell spell, EffectManager effectManager) {

		// Life must stay above the cost, so casting can't drop it to 0, while mana and stamina may
		// be spent down to exactly 0.
		if (life <= spell.getLifeCost(this.talentLevelList)) {
			return false;
		}
		if (mana < spell.getManaCost(this.talentLevelList)) {
			return false;
		}
		if (stamina < spell.getStaminaCost(this.talentLevelList)) {
			return false;
		}
		
		if(effectManager.isSilenced() && spell.isAffectedBySilence()){
			return false;
		}

		return true;
	}

	/// <summary>
	/// Does no checks of its own, so call canUseSpell first; otherwise the helpers just clamp each
	/// pool at 0.
	/// </summary>
	public void payCostOfSpell(Spell spell) {
		this.getDamaged(spell.getLifeCost(this.talentLevelList));
		this.burnMana(spell.getManaCost(this.talentLevelList));
		this.burnStamina(spell.getStaminaCost(this.talentLevelList));
	}
}
