/*
 * Lists the popular workshop dungeons. On start it casts the platform service to the Steam one and
 * runs an item query. On success it adds one row prefab per result to the friends scene's popular
 * list; on failure it only logs an error.
 */
using UnityEngine;
using Steamworks;

public class PopularDungeonContainer : MonoBehaviour
{
	private SteamPlatformServices steamPlatformServices;

	void Start()
	{
		steamPlatformServices = (SteamPlatformServices)PlatformIntegrationManager.Instance.platformService;
		steamPlatformServices.QueryItems(new UpdateItemCallback(QuerySuccess, QueryFailed));
	}

	public void QuerySuccess()
	{
		foreach (SteamUGCDetails_t details in steamPlatformServices.queryResultList)
		{
			GameObject obj = GameObject.Instantiate(Resources.Load("prefabs/friendList/popularDungeonPrefab")) as GameObject;
			obj.GetComponent<PopularDungeonPrefab>().Load(steamPlatformServices, details);
			obj.transform.SetParent(PlayerModel.Instance.friendsMain.popularDungeonList.transform);
			// SetParent keeps the world transform by default, so the local scale is set back to
			// one.
			obj.transform.localScale = new Vector3(1f,1f,1f);
		}
	}

	public void QueryFailed()
	{
		Debug.LogError("popular dungeons query failed");
	}
}
