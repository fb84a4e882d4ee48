/*
 * A single shared store of online data: the platform player infos, the friends found on the
 * platform, and the last friend list and friend match history. The two cached objects stay null
 * until their Save methods are called; each Get returns whatever was last saved.
 */
using System.Collections.Generic;

public class OnlineModel
{
    private static OnlineModel instance = null;

    public PlayerInfos playerInfos;
    public List<PlatformFriend> friendListOnPlatform;
    private FriendListObjects friendListInCache;
    private FriendMatchHistoryObjects friendMatchInCache;

    private OnlineModel()
    {
        // Starts with an empty friend list, so GetPlatformIdList on a new model returns an empty
        // list.
        friendListOnPlatform = new List<PlatformFriend>();
    }

    public static OnlineModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new OnlineModel();
            }
            return instance;
        }
    }

    public List<string> GetPlatformIdList()
    {
        List<string> platformIdList = new List<string>();
        // Ids come out in the same order as friendListOnPlatform.
        foreach (PlatformFriend platformFriend in friendListOnPlatform)
        {
            platformIdList.Add(platformFriend.platformId);
        }
        return platformIdList;
    }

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
        // Needs a friend list saved first; with none, friendListInCache is null and this throws.
        return friendListInCache.friends.Count;
    }

    public FriendMatchHistoryObjects GetFriendMatchInCache()
    {
        return friendMatchInCache;
    }

    public void SaveFriendMatchInCache(FriendMatchHistoryObjects friendMatchHistoryObjects)
    {
        friendMatchInCache = friendMatchHistoryObjects;
    }
}
