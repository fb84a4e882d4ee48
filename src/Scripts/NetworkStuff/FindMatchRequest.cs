/// <summary>
/// Player request with no fields beyond those inherited from PlayerRequest.
/// </summary>
public class FindMatchRequest : PlayerRequest
{
	public FindMatchRequest(){}
}
