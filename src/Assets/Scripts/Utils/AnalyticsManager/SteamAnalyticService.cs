/*
 * Reports the player's other Steam games to analytics. The platform service supplies the player's
 * id, which is appended to a Steam Web API owned-games query, and a coroutine waits for the
 * download. The JSON reply is read with LitJson, and one event is sent for each game other than
 * the excluded app id whose total playtime reaches the threshold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SteamAnalyticService : MonoBehaviour {
	private const int DUNGEON_RUSHERS_APP_ID = 429620;
	/// <summary>
	/// Steam reports playtime_forever in minutes, so 5 * 60 is 300 minutes, or five hours.
	/// </summary>
	private const int MIN_MINUTES_PLAYED = 5 * 60;
	private const string OWNED_GAMES_URL = "https://api.steampowered.com/IPlayerService/GetOwnedGames/v0001/?key=YOUR_STEAM_WEB_API_KEY&include_appinfo=1&steamid=";

	public void SendOtherOwnedGamesWithMoreThan5HoursPlayed() {
		PlatformIntegrationManager.Instance.platformService.GetPlayerInfos(new PlayerInfosCallback(
			delegate(PlayerInfos playerInfos) {
				// The request starts as soon as the WWW is created, and the coroutine waits for it
				// to finish.
				StartCoroutine(sendOwnedGames(new WWW(OWNED_GAMES_URL + playerInfos.platformId)));
			},
			delegate(string msg) {
				Debug.Log("Error : " + msg);
			}));
	}

	private IEnumerator sendOwnedGames(WWW www) {
		// Yielding a WWW suspends the coroutine until the download has finished.
		yield return www;
		if (www.error != null) {
			Debug.Log("can't get owned games : " + www.error);
			yield break;
		}
		OwnedGamesResponse ownedGames = null;
		try {
			// A parse failure is logged and leaves ownedGames null, which the check below turns
			// into a silent stop.
			ownedGames = JsonMapper.ToObject<OwnedGamesResponse>(www.text);
		} catch (Exception e) {
			Debug.Log("can't read owned games : " + e.Message);
		}
		// Any missing level of the reply, such as a private profile with no games list, ends the
		// coroutine without sending anything.
		if (ownedGames == null || ownedGames.response == null || ownedGames.response.games == null) {
			yield break;
		}
		foreach (OwnedGame game in ownedGames.response.games) {
			if (game.appid != DUNGEON_RUSHERS_APP_ID && game.playtime_forever >= MIN_MINUTES_PLAYED) {
				DRAnalyticsUtils.SendAnalytics("OTHER_OWNED_GAME", new Dictionary<string, object> {
					{ "name", game.name },
					{ "playtime", game.playtime_forever }
				});
			}
		}
	}
}
