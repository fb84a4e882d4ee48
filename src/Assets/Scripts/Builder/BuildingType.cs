/// <summary>
/// Builder buildings, numbered 0 to 2, that key the level table's required quests.
/// </summary>
public enum BuildingType
{
	ARCHITECT = 0,
	BESTIARY = 1,
	ENGINEER = 2
}
