/*
 * Decides from an owned-games web response whether the player has the game. The coroutine waits
 * for the request, parses the JSON and looks for a fixed app id. The supplied action is called
 * when the game is missing. On a failed or unreadable response, it is called only if the player's
 * name matches the fixed nickname list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class OwnershipChecker
{
	public OwnershipChecker ()
	{
	}

	public static bool doesPlayerIsInTorrentFiles(){
		bool hack = false;
		return hack;
	}

	public static IEnumerator checkHasTheGameInPublicProfile (WWW www, System.Action delegateAction) {
		yield return www;
		Debug.Log(www.text);
		if (www.error == null) {
			try{
			OwnedGamesResponse  ownedGames = JsonMapper.ToObject<OwnedGamesResponse>(www.text);

			// The flag starts true, so a missing or empty games list counts as owning the game.
			// Only a non-empty list without the id counts as not owning it.
			bool hasTheGame = true;
				if(ownedGames.response.games != null && ownedGames.response.games.Count > 0){
					hasTheGame = false;
					foreach(OwnedGame game in ownedGames.response.games){
						if( game.appid == 429620 ){
							hasTheGame = true;
							PlayerModel.Instance.player.isOnHackedVersion = false;
						}
					}
				}
				
				
				if(!hasTheGame){
					Debug.Log("don't have the game");
					delegateAction.Invoke();
					// The flag is set after the action has run.
					PlayerModel.Instance.player.isOnHackedVersion = true;
				}

			}catch(Exception e){
				Debug.LogError("error get owned game: " + e.Message);
				// On a parse or request error the flag is left unchanged, and only the nickname
				// check can trigger the action.
				if(isInSuspiciousList()){
					delegateAction.Invoke();
				}
			}

		} else {
			Debug.Log("WWW Error: "+ www.error);
			if(isInSuspiciousList()){
				delegateAction.Invoke();
			}
		}
	}

	public static List<String> torrentedNicknames(){
		List<String> nicknameList = new List<string>();
		nicknameList.Add("ali213");
		nicknameList.Add("igggames");
		nicknameList.Add("sampleuser7");
		return nicknameList;
	}

	public static bool isInSuspiciousList(){
		string nickname = PlayerModel.Instance.player.onlineProfile.playerName;
		foreach(String name in torrentedNicknames()){
			// This is a case-sensitive substring test, so any name that contains an entry matches.
			if(nickname.Contains(name)){
				return true;
			}
		}
		return false;
	}
}
