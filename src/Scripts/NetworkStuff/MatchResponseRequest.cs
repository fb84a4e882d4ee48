/*
 * Player request naming a friend by id and platform.
 */
using System;

public class MatchResponseRequest : PlayerRequest
{
	public String friendId { get; set; }
	
	public Platform friendPlatform { get; set; }
	
	public MatchResponseRequest(){}
}
