/// <summary>
/// Player request reporting a match's id, points, result, score, gold, star and team.
/// </summary>
public class PostMatchResultRequest : PlayerRequest
{
	public int matchId, points, result, score, gold, star;
	public Team team;

	public PostMatchResultRequest(){}
}
