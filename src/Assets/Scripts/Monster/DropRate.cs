/// <summary>
/// Pairs a drop with its rate, both stored as plain integers.
/// </summary>
public class DropRate
{
	public int drop;
	public int rate;
}
