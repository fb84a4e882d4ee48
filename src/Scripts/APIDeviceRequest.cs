
/// <summary>
/// Server request that adds a single id string to ServerRequest.
/// </summary>
public class APIDeviceRequest : ServerRequest
{
	public string id;

	public APIDeviceRequest (){}
}
