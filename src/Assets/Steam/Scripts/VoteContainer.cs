/*
 * Shows and changes the local user's Steam Workshop vote on one item. LoadForWorkshopId must run
 * first: it stores the id and callback and asks SteamUGC for the existing vote, whose result
 * disables the matching button. voteUp and voteDown then send a vote through the platform service,
 * update the buttons and report the vote.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.UI;
using System;

public class VoteContainer : MonoBehaviour {

	public VoteContainer() {

	}

	public Button voteUpButton;
	public Button voteDownButton;

	/// <summary>
	/// Held in a field so the pending call result stays referenced until OnItemDetailResult runs.
	/// </summary>
	protected CallResult<GetUserItemVoteResult_t> userItemVoteResult;

	private OldVote oldVote;

	private Action<bool, OldVote> callbackNewVote;

	private ulong workshopId;


	public void LoadForWorkshopId(ulong id, Action<bool, OldVote> callbackNewVote) {
		this.workshopId = id;
		this.callbackNewVote = callbackNewVote;

		userItemVoteResult = CallResult <GetUserItemVoteResult_t>.Create (OnItemDetailResult);
		SteamAPICall_t apiCall = SteamUGC.GetUserItemVote (new PublishedFileId_t (this.workshopId));

		userItemVoteResult.Set (apiCall);

	}

	public void OnItemDetailResult(GetUserItemVoteResult_t result, bool error) {
		if (error == true) {
			return;
		}
		if (result.m_bVotedUp) {
			this.oldVote = OldVote.TRUE;
			this.changeButtonForResult(true);
		}
		if (result.m_bVotedDown) {
			this.oldVote = OldVote.FALSE;
			changeButtonForResult(false);
		}

	}

	public void changeButtonForResult(bool result) {
		Debug.Log ("load vote for result : " + result);
		// true disables the up button and enables down; false does the reverse.
		voteUpButton.interactable = !result;
		voteDownButton.interactable = result;
	}

	public void voteUp() {

		if (this.workshopId == 0) {
			Debug.LogError("Workshop id not setted !");
		}

		PlatformIntegrationManager.Instance.platformService.VoteForItem(this.workshopId, true);
		changeButtonForResult (true);

		// The callback gets the previous vote before oldVote is overwritten, so callers can tell a
		// first vote from a change.
		if (callbackNewVote != null) {
			callbackNewVote(true, this.oldVote);
		}
		this.oldVote = OldVote.TRUE;

	}

	public void voteDown() {
		if (this.workshopId == 0) {
			Debug.LogError("Workshop id not setted !");
		}
		PlatformIntegrationManager.Instance.platformService.VoteForItem(this.workshopId, false);
		changeButtonForResult (false);
		if (callbackNewVote != null) {
			callbackNewVote(false, this.oldVote);
		}
		this.oldVote = OldVote.FALSE;
	}
}
