/// <summary>
/// Data posted when saving a match replay: match id, type, link and points, plus the fields it
/// inherits from PlayerRequest.
/// </summary>
public class MatchReplayRequest : PlayerRequest
{
    public int matchId;
    public int type;
    public string link;
    public int points;

    public MatchReplayRequest() { }

    public MatchReplayRequest(int matchId, int type, string link, int points)
    {
        this.matchId = matchId;
        this.type = type;
        this.link = link;
        this.points = points;
    }
}
