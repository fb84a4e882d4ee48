/// <summary>
/// The three kinds of damage: physical, magical and PUR.
/// </summary>
public enum DamageType
{
    PHYSICAL,
    MAGICAL,
    PUR
}
