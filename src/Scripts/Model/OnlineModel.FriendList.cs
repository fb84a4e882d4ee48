public partial class OnlineModel
{
    private FriendListObjects friendListInCache;

    public FriendListObjects GetFriendListInCache()
    {
        return friendListInCache;
    }

    public void SaveFriendListInCache(FriendListObjects friendListObjects)
    {
        friendListInCache = friendListObjects;
    }

    public int GetNumberOfFriends()
    {
        return friendListInCache.friends.Count;
    }
}
