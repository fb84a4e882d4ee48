/*
 * Holds a match's id, points, result, score and team on top of PlayerRequest.
 */
using UnityEngine;


public class MatchResultRequest : PlayerRequest
{
	public int matchId {set; get;}
	public int points {set; get;}
	public int result {set; get;}
	public int score {set; get;}
	public Team team {set; get;}
	
	public MatchResultRequest() {
	}
	
}
