/// <summary>
/// Heal kinds: HEAL, MANA_REGEN, STAMINA_REGEN and BEER, values 0 to 3.
/// </summary>
public enum HealType
{
	HEAL,
	MANA_REGEN,
	STAMINA_REGEN,
	BEER
}
