/*
 * Player request proposing a match to a friend, given by id and platform, with a game mode.
 */
using System;

public class MatchPropositionRequest : PlayerRequest
{
	public String friendId { get; set; }
	
	public Platform friendPlatform { get; set; }
	
	public GameMode gameMode { get; set; }

	public MatchPropositionRequest(){}
}
