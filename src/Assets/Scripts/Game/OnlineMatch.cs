/// <summary>
/// Plain data holder tying a match id and game mode to an online profile, plus an alreadySaved
/// flag; the empty constructor leaves all fields at defaults.
/// </summary>
public class OnlineMatch
{
    public int matchId;
    public GameMode gameMode;
    public OnlineProfile player;
    public bool alreadySaved;

    public OnlineMatch() { }
    
    public OnlineMatch(int matchId, GameMode gameMode, OnlineProfile player)
    {
        this.matchId = matchId;
        this.gameMode = gameMode;
        this.player = player;
    }
};
