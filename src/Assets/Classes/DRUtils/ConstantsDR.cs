/*
 * Holds a shared 70% black overlay colour and chooses the store page address by platform: iOS
 * first, then Android, otherwise the desktop store.
 */
using UnityEngine;

public class ConstantsDR
{
	public static Color blurColor = new Color(0, 0, 0, 0.7f);

	public static string GetStoreURL()
	{
		if (DevUtils.isIOS())
		{
			return "https://itunes.apple.com/app/idAPPLE_APP_ID";
		}
		if (DevUtils.isAndroid())
		{
			return "https://play.google.com/store/apps/details?id=com.soltemex.dungeonrushers";
		}
		return "https://store.steampowered.com/app/429620/";
	}
}
