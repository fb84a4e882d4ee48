/*
 * Nested response shapes. OwnedGamesResponse wraps an OwnedGameList, which holds a game count and
 * a list of OwnedGame entries. Each entry has an app id, name, playtime counters, image paths and
 * a stats-visibility flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class OwnedGame{
	public int appid;
	public string name;
	public int playtime_forever;
	public int playtime_2weeks;
	public string img_icon_url;
	public string img_logo_url;
	public bool has_community_visible_stats;

	public OwnedGame(){}
}

public class OwnedGameList{
	public int game_count;
	public List<OwnedGame> games;

	public OwnedGameList(){}
}

public class OwnedGamesResponse {
	public OwnedGameList response;

	public OwnedGamesResponse(){}
}
