/// <summary>
/// Player request carrying start and limit integers for a ladder query.
/// </summary>
public class LadderRequest : PlayerRequest
{
	public int start;
	public int limit;
	
	public LadderRequest(){}
}
