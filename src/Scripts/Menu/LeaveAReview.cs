using System;
using UnityEngine;

/// <summary>
/// Answers the request to leave a review: never ask again, or ask again after a week.
/// </summary>
public class LeaveAReview : MonoBehaviour {
	private const int DAYS_BEFORE_ASKING_AGAIN = 7;

	public void DontRemindMe() {
		PlayerModel.Instance.player.dontRemindForReview = true;
		PlayerModel.Instance.player.Save();
		gameObject.SetActive(false);
	}

	public void Later() {
		// Stored in UTC as now plus DAYS_BEFORE_ASKING_AGAIN days; the player is saved at once so
		// the choice outlives the session.
		PlayerModel.Instance.player.nextDateTimeAskReview = DateTime.UtcNow.AddDays(DAYS_BEFORE_ASKING_AGAIN);
		PlayerModel.Instance.player.Save();
		gameObject.SetActive(false);
	}
}
