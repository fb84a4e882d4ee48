/*
 * Fills a row's title and item id from Steam workshop details. On play, it reads dungeon.json from
 * the item's install folder and starts it through DungeonService with that id and the shown title.
 */
using System.IO;
using LitJson;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

// A row of the popular dungeons: a shared dungeon, downloaded when listed, played from its installed folder.
public class PopularDungeonPrefab : MonoBehaviour
{
	public Text titleText;

	private SteamPlatformServices steamPlatformServices;
	private ulong workshopId;

	public void Load(SteamPlatformServices platformServices, SteamUGCDetails_t details)
	{
		steamPlatformServices = platformServices;
		workshopId = details.m_nPublishedFileId.m_PublishedFileId;
		titleText.text = details.m_rgchTitle;
		steamPlatformServices.GetInstallInfosForItem(workshopId);
	}

	public void play()
	{
		InstallInfos installInfos = steamPlatformServices.GetInstallInfosForItem(workshopId);
		// The install state is checked again at play time, and nothing happens while the item is
		// not installed.
		if (!installInfos.installed)
		{
			return;
		}
		Dungeon dungeon = JsonMapper.ToObject<Dungeon>(File.ReadAllText(installInfos.pchFolder + "/dungeon.json"));
		DungeonService.BeginWorkshopDungeon(dungeon, workshopId, titleText.text);
	}
}
