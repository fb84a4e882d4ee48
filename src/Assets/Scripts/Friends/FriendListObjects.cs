/*
 * Pairs a list of FriendInvitation with a list of Friend.
 */
using System.Collections.Generic;

public class FriendListObjects {
    public List<FriendInvitation> invitations;
    public List<Friend> friends;
}
