/*
 * Player character model built on ObjectWithCaract, adding class, level, experience, equipment,
 * talents and an EffectManager. Stats are rebuilt in layers: getBaseStats takes the class stats at
 * the current level and adds talent bonuses scaled by talent level, StatsCalculator adds
 * equipment, and refreshStatsWithFilter copies the result onto the warrior. The exploration and
 * fight path then caps the saved life, mana and stamina to the new maxima and adds effect stats.
 * Form switching and fullRefresh rebuild the form effects inside the effect manager. Experience
 * gains loop through level-ups that grant talent points, which upgradeTalent spends under
 * max-level and prerequisite checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;

public class Warrior : ObjectWithCaract
{
	/// <summary>
	/// Used as a position in GameModel.Instance.classeList, through ElementAt in getClasse, so it
	/// must match the class's index in that list.
	/// </summary>
	public int classeId;
	public int level;
	/// <summary>
	/// Cumulative experience, compared with cumulative thresholds; getCurrentExpInLevel subtracts
	/// the threshold of the previous level to get progress within the current one.
	/// </summary>
	public int exp;
	public int position;
	public int skin;
	public int talentPoints;
	public int goldBonus;
	public int expBonus;
	public bool inSecondForm;
	/// <summary>
	/// A place with nothing on it has no entry here; GetItemAtPlace returns a placeholder with item
	/// id 0 for such a place.
	/// </summary>
	public List<ItemOnChar> equipement;
	public List<int> unlockedSpell;
	public EffectManager effectManager;

	public Warrior ()
	{
		this.level = 1;
		this.equipement = new List<ItemOnChar>();
		this.unlockedSpell = new List<int>();
		this.effectManager = new EffectManager();
	}

	/// <summary>
	/// Starts the warrior at the beginning of the given level: for level 5, exp becomes
	/// getExpForLevel(4), the threshold winExp uses to leave level 4, and talentPoints becomes 4,
	/// one per level gained.
	/// </summary>
	public Warrior (int classeId, int level, int position) : this()
	{
		this.classeId = classeId;
		this.level = level;
		this.position = position;
		this.exp = ExpCalculator.getExpForLevel(level - 1);
		this.talentPoints = level - 1;
	}

	/// <summary>
	/// Deep copy made by writing this warrior to JSON with LitJson and reading it back, so the
	/// clone shares no lists with the original.
	/// </summary>
	public Warrior Clone(){
		return JsonMapper.ToObject<Warrior>(JsonMapper.ToJson(this));
	}

	public Classe getClasse(){
		return GameModel.Instance.classeList.ElementAt(this.classeId);
	}

	public string getFaceName(){
		return getClasse().getFaceName(this.skin);
	}

	/// <summary>
	/// Builds a path prefix: skin 3 gives "skin_3/", while skin 0 gives an empty prefix.
	/// </summary>
	public string getSkinString(){
		if (this.skin == 0) {
			return string.Empty;
		}
		return "skin_" + this.skin + "/";
	}

	public bool isDead(){
		return this.life <= 0;
	}

	#region STATS
	/// <summary>
	/// Class stats for the current level, plus every talent that has at least one level, is known
	/// to GameModel and whose condition the warrior meets.
	/// </summary>
	public ObjectWithCaract getBaseStats(){
		ObjectWithCaract baseStats = new ObjectWithCaract();
		baseStats.refreshStatsWithFilter(false, getClasse(), this.level);
		foreach (TalentLevel talentLevel in this.talentLevelList) {
			if (talentLevel.level == 0) {
				continue;
			}
			Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
			if (talent == null || !TalentsUtil.doesWarriorRespectCondition(this, talent.condition)) {
				continue;
			}
			foreach (PropertyInfo prop in baseStats.getCaractList()) {
				if (StatsCalculator.isFiltered(prop.Name, false)) {
					continue;
				}
				// Each talent adds its own value times its level: a stat the talent gives 5 of, at
				// talent level 3, adds 15; stats that isFiltered reports are left untouched.
				prop.SetValue(baseStats, baseStats.getCaractValue(prop.Name) + talent.getCaractValue(prop.Name) * talentLevel.level, null);
			}
		}
		return baseStats;
	}

	public void RefreshStats(){
		refreshStatsWithFilter(false);
	}

	public void refreshInExploration(){
		refreshStatsWithFilter(true);
	}

	/// <summary>
	/// forFight true is the path used in exploration, on level-up and when talents are reset during
	/// exploration; false only rebuilds stats and maxima.
	/// </summary>
	public void refreshStatsWithFilter(bool forFight){
		// The copy loop below can overwrite life, mana and stamina with full values, so the
		// current values are kept here and restored afterwards on the forFight path.
		int currentLife = this.life;
		int currentMana = this.mana;
		int currentStamina = this.stamina;

		ObjectWithCaract stats = StatsCalculator.addEquipmentStatsToFighter(getBaseStats(), this.equipement, false);
		foreach (PropertyInfo prop in stats.getCaractList()) {
			prop.SetValue(this, stats.getCaractValue(prop.Name), null);
		}
		this.maxLife = stats.life;
		this.maxMana = stats.mana;
		this.maxStamina = stats.stamina;

		// Reset before summing so an item taken off stops counting; ids GameModel cannot resolve
		// add nothing.
		this.goldBonus = 0;
		this.expBonus = 0;
		foreach (ItemOnChar itemOnChar in this.equipement) {
			Item item = GameModel.Instance.getItem(itemOnChar.itemId);
			if (item != null) {
				this.goldBonus += item.goldBonus;
				this.expBonus += item.expBonus;
			}
		}

		if (forFight) {
			// Capping keeps damage taken: 80 life with a new max of 70 becomes 70, while 50 life
			// stays 50.
			this.life = System.Math.Min(currentLife, this.maxLife);
			this.mana = System.Math.Min(currentMana, this.maxMana);
			this.stamina = System.Math.Min(currentStamina, this.maxStamina);
			if (this.effectManager != null) {
				StatsCalculator.addEffectStatsToFighter(this, this.effectManager.effectAppliedList);
			}
		}
	}

	/// <summary>
	/// Fills life, mana and stamina to their maxima and replaces the effect manager, dropping every
	/// applied effect before the form effects are added again.
	/// </summary>
	public void fullRefresh(){
		this.life = this.maxLife;
		this.mana = this.maxMana;
		this.stamina = this.maxStamina;
		initEffectManager();
	}

	public void initEffectManager(){
		this.effectManager = new EffectManager(getResistanceList(), this.talentLevelList);
		refreshEffectsLinkedToPositionOrForm();
	}

	/// <summary>
	/// Immunity ids from talents with at least one level, skipping 0 and duplicates.
	/// </summary>
	public List<int> getResistanceList(){
		List<int> resistanceList = new List<int>();
		foreach (TalentLevel talentLevel in this.talentLevelList) {
			if (talentLevel.level == 0) {
				continue;
			}
			Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
			if (talent != null && talent.addImmunity != 0 && !resistanceList.Contains(talent.addImmunity)) {
				resistanceList.Add(talent.addImmunity);
			}
		}
		return resistanceList;
	}

	public void refreshResistanceList(){
		this.effectManager.resistanceList = getResistanceList();
	}

	/// <summary>
	/// Recomputed from the talents on each call rather than read from effectManager.resistanceList.
	/// </summary>
	public bool canApplyEffect(Effect effect){
		return !getResistanceList().Contains(effect.effectId);
	}
	#endregion

	#region FORM
	public bool isInSecondForm(){
		return this.inSecondForm;
	}

	public void switchForm(){
		if (!getClasse().has2form()) {
			return;
		}
		this.inSecondForm = !this.inSecondForm;
		refreshEffectsLinkedToPositionOrForm();
	}

	/// <summary>
	/// Form effects are removed first and added back only in second form, so switching twice never
	/// stacks them.
	/// </summary>
	public void refreshEffectsLinkedToPositionOrForm(){
		if (this.effectManager == null) {
			this.effectManager = new EffectManager(getResistanceList(), this.talentLevelList);
		}
		// ToList copies the matches so the removals do not modify the list being enumerated.
		foreach (EffectApplied effectApplied in this.effectManager.effectAppliedList.Where(o => o.effect.isFormEffect).ToList()) {
			this.effectManager.effectAppliedList.Remove(effectApplied);
		}
		if (!this.inSecondForm) {
			return;
		}
		foreach (Effect effect in GameModel.Instance.effectList.Where(o => o.isFormEffect)) {
			EffectApplied effectApplied = new EffectApplied();
			effectApplied.effect = effect;
			effectApplied.turnLeft = -1;
			this.effectManager.effectAppliedList.Add(effectApplied);
		}
	}

	public List<int> GetSpells(){
		if (this.inSecondForm && getClasse().has2form()) {
			return getClasse().otherFormSpellList;
		}
		return getClasse().spellList;
	}

	public void unlockAllSpells(){
		// Union merges both form spell lists and drops ids that appear in both.
		this.unlockedSpell = new List<int>(getClasse().spellList.Union(getClasse().otherFormSpellList));
	}
	#endregion

	#region SKILLS
	public bool canUseSkill(Skill skill){
		if (isDead() || !skill.isSkillUnlocked(this)) {
			return false;
		}
		// Life must stay above its cost while mana and stamina may reach exactly 0: with 10 life,
		// a skill costing 10 life is refused.
		return this.life > skill.getLifeCost(this) && this.mana >= skill.getManaCost(this) && this.stamina >= skill.getStaminaCost(this);
	}

	public void useResourcesToUseSkill(Skill skill){
		getDamaged(skill.getLifeCost(this));
		burnMana(skill.getManaCost(this));
		burnStamina(skill.getStaminaCost(this));
	}
	#endregion

	#region EQUIPMENT
	/// <summary>
	/// The placeholder returned for an empty place is not added to equipement.
	/// </summary>
	public ItemOnChar GetItemAtPlace(Place place){
		foreach (ItemOnChar itemOnChar in this.equipement) {
			if (itemOnChar.place == place) {
				return itemOnChar;
			}
		}
		return new ItemOnChar(0, place);
	}

	public Item getCurrentWeapon(){
		return GameModel.Instance.getItem(GetItemAtPlace(Place.WEAPON).itemId);
	}

	public bool hasEquippedABow(){
		Item weapon = getCurrentWeapon();
		return weapon != null && weapon.subCategory == SubCategory.bow;
	}

	public bool hasBowLover(){
		return TalentsUtil.doesWarriorHasSpecialTalent(this, "BOW_LOVER");
	}

	public bool isLeftHandBlocked(){
		Item weapon = getCurrentWeapon();
		if (weapon == null || !weapon.twoHandedWeapon) {
			return false;
		}
		// A two-handed weapon blocks the left hand unless the warrior has the BOW_LOVER talent and
		// the weapon is a bow.
		return !(hasBowLover() && hasEquippedABow());
	}

	public bool canEquipItemAtPlace(Item item, Place place){
		if (item == null || item.type != Item.TYPE_EQUIPEMENT) {
			return false;
		}
		if (!item.ignoreLevel && item.lvl_req > this.level) {
			return false;
		}
		if (item.place == place) {
			return true;
		}
		// The only cross-place case: a one-handed weapon may go into the left hand when the
		// warrior has BOW_LOVER and holds a bow.
		return place == Place.LEFT_HAND && item.place == Place.WEAPON && !item.twoHandedWeapon && hasBowLover() && hasEquippedABow();
	}
	#endregion

	#region EXPERIENCE
	/// <summary>
	/// At max level the gain is discarded; below it the loop can grant several levels from one
	/// large gain, stopping at MAX_LEVEL.
	/// </summary>
	public void winExp(int expWin){
		if (this.level >= ExpCalculator.MAX_LEVEL) {
			return;
		}
		this.exp += expWin;
		while (this.level < ExpCalculator.MAX_LEVEL && this.exp >= ExpCalculator.getExpForLevel(this.level)) {
			levelUp();
		}
	}

	public void levelUp(){
		if (this.level >= ExpCalculator.MAX_LEVEL) {
			return;
		}
		this.level++;
		this.talentPoints++;
		// Rebuilds stats on the exploration and fight path so current life, mana and stamina
		// survive the level-up.
		refreshStatsWithFilter(true);
	}

	public int getCurrentExpInLevel(){
		return this.exp - ExpCalculator.getExpForLevel(this.level - 1);
	}

	/// <summary>
	/// Width of the current level's band: thresholds of 100 and 250 give 150.
	/// </summary>
	public int getExpForNextLevel(){
		return ExpCalculator.getExpForLevel(this.level) - ExpCalculator.getExpForLevel(this.level - 1);
	}
	#endregion

	#region TALENTS
	public TalentLevel getTalentLevelOfTalent(int talentId){
		return this.talentLevelList.FirstOrDefault(o => o.talentId == talentId);
	}

	public int getLevelOfTalent(int talentId){
		TalentLevel talentLevel = getTalentLevelOfTalent(talentId);
		return talentLevel == null ? 0 : talentLevel.level;
	}

	public bool isTalentLevelMax(int talentId){
		return getLevelOfTalent(talentId) >= GameModel.Instance.getTalentWithId(talentId).nbLevel;
	}

	public bool canUpgradeTalent(int talentId){
		if (isTalentLevelMax(talentId)) {
			return false;
		}
		// Each required talent needs at least one level; the talent's own max level is checked
		// first.
		foreach (int requiredTalentId in GameModel.Instance.getTalentWithId(talentId).talentRequiredList) {
			if (getLevelOfTalent(requiredTalentId) == 0) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Costs one talent point; a talent with no entry yet gets a new entry at level 1.
	/// </summary>
	public void upgradeTalent(int talentId){
		if (this.talentPoints < 1 || !canUpgradeTalent(talentId)) {
			return;
		}
		TalentLevel talentLevel = getTalentLevelOfTalent(talentId);
		if (talentLevel == null) {
			this.talentLevelList.Add(new TalentLevel(talentId, 1));
		} else {
			talentLevel.level++;
		}
		this.talentPoints--;
	}

	public void reinitializeTalentLevels(){
		this.talentLevelList.Clear();
		// Refunds every point, one per level above 1, matching the constructor.
		this.talentPoints = this.level - 1;
		refreshResistanceList();
		// Uses the exploration path only while an exploration is loaded, so current life is kept
		// there.
		refreshStatsWithFilter(PlayerModel.Instance.exploMain != null);
	}

	/// <summary>
	/// Resets all talents when any entry is unknown to GameModel, belongs to another class or
	/// exceeds its talent's level count.
	/// </summary>
	public void checkIfWeNeedToMigrate(){
		foreach (TalentLevel talentLevel in this.talentLevelList) {
			Talent talent = GameModel.Instance.getTalentWithId(talentLevel.talentId);
			if (talent == null || talent.linkToChar != this.classeId || talentLevel.level > talent.nbLevel) {
				reinitializeTalentLevels();
				// Returning at once matters: the reset cleared talentLevelList, and continuing
				// this foreach over a modified list would throw.
				return;
			}
		}
	}

	public bool hasHealOnKill(){
		return TalentsUtil.doesWarriorHasSpecialTalent(this, "HEAL_ON_KILL");
	}

	public bool hasHealOnMumifiedEffect(){
		return TalentsUtil.doesWarriorHasSpecialTalent(this, "HEAL_ON_MUMIFIED_EFFECT");
	}

	/// <summary>
	/// First talent with at least one level and a non-zero effectOnKill; the three getters below
	/// read from that one talent.
	/// </summary>
	private TalentLevel getTalentLevelWithEffectOnKill(){
		foreach (TalentLevel talentLevel in this.talentLevelList) {
			if (talentLevel.level > 0 && GameModel.Instance.getTalentWithId(talentLevel.talentId).effectOnKill != 0) {
				return talentLevel;
			}
		}
		return null;
	}

	public int getEffectOnKill(){
		TalentLevel talentLevel = getTalentLevelWithEffectOnKill();
		return talentLevel == null ? 0 : GameModel.Instance.getTalentWithId(talentLevel.talentId).effectOnKill;
	}

	public int getEffectLevelOnKill(){
		TalentLevel talentLevel = getTalentLevelWithEffectOnKill();
		// With no such talent the effect level defaults to 1, unlike the other two getters, which
		// return 0.
		return talentLevel == null ? 1 : GameModel.Instance.getTalentWithId(talentLevel.talentId).effectLevelOnKill;
	}

	public int getPourcentToGetEffectOnKill(){
		TalentLevel talentLevel = getTalentLevelWithEffectOnKill();
		// The chance scales with the talent level and the cast drops the fraction: 12.5 at level 3
		// gives 37.
		return talentLevel == null ? 0 : (int)(GameModel.Instance.getTalentWithId(talentLevel.talentId).pourcentEffectOnKill * talentLevel.level);
	}
	#endregion
}
