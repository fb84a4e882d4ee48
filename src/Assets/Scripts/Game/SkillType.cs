/// <summary>
/// The three kinds of skill: passive, counter, or out of fight.
/// </summary>
public enum SkillType
{
    PASSIVE,
    COUNTER,
    OUT_OF_FIGHT
}
