public partial class OnlineModel
{
    private FriendMatchHistoryObjects friendMatchInCache;

    public FriendMatchHistoryObjects GetFriendMatchInCache()
    {
        return friendMatchInCache;
    }

    public void SaveFriendMatchInCache(FriendMatchHistoryObjects friendMatchHistoryObjects)
    {
        friendMatchInCache = friendMatchHistoryObjects;
    }
}
