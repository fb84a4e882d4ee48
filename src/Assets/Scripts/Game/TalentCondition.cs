/*
 * Conditions a talent can require; PersonnalityCondition is a project-wide alias for the same
 * enum.
 */
global using PersonnalityCondition = TalentCondition;

public enum TalentCondition
{
    NONE,
    HAS_A_BOW,
    HAS_A_TWO_HANDED_WEAPON,
    HAS_A_SHIELD,
    HAS_TWO_WEAPON,
    HAS_A_SPEAR,
    HAS_A_MOJO
}
