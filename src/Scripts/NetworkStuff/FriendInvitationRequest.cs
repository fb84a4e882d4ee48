/*
 * Player request that names the friend to invite by name.
 */
using System;

public class FriendInvitationRequest : PlayerRequest
{
	public String friendName { get; set; }

	public FriendInvitationRequest(){}
}
