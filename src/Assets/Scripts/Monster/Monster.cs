/*
 * Defines a monster template with stats, spells, drops and resistances, and supports copying it
 * for fights. Clone copies values by reflection, initializeInFight turns current stats into
 * maximums, and stat refreshes reload from the catalogue entry at index monsterId for the
 * monster's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Monster : ObjectWithCaract
{
	public Monster ()
	{
		this.level = 1;
		this.width = 200;
		this.height = 200;
		this.shadowType = "little_shadow";
		this.isABoss = false;
		this.spellList = new List<int>();
		this.dropRateList = new List<DropRate>();
		this.customSoundList = new List<CustomSound>();
		this.effectResistanceList = new List<int>();
		this.placementPreference = PlacementPreference.NONE;
	}

	#region PROPERTIES
	public int monsterId {
		get;
		set;
	}
	
	public string name {
		get;
		set;
	}
	
	public int linkedTheme {
		get;
		set;
	}
	
	public int width {
		get;
		set;
	}
	
	public int height {
		get;
		set;
	}
	
	public string shadowType {
		get;
		set;
	}
	
	public int level {
		get;
		set;
	}
	
	public int threat {
		get;
		set;
	}
	
	public int price {
		get;
		set;
	}
	
	public int exp {
		get;
		set;
	}
	
	public bool isABoss {
		get;
		set;
	}
	
	public bool adminOnly {
		get;
		set;
	}

	public bool preProdOnly {
		get;
		set;
	}

	public int showingOrder {
		get;
		set;
	}

	public int linkedToChar {
		get;
		set;
	}

	public bool isAnObstacle;
	public List<int> spellList;
	public List<DropRate> dropRateList;
	public List<int> effectResistanceList;
	public PlacementPreference placementPreference;
	public List<CustomSound> customSoundList;

	/// <summary>
	/// Copies every public property and public instance field, inherited ones included, by
	/// assignment; list members such as spellList and dropRateList are shared with the original,
	/// not duplicated.
	/// </summary>
	public Monster Clone(){
		Monster monsterClone = new Monster();
		var monsterClone_type = monsterClone.GetType();
		IList<PropertyInfo> PropertyInfos = new List<PropertyInfo>(monsterClone_type.GetProperties());
		foreach (var propertyInfo in PropertyInfos) {
			propertyInfo.SetValue(monsterClone, propertyInfo.GetValue(this, null), null);
		}
		foreach (var fieldInfo in monsterClone_type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			fieldInfo.SetValue(monsterClone, fieldInfo.GetValue(this));
		}
		return monsterClone;
	}

	/// <summary>
	/// Sets the maximums from the current values, so it must run before the fight changes life,
	/// mana or stamina.
	/// </summary>
	public void initializeInFight(){
		this.maxLife = this.life;
		this.maxMana = this.mana;
		this.maxStamina = this.stamina;
	}

	#endregion
	public string getFaceName(){
	return "sprites/monsters/faces/monster_"+monsterId+"_face";
	}

	/// <summary>
	/// Bosses are rejected first for effects that cannot touch them; otherwise an effect is blocked
	/// only when its id appears in effectResistanceList.
	/// </summary>
	public bool canApplyEffect (Effect effect)
	{
		if (!effect.canTouchBoss && this.isABoss) {
			Debug.Log("is a boss and this effect can't touch the boss");
			return false;
		}
		if (this.effectResistanceList.Contains(effect.effectId)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Uses monsterId as a catalogue index, so the id must match the template's list position.
	/// </summary>
	public void refreshStatsWithFilter(bool forFight){
	    refreshStatsWithFilter(forFight, GameModel.Instance.monsterList.ElementAt(this.monsterId), this.level);
    }

    public void refreshStats(){
	    refreshStatsWithFilter(false);
    }

    public int getEffectLevel(){
	    return EffectLevelUtil.getEffectLevelForMonsterLevel(this.level);
    }
}
