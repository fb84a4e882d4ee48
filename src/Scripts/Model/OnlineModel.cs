using System.Collections.Generic;

public partial class OnlineModel
{
    private static OnlineModel instance = null;

    public PlayerInfos playerInfos;
    public List<PlatformFriend> friendListOnPlatform;

    private OnlineModel()
    {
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
        foreach (PlatformFriend platformFriend in friendListOnPlatform)
        {
            platformIdList.Add(platformFriend.platformId);
        }
        return platformIdList;
    }
}
