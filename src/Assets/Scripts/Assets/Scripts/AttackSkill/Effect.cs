/*
 * Describes a status effect as base values plus per-level increments held in matching pl_ members,
 * and turns them into numbers for a given effect level and into localized tooltip text. Most
 * getters compute base + increment × (level − 1), so level 1 always yields the base value.
 * getDescriptionText combines those getters with the inherited characteristic list, the player
 * team's talents and the live fight's monsters, so its text depends on PlayerModel and FightModel
 * state at call time.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;

public class Effect : ObjectWithPLCaract
{
	[XmlIgnore]
	public float damageRecievedAmplification;
	[XmlIgnore]
	public float pl_damageRecievedAmplification;

	public int vampirism;
	public float pl_vampirism;
	[XmlIgnore]
	public float vampirism_pl;
	public bool isUnremovable;//some effect can't be removed

	public bool fromAnotherMonster;//present = yes
	/// <summary>
	/// Zero disables scaling, and getBonusScaleForStat then returns 1; any other value multiplies
	/// characteristic bonuses by the number of living monsters with that id.
	/// </summary>
	public int scaleStatByNumberOfMonsterType; // monster Id to use


	/// <summary>
	/// New effects default to being offered in secondary events and to affecting bosses; setting
	/// either property afterwards switches it off.
	/// </summary>
	public Effect ()
	{
		availableInSecondaryEvent = true;
		canTouchBoss = true;
	}

	#region PROPERTIES
	public int effectId {
		get;
		set;
	}
	
	public string name {
		get;
		set;
	}
	
	public bool isEnraged {
		get;
		set;
	}
	
	public int damagePerTurn {
		get;
		set;
	}
	
	public float pl_damagePerTurn {
		get;
		set;
	}

	public int damageIncreasedForOtherDoT {
		get;
		set;
	}
	
	public int healPerTurn {
		get;
		set;
	}
	
	public float pl_healPerTurn {
		get;
		set;
	}
	
	public int manaRegenPerTurn {
		get;
		set;
	}
	
	public float pl_manaRegenPerTurn {
		get;
		set;
	}
	
	//int percentage
	[XmlIgnore]
	public int manaRegenInPourcentPerTurn {
		get;
		set;
	}
	
	public float damageDealtAmplification {
		get;
		set;
	}
	
	public float pl_damageDealtAmplification {
		get;
		set;
	}
	
	//percentage
	public float damageReceivedAmplification {
		get;
		set;
	}
	
	public float pl_damageReceivedAmplification {
		get;
		set;
	}
	
	public int damageReducedAndReturned {
		get;
		set;
	}

	public int pl_damageReducedAndReturned {
		get;
		set;
	}

	public int resPhysical {
		get;
		set;
	}
	
	public int pl_resPhysical {
		get;
		set;
	}
	
	public int resMagical {
		get;
		set;
	}
	
	public int pl_resMagical {
		get;
		set;
	}
	
	public int turnDuration {
		get;
		set;
	}
	
	public float pl_turnDuration {
		get;
		set;
	}
	
	public bool switchToAnotherChar {
		get;
		set;
	}
	
	public bool specialEffect {
		get;
		set;
	}
	
	public bool buff {
		get;
		set;
	}
	
	//is this effect can be today in secondary event ?
	public bool availableInSecondaryEvent {
		get;
		set;
	}
	
	//is this effect can be apply on a boss ?
	public bool canTouchBoss {
		get;
		set;
	}
	
	public bool removeOnAttack {
		get;
		set;
	}
	
	public bool removeCostOnNextAttack {
		get;
		set;
	}

	public bool isFormEffect {
		get;
		set;
	}

	public bool shapeTalentRequired {
		get;
		set;
	}

	public int animationId {
		get;
		set;
	}

	public int subanimationId {
		get;
		set;
	}
	#endregion

	public string getSpriteName(){
		return "sprites/effects/"+name;
	}

	/// <summary>
	/// Example: damagePerTurn 10, pl_damagePerTurn 2.5, level 3 gives 10 + 2.5 × 2 = 15; the sum is
	/// truncated toward zero, so 14.9 would become 14.
	/// </summary>
	public int getDamagePerTurn (int level){
		int valueDoT = (int)(damagePerTurn + pl_damagePerTurn * (level-1));
		return valueDoT;
	}
	
	public int getHealPerTurn (int level){
		int heal = (int)(healPerTurn + pl_healPerTurn * (level-1));
		return heal;
	}
	
	/// <summary>
	/// Returns 0 when the effect needs the shape talent and no team member has it, so such an
	/// effect grants no mana without the talent.
	/// </summary>
	public int getManaRegenPerTurn(int level){
		if (!shapeTalentRespected()) {
			return 0;
		}
		int mana = (int)(manaRegenPerTurn + pl_manaRegenPerTurn * (level-1));
		return mana;
	}
	
	public int getDamageDealtAmplificiation(int level){
		int amplification = (int)(damageDealtAmplification + pl_damageDealtAmplification * (level-1));
		return amplification;
	}
	
	public int getDamageReceivedAmplification(int level){
		int amplification = (int)(damageReceivedAmplification + pl_damageReceivedAmplification * (level-1));
		return amplification;
	}
	
	/// <summary>
	/// Returns a fraction, not a percentage: resPhysical 20, pl_resPhysical 5, level 3 gives (20 +
	/// 10) / 100 = 0.3.
	/// </summary>
	public float getPhysicalResist(int level){
		return ((resPhysical + (float)(level - 1) * pl_resPhysical) / 100f);
	}

	public float getMagicResist(int level){
		return ((resMagical + (float)(level - 1) * pl_resMagical) / 100f);
	}
	
	/// <summary>
	/// Truncated like the other getters: turnDuration 2, pl_turnDuration 0.5, level 2 gives
	/// (int)2.5 = 2.
	/// </summary>
	public int getTurnDuration(int level){
		int duration = (int)(turnDuration + pl_turnDuration * (level-1));
		return duration;
	}

	/// <summary>
	/// Only the per-level part is truncated before the base is added, e.g. vampirism 5,
	/// pl_vampirism 1.5, level 2 gives 5 + 1 = 6.
	/// </summary>
	public int getVampirismValue(int level){
		return  vampirism + (int) (pl_vampirism * (level-1));
	}

	/// <summary>
	/// Pure integer arithmetic, so nothing is rounded: base 4, per level 2, level 3 gives 4 + 2 × 2
	/// = 8.
	/// </summary>
	public int getDamageReflection(int level){
		return  damageReducedAndReturned + pl_damageReducedAndReturned * (level-1);
	}

	/// <summary>
	/// These control-state checks identify effects only by effectId, so they rely on the ids used
	/// in the effect data.
	/// </summary>
	public bool isStunned(){
		return effectId == 6;
	}

	public bool isSleep(){
		return effectId == 10;
	}
	
	public bool isSilenced(){
		return effectId == 15;
	}
	
	public bool isTracked(){
		return effectId == 16;
	}

	public bool isDisrupted(){
		return effectId == 23;
	}

	/// <summary>
	/// Requires a public property named pl_ + propName on the runtime type, otherwise GetProperty
	/// returns null and GetValue throws. Returns only the truncated per-level part, e.g. a pl value
	/// of 1.5 at level 3 gives 3; the caller adds the base.
	/// </summary>
	public int getPLValueOfStat(string propName, int effectLevel){
		string propPL = "pl_"+propName;
		
		PropertyInfo prop = this.GetType().GetProperty(propPL);
		float pl = float.Parse(prop.GetValue(this,null).ToString());
		return (int)(pl * (effectLevel -1));
	}

	/// <summary>
	/// Effects not flagged shapeTalentRequired always pass; the rest pass when any warrior of the
	/// player's team has the SHAPE_BONUS special talent.
	/// </summary>
	public bool shapeTalentRespected(){
		if (!shapeTalentRequired)
			return true;

		foreach(Warrior warrior in PlayerModel.Instance.team.warriorList){
			if (TalentsUtil.doesWarriorHasSpecialTalent(warrior, "SHAPE_BONUS")){
				return true;	
			}
		}
		return false;
	}

	/// <summary>
	/// Picks one branch in a fixed priority order and stops at the first that applies: missing
	/// talent, enraged, damage, heal, mana, dealt and received amplification, vampirism, cost
	/// removal, reflection, then the characteristic list. The damage branch tests the level-scaled
	/// value, later ones only the base value. Templates carry a %i token that is replaced by the
	/// computed number.
	/// </summary>
	public string getDescriptionText (int effectLevel, bool withName)
	{
		string result=string.Empty;
		string effectName = Strings.Get(name);
		if (!withName)
			effectName = string.Empty;

		// Without the required talent the text is just the localized name, even when withName is
		// false.
		if(!shapeTalentRespected()) {
			return Strings.Get(name);
		} else if (this.isEnraged) {
			return Strings.Get("ENRAGED_DESC");
		} else if (getDamagePerTurn(effectLevel) > 0) {
			effectName = effectName + Strings.Get("EFFECT_DAMAGE_PER_TURN");
			result = effectName.Replace("%i",""+getDamagePerTurn(effectLevel));
		} else if (healPerTurn != 0) {
			effectName = effectName + Strings.Get("EFFECT_HEAL_PER_TURN");
			// Heal and mana amounts are shown as absolute values, so a negative amount appears
			// without its sign.
			result = effectName.Replace("%i",""+Mathf.Abs(getHealPerTurn(effectLevel)));
		} else if (manaRegenPerTurn != 0) {
			effectName = effectName + Strings.Get("EFFECT_MANA_PER_TURN");
			result = effectName.Replace("%i",""+Mathf.Abs(getManaRegenPerTurn(effectLevel)));
		} else if (damageDealtAmplification != 0) {
			effectName = effectName + Strings.Get("INCREASE_DAMAGE_BY_PERCENT");
			result = effectName.Replace("%i",""+getDamageDealtAmplificiation(effectLevel));
		} else if (damageReceivedAmplification != 0) {
			effectName = effectName + Strings.Get("INCREASE_DAMAGE_RECEIVED_BY_PERCENT");
			result = effectName.Replace("%i",""+getDamageReceivedAmplification(effectLevel));
		} else if (vampirism != 0){
			effectName = effectName + Strings.Get("VAMPIRISM_DESC");
			result = effectName.Replace("%i",""+getVampirismValue(effectLevel));
		} else if (removeCostOnNextAttack) {
			effectName = effectName + Strings.Get("REMOVE_COST");
			result = effectName;
		} else if (damageReducedAndReturned != 0) {
			effectName = effectName + Strings.Get("DAMAGE_REFLECTED");
			result = effectName.Replace("%i",""+getDamageReflection(effectLevel));
		} else {
			List<PropertyInfo> caractList = this.getCaractList();
			foreach (var prop in caractList) {
				int value = getCaractValue(prop.Name);
				// Zero characteristics are skipped; the plus sign comes from the unscaled base,
				// then scaling and the per-level part apply, e.g. base 3 with two living monsters
				// and a per-level part of 1 gives +7.
				if (value != 0) {
					if (value > 0){
						effectName = effectName + "+";
					}

					value *= getBonusScaleForStat();
					value += getPLValueOfStat(prop.Name, effectLevel);

					effectName = effectName + value + " " + Strings.Get(prop.Name);
				}
			}
			
			// Physical resistance takes precedence, so magical resistance is shown only when
			// resPhysical is zero; the fraction is multiplied back to a percentage.
			if (resPhysical != 0) {
				effectName = effectName + (getPhysicalResist(effectLevel) *100) + "% " + Strings.Get("PHYSICAL_RES");
			} else if (resMagical != 0) {
				effectName = effectName + (getMagicResist(effectLevel)*100) + "% " + Strings.Get("MAGICAL_RES");
			}
			
			// The control effects append a further localized text keyed by name + _DESC.
			if (needDescription()) {
				effectName += Strings.Get(name+"_DESC");
			}
			result = effectName;
		}
		return result;
	}

	// Ratio depending on the number of monsters in fight
	public int getBonusScaleForStat(){
		if (scaleStatByNumberOfMonsterType == 0) {
			return 1;
		}
		int monsterNumber = 0;

		foreach (GameObject monster in FightModel.Instance.fightMain.monsterObjectList) {
			MonsterInFight monsterComponent = monster.GetComponent<MonsterInFight>();
			if (monsterComponent.monster != null && monsterComponent.monster.monsterId == scaleStatByNumberOfMonsterType && monsterComponent.monster.life > 0) {
				monsterNumber++;
			}
		}
		return monsterNumber;
	}

	public bool needDescription(){
		if (isStunned() || isSleep() || isSilenced() || isTracked() || isDisrupted()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tests every value at level 1, i.e. the base values only, and is true when any of the six is
	/// positive.
	/// </summary>
	public bool displayDetailAsText(){
		if (getVampirismValue(1) > 0 || getHealPerTurn(1) > 0 || getManaRegenPerTurn(1) > 0 || getDamageDealtAmplificiation(1) > 0 || getDamageReceivedAmplification(1) > 0 || getDamageReflection(1) > 0) {
			return true;
		} else {
			return false;
		}
	}

	public string getDurationText(int effectLevel){
		return Strings.Get("DURATION") + " " + getShortDurationText(effectLevel);
	}

	/// <summary>
	/// Permanent whenever the base turnDuration is zero or less, whatever the level. For exactly
	/// one turn every lowercase s is removed from the text to form the singular.
	/// </summary>
	public string getShortDurationText(int effectLevel){
		string durationText=string.Empty;
		if (turnDuration > 0){
			durationText = durationText + getTurnDuration(effectLevel) + " " +Strings.Get("TURN");
			durationText = durationText.Replace("%i",getTurnDuration(effectLevel).ToString());
			if (getTurnDuration(effectLevel) == 1){
				durationText = durationText.Replace("s","");
			}
		} else {
			durationText = Strings.Get("EFFECT_DURATION_PERMANENT");
		}
		return durationText;
	}
}
