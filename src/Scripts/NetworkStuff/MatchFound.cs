/// <summary>
/// Response holding a result string and the OnlineMatch it returned.
/// </summary>
public class MatchFound
{
	public string result;
	public OnlineMatch data;

	public MatchFound(){}
}
