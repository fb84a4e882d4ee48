/*
 * One ranked match entry as parsed from the history response and passed to each history row.
 */
using UnityEngine;

public class RankedHistory {
	public string playerName;
	public string iconName;
	public int result;
	public int score;
	public int gold;
	public int star;
	public string dungeon;
	public Team team;

}
