/// <summary>
/// deviceIdToPlay and platformToPlay mark whose turn it is, as read by FriendMatchUtils.
/// </summary>
public class FriendMatchRequest {
    public int matchId;
    public GameMode gameMode;
    public Friend friend;
    public string deviceIdToPlay;
    public Platform platformToPlay;
}
