/*
 * Handles a failed local save load. It logs the exception, asks the platform for the player's
 * infos, and starts an automatic feedback request built from the exception message and stack
 * trace.
 */
using System;

namespace BrireVo
{
	public class ErrorLoadingManager
	{
		public ErrorLoadingManager ()
		{
		}

		public static void SendFailedReport (Exception e, FeedbackService feedbackService)
		{
			UnityEngine.Debug.LogError ("Can't load local save : " + e.Message);
			PlatformIntegrationManager.Instance.platformService.GetPlayerInfos (new PlayerInfosCallback (delegate(PlayerInfos playerInfos) {
				String msg = "Impossible to load local save : " + e.Message + " - " + e.StackTrace;
				// Tags the message with the first missing part of the player model, checked in the
				// order player, team, bench. If all three are present, the generic text stays.
				if (PlayerModel.Instance.player == null) {
					msg = "Impossible to load local save (player) : " + e.Message + " - " + e.StackTrace;
				} else if (PlayerModel.Instance.team == null) {
					msg = "Impossible to load local save (team) : " + e.Message + " - " + e.StackTrace;
				} else if (PlayerModel.Instance.bench == null) {
					msg = "Impossible to load local save (bench) : " + e.Message + " - " + e.StackTrace;
				}
				// The serialized player and team are appended only when both are non-null.
				// Otherwise an empty string is appended.
				FeedbackRequest data = new FeedbackRequest (msg + ((PlayerModel.Instance.player != null && PlayerModel.Instance.team != null) ? " json player = " + PlayerModel.Instance.player.Load() + " json team = " + PlayerModel.Instance.team.Load() : String.Empty), 0, String.Empty, "automatic_feedback", playerInfos.name, playerInfos.platformId);
				// Reassigning the parameter does not change the caller's variable, because the
				// reference is passed by value.
				feedbackService = new FeedbackService (null, null, data);
				feedbackService.Start ();
			},
				delegate(string msg) {
				UnityEngine.Debug.Log ("Error : " + msg);
				// Without player infos, the request carries no name or platform id, only a fixed
				// error tag.
				FeedbackRequest data = new FeedbackRequest ("Impossible to load cloud save : " + e.Message + " - " + e.StackTrace, 0, "STEAM_ERROR", "automatic_feedback");
				feedbackService = new FeedbackService (null, null, data);
				feedbackService.Start ();
			}));
		}
	}
}
