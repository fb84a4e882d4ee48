/// <summary>
/// Spell id constants; POTIONS is spell 10.
/// </summary>
public class Consts
{
	public enum SpellId
	{
		POTIONS = 10
	}
}
