/// <summary>
/// A friend match outcome; FriendMatchHistoryPrefab shows a result of 2 as victory.
/// </summary>
public class FriendMatchResult {
    public Friend friend;
    public int result;
}
