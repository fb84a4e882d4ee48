/// <summary>
/// Extends FindMatchRequest with one boolean flag for the history query.
/// </summary>
public class RankedGameHistoryRequest : FindMatchRequest
{
	public bool attacker;

	public RankedGameHistoryRequest(){}
}
