/// <summary>
/// String keys for talent bonuses, each constant's value spelled exactly like its own name, so a
/// stored or compared string reads back as the same identifier. The trailing comments group keys by
/// class: paladin, bard, barbarian, knight, necromancian, monk and witch doctor. The last few are
/// tagged with combinations of main, multi and soucoupe. Because these are const, the values are
/// compiled into each caller, so any code using them must be rebuilt after a value changes.
/// </summary>
public class TalentBonusConstants {
	public const string MULTIPLE_SHOT = "MULTIPLE_SHOT";
	public const string FIRE_SHOT = "FIRE_SHOT";
	public const string SCOUT_THIRD_ROOM = "SCOUT_THIRD_ROOM";
	public const string INCREASE_FIND_TREASURE = "INCREASE_FIND_TREASURE";
	public const string INCREASE_DROPS = "INCREASE_DROPS";
	public const string BUFF_HEAL = "BUFF_HEAL"; // paladin
	public const string DEBUFF_CLEANSE = "DEBUFF_CLEANSE"; // paladin
	public const string SILENCE_REMOVE_ONE_BUFF = "SILENCE_REMOVE_ONE_BUFF"; // paladin
	public const string IMPROVE_LULLABY = "IMPROVE_LULLABY"; // bard
	public const string IMPROVE_SPIRITUAL_BALLAD = "IMPROVE_SPIRITUAL_BALLAD"; // bard
	public const string HEAL_ON_CRIT = "HEAL_ON_CRIT"; // barbarian
	public const string INCREASE_CRIT_DMG = "INCREASE_CRIT_DMG"; // barbarian
	public const string DAMAGE_RETURN_WHEN_PARRY = "DAMAGE_RETURN_WHEN_PARRY"; // knight
	public const string IMPROVE_WAR_CRY = "IMPROVE_WAR_CRY"; // knight
	public const string CREEPER_PRISON_POISON = "CREEPER_PRISON_POISON"; // necromancian
	public const string SHAPE_BONUS = "SHAPE_BONUS"; // monk
	public const string IMPROVE_SHROUD = "IMPROVE_SHROUD"; // monk
	public const string CONVERT_MANA_BONUS_TO_LIFE = "CONVERT_MANA_BONUS_TO_LIFE"; // witch doctor
	public const string INCREASE_BUFF_DECREASE_DEBUFF = "INCREASE_BUFF_DECREASE_DEBUFF"; // main soucoupe
	public const string SHADOWS_SPREAD_SECOND_ROOM = "SHADOWS_SPREAD_SECOND_ROOM"; // multi soucoupe
	public const string BONUS_DAMAGE_ON_LIFE = "BONUS_DAMAGE_ON_LIFE"; // multi main soucoupe
	public const string INCREASE_EFFECT_DURATION = "INCREASE_EFFECT_DURATION"; // multi soucoupe main
	public const string IMPROVE_CONTAMINATION = "IMPROVE_CONTAMINATION"; // multi soucoupe
}
