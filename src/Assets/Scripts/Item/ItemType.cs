/// <summary>
/// Integer item type codes: INTERACTABLE shares POTION's value 1, and EQUIPMENT is 2.
/// </summary>
public static class ItemType
{
	public const int POTION = 1;
	public const int INTERACTABLE = POTION;
	public const int EQUIPMENT = 2;
}
