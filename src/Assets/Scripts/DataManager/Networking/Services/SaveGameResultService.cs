/*
 * Builds the JSON body posted to the match result page. JSONEncode writes a one-digit win marker
 * into a fixed hash string at the result's random index, then copies the player's online profile
 * and the DungeonResult fields into a PostMatchResultRequest that LitJson serializes.
 * dungeonResult must be set before JSONEncode runs, either through the three-argument constructor
 * or through the field.
 */
using UnityEngine;

using System.Text;


using System;
using LitJson;


public class SaveGameResultService : AbstractService {

	public DungeonResult dungeonResult;

	public SaveGameResultService (Action _done, Action _error) : base(_done, _error) {
	}

	public SaveGameResultService (Action _done, Action _error, DungeonResult _dungeonResult) : base(_done, _error) {
		this.dungeonResult = _dungeonResult;
	}
	
	public override string GetServerPage() {
		return "/match_result";
	}

	public static byte[] StrToByteArray(string str) {
		// ASCIIEncoding turns any character outside 7-bit ASCII into '?'.
		System.Text.ASCIIEncoding encoding=new System.Text.ASCIIEncoding();
		return  encoding.GetBytes(str);
	}
	
	public override string JSONEncode () {

		// ajout du hash qui consiste a mettre a la place d'un caractères le bon pour pour savoir si c'est une victoire ou une défaite

		string hashOrigin = "HASH_ORIGIN_PLACEHOLDER";

		int randomIndex = dungeonResult.randomIndex;
		int winValue = 0;
		// A result of 2 writes randomPair (2 by default), and any other result writes 1; for
		// example, result 2 with randomIndex 5 puts '2' at position 5.
		if (dungeonResult.result == 2) {
			winValue = dungeonResult.randomPair;
		} else {
			winValue = 1;
		}

		StringBuilder hashsb = new StringBuilder(hashOrigin);
		// char.Parse needs a one-character string, so winValue must be a single digit, and
		// randomIndex must lie inside hashOrigin or the indexer throws.
		hashsb[randomIndex] = char.Parse(string.Format("{0}",winValue));
		hash = hashsb.ToString();
		Debug.Log("hash : " + hash);

		PostMatchResultRequest request = new PostMatchResultRequest();
		request.deviceId = PlayerModel.Instance.player.onlineProfile.deviceId;
		request.secretKey = PlayerModel.Instance.player.onlineProfile.secretKey;
		request.platform = PlayerModel.Instance.player.onlineProfile.platform;
		request.matchId = dungeonResult.matchId;
		request.points = randomIndex;
		request.gold = dungeonResult.gold;
		request.star = dungeonResult.pourcentAchieved;
		request.score = dungeonResult.score;
		request.team = dungeonResult.team;

		Debug.Log("save json for match : " + request.matchId);
		return JsonMapper.ToJson(request);
	}

}
