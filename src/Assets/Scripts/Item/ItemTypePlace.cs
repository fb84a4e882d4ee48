/// <summary>
/// WEAPON takes Place.WEAPON's number, so casts between the two enums agree.
/// </summary>
public enum ItemTypePlace
{
	WEAPON = (int)Place.WEAPON
}
