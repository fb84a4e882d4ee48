/*
 * Player request naming a match id and a friend by id and platform. The empty constructor lets it
 * be filled field by field.
 */
using System;

public class MatchContinueRequest : PlayerRequest
{
	public int matchId;
	public String friendId { get; set; }
	public Platform friendPlatform { get; set; }

	public MatchContinueRequest(){}
	public MatchContinueRequest (int matchId, string friendId, Platform friendPlatform)
	{
		this.matchId = matchId;
		this.friendId = friendId;
		this.friendPlatform = friendPlatform;
	}
}
