/// <summary>
/// Holds a player's one-based position in the rankings.
/// </summary>
public class PlayerRankingsInfo
{
    public int position;
}
