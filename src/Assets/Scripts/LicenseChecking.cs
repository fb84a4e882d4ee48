/*
 * Checks game ownership per platform. On Android it attaches a handler to the license manager's
 * result event and starts a request with the configured public key. The handler sets the player's
 * isOnHackedVersion flag and sends analytics. On Steam it fetches the player's platform id and
 * starts a coroutine on the caller's MonoBehaviour that queries owned games and may invoke
 * showBuyTheGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VelvaLix
{
	public class LicenseChecking
	{
		public LicenseChecking ()
		{
		}

		public static void  CheckAndroidLicense()
		{

            Debug.Log("let's check licence");
			try {
				// The handler is added with += on each call, so a second call registers it again
				// and a later result runs it once per registration.
				AN_LicenseManager.OnLicenseRequestResult += LicenseRequestResult;
				AN_LicenseManager.Instance.StartLicenseRequest (AndroidNativeSettings.Instance.base64EncodedPublicKey);
			} catch (Exception) {
				PlayerModel.Instance.player.isOnHackedVersion = false;
			}
		}

		private static void LicenseRequestResult (AN_LicenseRequestResult result)		{
			
			Debug.Log("LicenseRequestResult = " + result.Status + " error : " + result.Error);

			Dictionary<string, object> dic;
			// An Allow status, or a DRM-free build whatever the status, clears the flag. The
			// analytics event is sent only for a real Allow.
			if ( result.Status == AN_LicenseStatusCode.Allow || DevUtils.IS_DRM_FREE) {
				if (result.Status == AN_LicenseStatusCode.Allow) {
					String analyticKey = "ANDROID_LICENSE_VALIDATED";
					dic = new Dictionary<string, object> ();
					dic.Add ("result", "Application license is allow : ");
					DRAnalyticsUtils.SendAnalytics (analyticKey, dic);
				}
				PlayerModel.Instance.player.isOnHackedVersion = false;
			} else if (result.Error == AN_LicenseErrorCode.NotLicensed || result.Error == AN_LicenseErrorCode.Retry) {
				String analyticKey = "ANDROID_LICENSE_WARNING";
				dic = new Dictionary<string, object> ();
				dic.Add ("result", "Application license don't allow : " + result.Error);
				DRAnalyticsUtils.SendAnalytics (analyticKey, dic);
				PlayerModel.Instance.player.isOnHackedVersion = false;
			} else if (result.Status == AN_LicenseStatusCode.Dontallow) {
				if (!DevUtils.IS_DRM_FREE) {
                    Debug.Log("define has hacked");
                    PlayerModel.Instance.player.isOnHackedVersion = true;
                    PlayerModel.Instance.player.Save ();
					String analyticKey = "ANDROID_LICENSE_ERROR_2";
					dic = new Dictionary<string, object> ();
					dic.Add ("result", "Application license don't allow : " + result.Error);
					DRAnalyticsUtils.SendAnalytics (analyticKey, dic);
				}
			} else if (result.Status == AN_LicenseStatusCode.Error) {
				if (!DevUtils.IS_DRM_FREE) {
					PlayerModel.Instance.player.Save ();
					String analyticKey = "ANDROID_LICENSE_ERROR_2";
					dic = new Dictionary<string, object> ();
					dic.Add ("result", "Application license error : " + result.Error);
					DRAnalyticsUtils.SendAnalytics (analyticKey, dic);
				}
			}
		}



		public static void CheckSteamLicense(MonoBehaviour monoBehaviour, InfoContainer infoContainer, Action showBuyTheGame){
			PlatformIntegrationManager.Instance.platformService.GetPlayerInfos(new PlayerInfosCallback(delegate(PlayerInfos playerInfos) {
				// Nothing is checked until the team has more than one warrior.
				if(PlayerModel.Instance.team.warriorList.Count > 1)
				{
					string playerID = playerInfos.platformId;

					string url = "https://api.steampowered.com/IPlayerService/GetOwnedGames/v0001/?key=YOUR_STEAM_WEB_API_KEY&steamid=" + playerID;
					Debug.LogError("check if player has bought the game : " + playerID);
					WWW www = new WWW(url);
					monoBehaviour.StartCoroutine (OwnershipChecker.checkHasTheGameInPublicProfile(www, showBuyTheGame));
				}

			},
				delegate(string msg) {
					Debug.Log ("Error : " + msg);
					// When the player infos cannot be fetched, the message is shown only if the
					// build should use Steam.
					if(DevUtils.shouldUseSteam()){
						infoContainer.showInfo("Steam not initialized !");
					}
				}));
		}
	}
}
