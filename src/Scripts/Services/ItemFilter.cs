/// <summary>
/// Item filter choices with fixed values 0 to 3.
/// </summary>
public enum ItemFilter
{
    ALL = 0,
    EQUIPEMENT = 1,
    POTION = 2,
    RESOURCES = 3
}
