/*
 * Player request naming a friend by device id and platform.
 */
using System;

public class FriendAcceptRequest : PlayerRequest
{
	public String deviceIdFriend { get; set; }
	
	public Platform platformFriend { get; set; }
	
	public FriendAcceptRequest(){}
}
