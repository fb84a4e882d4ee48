using System;

/// <summary>
/// When we invite a friend, it's like to invite a online profile
/// </summary>
[Serializable]
public class FriendInvitation: OnlineProfile
{

}
