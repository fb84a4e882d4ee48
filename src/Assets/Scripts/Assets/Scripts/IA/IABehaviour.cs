/// <summary>
/// Links a spell id to a priority change; hashing uses the spell id only.
/// </summary>
public class IABehaviour
{
	public IABehaviour ()
	{
	}

	public int spellId;

	public PriorityChange priorityChange;

	public override int GetHashCode ()
	{
		return spellId;
	}
}
