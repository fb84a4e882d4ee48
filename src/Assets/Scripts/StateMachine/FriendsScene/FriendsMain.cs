/*
 * Drives the friends and tavern screen. It fetches the platform friend list, passes those platform
 * ids to a server friend-list request, and separately loads the friend match history. Each
 * successful response is parsed from JSON and saved in OnlineModel's caches, and the UI lists are
 * rebuilt from those caches. The rebuild happens in LateUpdate once both loads have reported
 * success, or straight away when forceRefresh has been set. Invitation and match actions each
 * create a service object, start it, and read its response in the success or failure callback. The
 * isMenuSelection flag moves gamepad focus between the side menu and the content panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FriendsMain : FriendServiceImplementation
{
	public List<MenuWithSelectableElements> panelList;
	public MenuWithSelectableElements selectableList;

	public Image iconImage;
	public Text playerNameText;

	public GameObject friendMatchContainer;

	public GameObject friendList;
	public MenuWithSelectableElements friendPrefabList;
	public GameObject friendListContainer;
	public GameObject friendListRetryContainer;
	public GameObject friendListLoader;

	public GameObject matchList;
	public GameObject matchListContainer;
	public GameObject matchRetryContainer;
	public GameObject matchLoader;

	public MenuWithSelectableElements friendMatchInProgressList;
	public GameObject noMatchInProgressText;
	public GameObject friendMatchDoneList;
	public GameObject noMatchDoneText;

	public GameObject friendInvitation;
	public GameObject invitationLoader;
	public Text friendInvitationInfoText;
	public InputField friendNameInputField;

	/// <summary>
	/// One-shot flags set by the two load callbacks. LateUpdate redraws and clears them only when
	/// both are true at once.
	/// </summary>
	public bool friendListLoaded;
	public bool matchListLoaded;
	/// <summary>
	/// Once true, it stops the delayed SecurityLoadFriendList fallback from issuing its own
	/// request.
	/// </summary>
	public bool friendListSuccess;
	
	/// <summary>
	/// Stored by playMatch so that matchAcceptSuccess, which gets no arguments, can build the
	/// OnlineMatch from them.
	/// </summary>
	private Friend friendSelectedToChallenge;
	private GameMode selectedGameMode;

	public GameObject loader;
	public PopularDungeonContainer popularDungeonContainer;
	public MenuWithSelectableElements popularDungeonList;

	public GameObject popularDungeonsButton;

	/// <summary>
	/// Filled in Start, so HideAllContainers does nothing if it is called before Start has run.
	/// </summary>
	private List<GameObject> containerList = new List<GameObject> ();

    /// <summary>
    /// Set by the invite, accept, proposal and refusal callbacks so later load callbacks redraw
    /// from cache at once. Nothing shown sets it back to false.
    /// </summary>
    private bool forceRefresh = false;

    /// <summary>
    /// True while the side menu holds gamepad focus. ShowFriendMatch and ShowPopularDungeons (with
    /// a gamepad) clear it, and Back restores it.
    /// </summary>
    private bool isMenuSelection = true;



	void Start () 
	{
		// Registers this instance on PlayerModel before the async loads start, so the shared model
		// can reach the screen.
		PlayerModel.Instance.friendsMain = this;
		// Kept false while this screen runs; Back turns it on only just before handing off to
		// base.Back.
		isBackEnabled = false;
		loadUI();
		// Both loads run concurrently, and each reports back through its own success callback.
		loadFriendList ();
		LoadTavernMatchHistory ();

		friendListContainer.SetActive(true);
		matchListContainer.SetActive (true);

		// Only these two containers are toggled by HideAllContainers.
		containerList.Add (friendMatchContainer);
		containerList.Add (popularDungeonContainer.gameObject);

        if(DevUtils.hasAGamePad())
        {
            // Each panel recounts its elements and re-highlights its selection, so gamepad
            // navigation starts from a valid item.
            foreach(MenuWithSelectableElements element in panelList)
            {
                element.ReloadNumberOfElements();
                element.refreshSelectedElement();
            }
        }

        // The popular dungeons entry is hidden on mobile, in network-restricted builds and in
        // DRM-free builds.
        popularDungeonsButton.SetActive(!DevUtils.isMobile() && !DevUtils.IS_NETWORK_RESTRICTED && !DevUtils.IS_DRM_FREE);

        if (Facebook.Unity.FB.IsInitialized)
        {
            // Facebook work is skipped entirely unless the SDK reports it is initialised.
            PlayerModel.Instance.player.RefreshFacebookFriendsWithTheGame();
            FB.GetAppLink(DeepLinkCallback);
        }
    }

    private void DeepLinkCallback(IAppLinkResult result)
    {
        // Only logs. For a query such as "?request_ids=5", IndexOf returns 1; a query without the
        // key gives -1 and nothing is logged.
        if(!String.IsNullOrEmpty(result.Url))
        {
            int activePlayerIdStartIndex = new Uri(result.Url).Query.IndexOf("request_ids");
            if(activePlayerIdStartIndex != -1)
            {
                Debug.Log("url = " + result.Url + " index = " + activePlayerIdStartIndex);
            }
        }
        
    }

    // Update is called once per frame
    new void Update () {
        base.Update();
	}

	new void LateUpdate() 
	{
		base.LateUpdate ();
        // Recomputed every frame, so the side menu only takes input with a gamepad and while menu
        // selection is active.
        selectableList.isActive = DevUtils.hasAGamePad() && isMenuSelection;

		if(friendListLoaded && matchListLoaded)
		{
			Debug.Log("Display both");
			// Draws from the caches rather than from the service responses. The flags are then
			// cleared so the lists are not rebuilt every frame.
			displayBothList();
			friendListLoaded = false;
			matchListLoaded = false;
		}

        // The B binding is ignored while a focused popup is open, so that popup handles it
        // instead.
        if (!RaycastDetector.isAnyPopupWithFocusOpened() && PlayerBindings.Instance.bindings.B.WasPressed)
        {
            Back();
        }

        if(DevUtils.hasAGamePad())
        {
            if(friendMatchContainer.activeSelf)
            {
                // Left bumper moves focus to the in-progress matches list and right bumper moves
                // it back to the friend list. Both work only while the friend match container is
                // visible.
                if(PlayerBindings.Instance.bindings.leftBumper.WasPressed)
                {
                    friendPrefabList.GetComponent<MenuWithSelectableElements>().SetAsUnactive();
                    friendMatchInProgressList.GetComponent<MenuWithSelectableElements>().SetAsActive();
                }

                if(PlayerBindings.Instance.bindings.rightBumper.WasPressed)
                {
                    // The friend list is recounted before it is activated, because its rows are
                    // rebuilt whenever the list is redrawn.
                    friendPrefabList.GetComponent<MenuWithSelectableElements>().ReloadNumberOfElements();
                    friendPrefabList.GetComponent<MenuWithSelectableElements>().SetAsActive();
                    friendMatchInProgressList.GetComponent<MenuWithSelectableElements>().SetAsUnactive();
                }
            }

            if(isMenuSelection)
            {
                // Reapplied every frame while the menu has focus, so the popular dungeon list
                // never keeps input in that state.
                popularDungeonList.SetAsUnactive();
            }
        }
	}

    /// <summary>
    /// Back works in two steps: from a content panel it only returns focus to the menu; from the
    /// menu it enables back and leaves through base.Back.
    /// </summary>
    new public void Back()
    {
        if (!isMenuSelection)
        {
            deactivateAllPanel();
            isMenuSelection = true;
            return;
        }

        isBackEnabled = true;
        base.Back();
    }

    public void ForceRefresh()
    {

    }

    public void deactivateAllPanel()
    {
        foreach (MenuWithSelectableElements panel in panelList)
        {
            // Each panel is deactivated and its highlight refreshed, so no item stays visually
            // selected.
            panel.isActive = false;
            panel.refreshSelectedElement();
        }
    }

	public void adaptTavernForMobile()
	{
		popularDungeonContainer.gameObject.SetActive (false);
	}
	
	public void setTavernDefaultPosition()
	{
		popularDungeonContainer.gameObject.SetActive (true);
	}

	public void loadUI()
	{
		iconImage.sprite = PlayerModel.Instance.player.onlineProfile.GetProfileImageSprite ();
		playerNameText.text = PlayerModel.Instance.player.onlineProfile.playerName;
	}
	
	public void editProfile()
	{
		PlayerModel.Instance.viewToReachAfterConfiguration = "FriendsScene";
		SceneTransition.LoadScene ("ProfileScene");
	}

	/// <summary>
	/// Callers show one container after this, keeping only one visible at a time.
	/// </summary>
	public void HideAllContainers()
	{
		foreach(GameObject container in containerList)
		{
			container.SetActive(false);
		}
	}

	public void ShowFriendMatch()
	{
		HideAllContainers ();
		// friendMatchContainer is already a GameObject, so .gameObject simply returns the same
		// object.
		friendMatchContainer.gameObject.SetActive (true);
        if(DevUtils.hasAGamePad())
        {
            // With a gamepad, focus starts on the in-progress matches rather than the friend list.
            friendMatchInProgressList.ReloadNumberOfElements();
            isMenuSelection = false;
            friendPrefabList.GetComponent<MenuWithSelectableElements>().SetAsUnactive();
            friendMatchInProgressList.GetComponent<MenuWithSelectableElements>().SetAsActive();
        }
	}

	public void ShowPopularDungeons()
	{
		HideAllContainers ();
		popularDungeonContainer.gameObject.SetActive (true);

        if(DevUtils.hasAGamePad())
        {
            // The list is activated before it is recounted and its selection refreshed.
            popularDungeonList.isActive = true;
            popularDungeonList.ReloadNumberOfElements();
            popularDungeonList.refreshSelectedElement();
            isMenuSelection = false;            
        }
	}
	
	public void displayBothList()
	{
		// Either cache may be null. Each display method then clears its rows and returns without
		// drawing new ones.
		displayFriendList (OnlineModel.Instance.GetFriendListInCache ());
		DisplayTavernMatchHistory (OnlineModel.Instance.GetFriendMatchInCache());
	}

	//LoadFriendList
	public void loadFriendList()
	{
        // Captured by the success lambda and filled with the platform ids that are sent to the
        // server.
        List<string> platformIdList = new List<string>();

        // Fallback: two seconds later SecurityLoadFriendList starts a server load with no platform
        // ids unless a success has already arrived. If the platform callback fires after that, a
        // second FriendListService replaces the first in the field.
        Invoke("SecurityLoadFriendList", 2);

        PlatformIntegrationManager.Instance.platformService.GetFriendList(
            new PlayerFriendListCallback(
                (List<PlatformFriend> friendList) =>
                {
                    Debug.Log("We have friend list from platform, now load it from server");
                    // The raw platform friends are kept on OnlineModel separately from the
                    // server's friend list.
                    OnlineModel.Instance.friendListOnPlatform = friendList;

                    foreach (PlatformFriend platformFriend in friendList)
                    {
                        platformIdList.Add(platformFriend.platformId);
                    }


                    // Failures of the platform request are only logged; the delayed fallback still
                    // covers them.
                    friendListService = new FriendListService(loadFriendListSuccess,
                                                             loadFriendListFail,
                                                             platformIdList);
                    friendListService.containersManager = new AsyncContainerManager(friendListContainer,
                                                                              friendListLoader,
                                                                              friendListRetryContainer);
                    friendListService.Start();
                },
                (string msg) => { Debug.LogError("Error : " + msg); } 
            ));
	}

	public void SecurityLoadFriendList()
	{
        if(!friendListSuccess)
        {
            // Same request as the platform path but with an empty id list, so the server gets no
            // platform ids.
            friendListService = new FriendListService(loadFriendListSuccess,
                                                      loadFriendListFail,
                                                      new List<string>());
            friendListService.containersManager = new AsyncContainerManager(friendListContainer,
                                                                      friendListLoader,
                                                                      friendListRetryContainer);
            friendListService.Start();
        }
	}

	public void loadFriendListSuccess()
	{
		Debug.Log("loadFriendListSuccess");
		friendListLoaded = true;
        friendListSuccess = true;
		// Reads the response of whichever FriendListService the field currently holds.
		FriendListObjects data = LitJson.JsonMapper.ToObject<FriendListObjects> (friendListService.response);
		
		OnlineModel.Instance.SaveFriendListInCache(data);
		
		// Without forceRefresh, drawing waits for LateUpdate, and that happens only once the match
		// history has also loaded.
		if(forceRefresh)
		{
			displayBothList ();		
		}
	}

	public void displayFriendList(FriendListObjects data)
	{
		//We first destroy everything in the list
		GameObject[] listElement = GameObject.FindGameObjectsWithTag ("friendPrefab");
		foreach (GameObject obj in listElement) {
			Destroy(obj);
		}

		if (data == null) {
			Debug.LogError("DATA == NULL for friend list");
			return;
		}

		// A null invitations list is counted as 0; invitation rows are then skipped and only
		// friend rows are drawn.
		Debug.LogError("Nb invitation = " + (data.invitations != null ? data.invitations.Count : 0) + " nb friends : " + data.friends.Count);

		if (data.invitations != null) {
			// Invitation rows are added before friend rows, so they come first among friendList's
			// children.
			foreach (FriendInvitation friend in data.invitations) {
				Debug.Log("### load invitation");
				GameObject obj = GameObject.Instantiate(Resources.Load("prefabs/friendList/friendPrefab")) as GameObject;
				obj.GetComponent<FriendPrefab>().loadWithInvitation (this, friend);
				// SetParent keeps the world transform by default, so local scale is reset to 1 and
				// local position to the origin afterwards.
				obj.transform.SetParent(friendList.transform);
				obj.transform.localScale = new Vector3(1f,1f,1f);
				obj.transform.localPosition = new Vector3(0f,0f,0f);
			}
		}
		
		foreach (Friend friend in data.friends) {
			GameObject obj = GameObject.Instantiate(Resources.Load("prefabs/friendList/friendPrefab")) as GameObject;
			obj.GetComponent<FriendPrefab>().loadWithFriend (this, friend);
			obj.transform.SetParent(friendList.transform);
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.transform.localPosition = new Vector3(0f,0f,0f);
		}
	}

	public void loadFriendListFail()
	{
		Debug.Log("error friend list : " + friendListService.response);
	}
	
	//Add Friends
	public void addFriend()
	{
		friendInvitationInfoText.text = Strings.Get("FRIEND_INVITE_ENTER_NAME");
		friendInvitation.SetActive (true);
	}

	public void inviteFriend()
	{
		// Only the exact empty string is rejected; any other text, including spaces, is sent as
		// typed.
		if(String.Empty.Equals(friendNameInputField.text))
		{
			return;
		}

		Debug.Log("send invitation");
		friendInvitationService = new FriendInvitationService(inviteFriendSuccess, inviteFriendError, friendNameInputField.text );
		// Only this loader is handed to the service; the invitation popup stays open until the
		// request succeeds.
		friendInvitationService.onlyLoader = invitationLoader;
		friendInvitationService.Start ();
	}
	
	public void cancelAddFriend()
	{
		friendInvitation.SetActive (false);
	}
	
	public void inviteFriendSuccess()
	{
		friendInvitation.SetActive (false);
		// Makes the reload draw as soon as its success arrives, without waiting for the match
		// history flag.
		forceRefresh = true;
		loadFriendList ();
	}
	
	public void inviteFriendError()
	{
		Debug.Log("invitation error : " + friendInvitationService.response);
	}

	public void inviteFriendOnFacebook()
	{
		PlatformIntegrationManager.Instance.platformService.InvitePeopleOnFacebook ();
	}

	//AccepInvitation
	
	public void acceptInvitation(FriendInvitation invitation)
	{
        // The invitation is identified to the server by the sender's device id and platform.
        acceptService = new FriendInvitationAcceptService(acceptInvitationSuccess, acceptInvitationError, invitation.deviceId, invitation.platform);
		acceptService.Start ();
	}
	
	public void acceptInvitationSuccess()
	{
		forceRefresh = true;
		loadFriendList ();
	}
	
	public void acceptInvitationError()
	{
		Debug.Log("error accept invitation : " + acceptService.response);
	}

	//RefuseInvitation

	public void refuseInvitation(FriendInvitation invitation)
	{
        refuseService = new FriendInvitationRefuseService(refuseInvitationSuccess, refuseInvitationError, invitation.deviceId, invitation.platform);
		refuseService.Start ();
	}
	
	public void refuseInvitationSuccess()
	{
		// Reloads without setting forceRefresh. The redraw depends on a forceRefresh set earlier
		// or on both loaded flags meeting in LateUpdate.
		loadFriendList ();
	}
	
	public void refuseInvitationError()
	{
		Debug.Log("error refuse invitation : " + refuseService.response);
	}

	public void LoadTavernMatchHistory()
	{
        matchHistoryService = new FriendMatchHistoryService(LoadTavernMatchSuccess, LoadTavernMatchHistoryFailed);
		// The container manager is given the match list, its loader and its retry container for
		// this request.
		matchHistoryService.containersManager = new AsyncContainerManager(matchListContainer, matchLoader, matchRetryContainer);
		matchHistoryService.Start ();
	}

	public void LoadTavernMatchSuccess()
	{
		matchListLoaded = true;
		// The parsed history is cached before any drawing, so displayBothList always reads the
		// newest saved data.
		FriendMatchHistoryObjects data = LitJson.JsonMapper.ToObject<FriendMatchHistoryObjects> (matchHistoryService.response);
		
		OnlineModel.Instance.SaveFriendMatchInCache (data);

		if (forceRefresh) {
			displayBothList ();		
		}
	}

	public void DisplayTavernMatchHistory(FriendMatchHistoryObjects data)
	{
		//Clean old history
		GameObject[] listElement = GameObject.FindGameObjectsWithTag ("historyPrefab");
		foreach (GameObject obj in listElement) {
			Destroy(obj);
		}

		//Clean requests
		GameObject[] friendMatchPrefabs = GameObject.FindGameObjectsWithTag ("friendMatchPrefab");
		foreach (GameObject obj in friendMatchPrefabs) {
			Destroy(obj);
		}

		if (data == null) {
			return;
		}

		Debug.Log(" we have " + data.requests.Count + " requests and " + data.results.Count + " matchs done");
	
		//request ongoing
		noMatchInProgressText.SetActive(data.requests.Count == 0);
		foreach (FriendMatchRequest request in data.requests) {
			GameObject obj = GameObject.Instantiate(Resources.Load("prefabs/friendMatchs/friendMatchPrefab")) as GameObject;
			obj.GetComponent<FriendMatchRequestPrefab>().Load(this, request);
			obj.transform.SetParent(friendMatchInProgressList.transform);
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.transform.localPosition = new Vector3(0f,0f,0f);
		}

		//request history
		noMatchDoneText.SetActive(data.results.Count == 0);
        // Finished matches go under friendMatchDoneList, apart from the in-progress requests.
        foreach (FriendMatchResult history in data.results) {
			GameObject obj = GameObject.Instantiate(Resources.Load("prefabs/friendMatchs/friendHistoryPrefab")) as GameObject;
			obj.GetComponent<FriendMatchHistoryPrefab>().load(history);
			obj.transform.SetParent(friendMatchDoneList.transform);
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.transform.localPosition = new Vector3(0f,0f,0f);
		}
	}
	
	public void LoadTavernMatchHistoryFailed()
	{
		Debug.Log("error match history : " + matchHistoryService.response);
	}

	public void proposeMatch(string deviceId, Platform platform)
	{
		Debug.Log ("propose a match");
        // Every proposal made here uses GameMode.NORMAL.
        matchPropositionService = new MatchPropositionService(matchPropositionSuccess, matchPropositionFailed, deviceId, platform, GameMode.NORMAL);
		matchPropositionService.Start ();
	}

	public void matchPropositionSuccess()
	{
		Debug.Log ("invitation success");
		forceRefresh = true;
		LoadTavernMatchHistory ();
	}
	
	public void matchPropositionFailed()
	{
		Debug.Log("invitation error : " + matchPropositionService.response);
	}

	public void playMatch(Friend friend, GameMode gameMode, int matchId)
	{
		// The loader stays visible on success until the match starts; only matchAcceptFailed hides
		// it.
		loader.SetActive (true);
		friendSelectedToChallenge = friend;
		selectedGameMode = gameMode;
		// A matchId of 0 starts a new match with MatchAcceptService; any other value continues
		// that match with MatchContinueService. Both report to the same two callbacks.
		if (matchId == 0) 
		{
			Debug.Log ("accept match against " + friend.playerName);

			matchAcceptService = new MatchAcceptService(matchAcceptSuccess, matchAcceptFailed, friend.deviceId, friend.platform);
			matchAcceptService.Start();
		}
		else 
		{
			Debug.Log ("continue match against " + friend.playerName);
            matchContinueService = new MatchContinueService(matchAcceptSuccess, matchAcceptFailed, friend.deviceId, friend.platform, matchId);
            matchContinueService.Start();
		}
	}

	public void matchAcceptSuccess()
	{		
		FriendMatchAcceptObject data = null; 

		// Which response to parse depends only on whether matchAcceptService is non-null, not on
		// which request was just started.
		if(matchAcceptService != null)
		{
			Debug.Log ("match accept success : " + matchAcceptService.response);	
			data = LitJson.JsonMapper.ToObject<FriendMatchAcceptObject>(matchAcceptService.response);
		}
		else
		{
			Debug.Log ("match continue success : " + matchContinueService.response);	
			data = LitJson.JsonMapper.ToObject<FriendMatchAcceptObject>(matchContinueService.response);
		}

		// The dungeon from the response is copied onto the stored friend. The match is then built
		// from the response's matchId and the mode saved in playMatch.
		friendSelectedToChallenge.dungeon = data.dungeon;
		OnlineMatch onlineMatch = new OnlineMatch(data.matchId, selectedGameMode, friendSelectedToChallenge);

		DungeonService.BeginFriendMatch (onlineMatch);
	}
	
	public void matchAcceptFailed()
	{
		// Hides the loader so the screen can be used again after a failed accept or continue.
		loader.SetActive (false);
		if(matchAcceptService != null)
		{
			Debug.Log("match accept error : " + matchAcceptService.response);
		}
		else
		{
			Debug.Log("match accept error : " + matchContinueService.response);
		}
	}

	//refuse
	public void refuseMatch(string deviceId, Platform platform)
	{
		Debug.Log ("propose a match");
        // The match to refuse is identified only by the opponent's device id and platform.
        matchRefuseService = new MatchRefuseService(matchRefusalSuccess, matchRefusalFailed, deviceId, platform);
		matchRefuseService.Start ();
	}
	
	public void matchRefusalSuccess()
	{
		Debug.Log ("refusal success");
		// Reloading the history with forceRefresh set removes the refused request from the list as
		// soon as the load succeeds.
		forceRefresh = true;
		LoadTavernMatchHistory ();
	}
	
	public void matchRefusalFailed()
	{
		Debug.Log("invitation error : " + matchRefuseService.response);
	}
}
