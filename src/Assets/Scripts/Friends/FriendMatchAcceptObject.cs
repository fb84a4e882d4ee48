/// <summary>
/// Holds a friend match id together with its Dungeon.
/// </summary>
public class FriendMatchAcceptObject {
    public int matchId;
    public Dungeon dungeon;
}
