/*
 * Runs the arena screen: it shows the player's online profile, loads the ranked game history, and
 * runs matchmaking that ends in a versus window and then a match start. The history is kept in two
 * lists, and attackerFilter chooses which one is shown. Each server call is a service object held
 * in a field. Update polls that field every frame until the service's Update returns true, then
 * clears it. The success and failure callbacks read the response from that same field. History
 * lists are cached per filter, so after one successful fetch, switching back to a filter does not
 * ask the server again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;

public class ArenaMain : SceneWithBack {

    /// <summary>
    /// Header widgets, filled first from the locally stored profile in loadUI and refreshed from
    /// the server answer in loadProfileSuccess.
    /// </summary>
    public Image iconImage;
    public Text playerNameText;
    public Image leagueImage;
    public Text leagueText;
    public Text rankText;

    /// <summary>
    /// Parent that receives one instantiated row per history entry.
    /// </summary>
    public GameObject historyList;
    /// <summary>
    /// These three are handed to AsyncContainerManager for each history request, so they switch
    /// between list, loader and retry view together.
    /// </summary>
    public GameObject historyListContainer;
    public GameObject retryContainer;
    public GameObject loader;
    /// <summary>
    /// Shown while a matchmaking request is in flight; each matchmaking completion path hides it
    /// again.
    /// </summary>
    public GameObject MMLoader;
    /// <summary>
    /// loadProfile shows profileLoader and hides profileRankingContainer, and only a successful
    /// profile answer swaps them back.
    /// </summary>
    public GameObject profileLoader;
    public GameObject profileRankingContainer;

    public I18NText emptyText;

    public GameObject PVPWindow;
    public InfoContainer infoContainer;

    /// <summary>
    /// True selects the attack history and false the defense history; the same flag picks the cache
    /// slot, the request flag and the empty-list message key.
    /// </summary>
    public bool attackerFilter = false;

    public Button defenseButton;
    public Button attackButton;

    public GameObject noOpponentWindow;

    private ProfileService profileService;
    private RankedGameHistoryService historyService;
    private MatchMakingService mmService;
    private FeedbackService feedbackService;
    /// <summary>
    /// Set by findMatchSuccess and read later by displayPVPWindow and, two seconds after that, by
    /// launchMatch.
    /// </summary>
    private OnlineMatch matchFound;

    /// <summary>
    /// Per-filter caches: null means not fetched yet, so loadHistory goes to the server; an empty
    /// list is a valid cached result and is drawn from memory.
    /// </summary>
    private List<RankedHistory> attackerHistoryList;
    private List<RankedHistory> defenserHistoryList;

    /// <summary>
    /// Reset by matchmakingButtonPressed and counted by findAMatch to cap the number of searches.
    /// </summary>
    private int matchmakingTries = 0;

    // Use this for initialization
    void Start () {
        PlayerModel.Instance.currentScene = "ArenaScene";
        // Menu music starts only if the current track name does not already contain the menu
        // prefix, so coming back from another menu scene does not restart it.
        if ( ! MusicManager.doesCurrentMusicIsType(MusicType.MENU)  && MusicHelper.Instance != null) {
            MusicHelper.Instance.playWithLoop(MusicManager.generateMusic(MusicType.MENU));
        }

        loadUI();
        // Removes any history rows already tagged in the scene before the first list is drawn.
        clearHistory();

        // Invoke calls loadHistory by its name string, so renaming that method would stop it from
        // being called without any compile error.
        Invoke("loadHistory", 0.1f);
    }
    /// <summary>
    /// Polls each service that is still running once per frame; once a service's Update returns
    /// true, its field is nulled so it is not polled again.
    /// </summary>
    void Update() {
        if (profileService != null) {
            if (profileService.Update()) {
                profileService = null;
            }  
        }

        if (historyService != null) {
            if (historyService.Update()) {
                historyService = null;
            }  
        }


        if (mmService != null) {
            if (mmService.Update()) {
                mmService = null;
            }  
        }

        if (feedbackService != null) {
            if (feedbackService.Update()) {
                feedbackService = null;
            }  
        }
    }
    /// <summary>
    /// This LateUpdate hides SceneWithBack's non-virtual one, so the explicit base call is what
    /// keeps back-button handling working on this scene.
    /// </summary>
    void LateUpdate() {
        base.LateUpdate();
        if (RaycastDetector.isAnyPopupWithFocusOpened()) {
            return;
        }

        // Either bumper toggles between the two history filters, but only when no focused popup is
        // open.
        if (PlayerBindings.Instance.bindings.leftBumper.WasPressed ||
            PlayerBindings.Instance.bindings.rightBumper.WasPressed) {
            if (attackerFilter) {
                filterDefenderClicked();
            } else {
                filterAttackerClicked();
            }
        }
    }

    /// <summary>
    /// Draws the header from local data straight away, then asks the server for fresh points
    /// through loadProfile.
    /// </summary>
    public void loadUI() {
        iconImage.sprite = PlayerModel.Instance.player.onlineProfile.GetProfileImageSprite();
        playerNameText.text = PlayerModel.Instance.player.onlineProfile.playerName ;
        leagueText.text = PlayerModel.Instance.player.onlineProfile.getLeagueText();
        leagueImage.sprite = PlayerModel.Instance.player.onlineProfile.getLeagueSprite();
        rankText.text = PlayerModel.Instance.player.onlineProfile.getRankText();
        loadProfile();
    }

    public void loadProfile() {
        profileLoader.SetActive(true);
        profileRankingContainer.SetActive(false);
        // On failure the loader stays visible and the ranking stays hidden, because
        // loadProfileFail only logs.
        profileService = new ProfileService(new Action (loadProfileSuccess), new Action (loadProfileFail));
        profileService.Start();
    }

    public void loadProfileSuccess() {
        profileLoader.SetActive(false);
        profileRankingContainer.SetActive(true);
        // Only points and lastMonthPoints are copied into the local profile and saved; league and
        // rank texts are taken from the parsed server object.
        OnlineProfile profile = JsonMapper.ToObject<OnlineProfile>(profileService.response);
        PlayerModel.Instance.player.onlineProfile.points = profile.points;
        PlayerModel.Instance.player.onlineProfile.lastMonthPoints = profile.lastMonthPoints;
        PlayerModel.Instance.player.Save();
        leagueText.text = profile.getLeagueText();
        leagueImage.sprite = profile.getLeagueSprite();
        rankText.text = profile.getRankText();
    }
    public void loadProfileFail() {
        Debug.Log("load fail : " + profileService.response);
    }
    public void editProfile() {
        // Tells the profile scene which scene to return to once it is done.
        PlayerModel.Instance.viewToReachAfterConfiguration = "ArenaScene";
        SceneTransition.LoadScene("ProfileScene");
    }

    public void refreshButtonFilter() {
        // Disables the button of the filter that is already active, so each button can only be
        // clicked when it would switch the filter.
        attackButton.interactable = !attackerFilter;
        defenseButton.interactable = attackerFilter;
    }

    public void filterAttackerClicked() {
        attackerFilter = true;
        refreshButtonFilter();
        loadHistory();
    }

    public void filterDefenderClicked() {
        attackerFilter = false;
        refreshButtonFilter();
        loadHistory();
    }


    /// <summary>
    /// Serves the current filter's list from cache if there is one; otherwise it starts a request.
    /// The empty message is hidden up front, and loadHistoryList shows it again if the list turns
    /// out empty.
    /// </summary>
    public void loadHistory() {
        emptyText.gameObject.SetActive(false);
        List<RankedHistory> memoryList;
        if(attackerFilter)
        {
            memoryList = attackerHistoryList;
        }else{
            memoryList = defenserHistoryList;
        }

        if (memoryList != null) {
            loadHistoryList(memoryList);
            return;
        }
        
        // The failure callback is error, which does nothing, and the cache stays null, so the next
        // loadHistory for this filter asks the server again.
        historyService = new RankedGameHistoryService(new Action (historySuccess), new Action (error), attackerFilter);        
        historyService.containersManager = new AsyncContainerManager(historyListContainer, loader, retryContainer);
        historyService.Start();
    }
    /// <summary>
    /// Stores the parsed list under whichever filter is active when the answer arrives, then draws
    /// it.
    /// </summary>
    public void historySuccess() {
        List<RankedHistory> rankedHistoryList = JsonMapper.ToObject<List<RankedHistory>>(historyService.response);
        if(attackerFilter)
        {
            attackerHistoryList = rankedHistoryList;
        }else{
            defenserHistoryList = rankedHistoryList;
        }
        loadHistoryList(rankedHistoryList);
    }

    public void clearHistory() {
        // Finds every object tagged historyPrefab anywhere in the scene, not only children of
        // historyList; Unity's Destroy takes effect at the end of the frame.
        GameObject[] historyPrefabs = GameObject.FindGameObjectsWithTag("historyPrefab");
        foreach(GameObject g in historyPrefabs)
        {
            Destroy(g);
        }
    }

    public void loadHistoryList(List<RankedHistory> rankedHistoryList) {
        clearHistory();
        // An empty list shows a per-filter message: NO_ATTACK_YET when attackerFilter is true,
        // NO_DEFENSE_YET otherwise.
        if(rankedHistoryList.Count == 0)
        {
            emptyText.gameObject.SetActive(true);
            if(attackerFilter)
            {
                emptyText.key = "NO_ATTACK_YET";
            }else{
                emptyText.key = "NO_DEFENSE_YET";
            }
            emptyText.reloadText();
            return;
        }

        emptyText.gameObject.SetActive(false);
        foreach (RankedHistory history in rankedHistoryList) {
            // Loads the row prefab by path from a Resources folder for every entry.
            GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/arena/historyPrefab"));

            prefab.GetComponent<HistoryPrefab>().loadRankedHistory(history, attackerFilter);
            
            prefab.transform.SetParent(historyList.transform);
            // SetParent keeps the world transform by default, so local scale and position are
            // reset to make the row sit normally inside the list.
            prefab.transform.localScale = new Vector3(1, 1, 1);
            prefab.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void error() {
    }

    /// <summary>
    /// Starts a new series of tries and hides any earlier no-opponent window.
    /// </summary>
    public void matchmakingButtonPressed() {
        matchmakingTries = 0;
        noOpponentWindow.SetActive(false);

        findAMatch();
    }

    public void findAMatch() {
        // The counter goes up before the check: from a reset, the first and second calls start a
        // search and the third shows the no-opponent window. Within this class, only
        // matchmakingButtonPressed calls findAMatch.
        matchmakingTries++;
        if (matchmakingTries >= 3) {
            showNoOpponentFound();
            return;
        }

        MMLoader.SetActive(true);
        Debug.Log(" --- find a match ---");
        mmService = new MatchMakingService (new Action (findMatchSuccess), new Action (errorInMatchmaking));
        mmService.Start();
    }

    public void findMatchSuccess() {
        Debug.Log("success MM : " + mmService.response);

        try {
            // Backslashes are stripped from the raw response before parsing. Any exception here,
            // whether from a parse failure or a missing player, goes to the catch block.
            matchFound = JsonMapper.ToObject<OnlineMatch>(mmService.response.Replace("\\",string.Empty));
            Debug.Log("match contre : " + matchFound.player.playerName);
            MMLoader.SetActive(false);
            displayPVPWindow();
        } catch (Exception e) {
            Debug.LogError("impossible to find match or parse JSON : " + e.Message);
            // The report carries the raw response, the exception message and the local player
            // name; then the loader is hidden and error A404 is shown.
            FeedbackRequest feedbackRequest = new FeedbackRequest(
                "A404: Can't play the match (Failed to parse this json) : " + mmService.response, 
                0,
                e.Message + " // " + PlayerModel.Instance.player.onlineProfile.playerName,
                "automatic_feedback"
            );

            feedbackService = new FeedbackService(null, null, feedbackRequest);
            feedbackService.Start();
            MMLoader.SetActive(false);
            infoContainer.showInfo("Technical error #A404");
        }
    }

    public void errorInMatchmaking() {
        Debug.Log("error MM : " + mmService.serverError.errorMessage);

        // A dungeon-not-created error is shown to the player as localized text; any other server
        // error sends an automatic report with the raw response and shows error A500.
        if (mmService.serverError.errorMessage.Equals("ERROR_PLAYER_DUNGEON_NOT_CREATED")) {
          
            infoContainer.showInfo(Strings.Get(mmService.serverError.errorMessage));
            MMLoader.SetActive(false);
        } else {
            FeedbackRequest feedbackRequest = new FeedbackRequest(
                "error A500 (arena errorInMatchmaking) : " + mmService.response, 
                0,
                null,
                "automatic_feedback"
            );

            feedbackService = new FeedbackService(null, null, feedbackRequest);
            feedbackService.Start();
            MMLoader.SetActive(false);
            infoContainer.showInfo("Technical error #A500");
        }
    }

    public void showNoOpponentFound() {
        noOpponentWindow.SetActive(true);
    }

    /// <summary>
    /// Fills both sides of the versus window and schedules launchMatch two seconds later. Meanwhile
    /// it reports an opponent whose dungeon fails hasOnlyOneBoss; that report does not stop the
    /// match.
    /// </summary>
    public void displayPVPWindow() {
        PVPWindow.SetActive(true);
        PVPWindow.GetComponent<PVPWindow>().player1.loadWithOnlineProfile(PlayerModel.Instance.player.onlineProfile) ;
        PVPWindow.GetComponent<PVPWindow>().player2.loadWithOnlineProfile(matchFound.player); ;
        Debug.Log("launch match");
        // launchMatch is called by its name string, so renaming it would silently stop the match
        // from starting.
        Invoke("launchMatch", 2);

        if (!DungeonValidator.hasOnlyOneBoss(matchFound.player.dungeon)) {
            FeedbackRequest feedbackRequest = new FeedbackRequest(
                "DEV: " + matchFound.player.playerName + " has more than 1 boss", 
                0,
                null,
                "automatic_feedback"
            );

            feedbackService = new FeedbackService(null, null, feedbackRequest);
            feedbackService.Start();
        }

    }

    public void launchMatch() {
        DungeonService.BeginMatch(matchFound);
    }
    /// <summary>
    /// Both of these also hide the matchmaking loader, so they can be used while a search indicator
    /// is showing.
    /// </summary>
    public void showNoMatchFound() {
        MMLoader.SetActive(false);
        noOpponentWindow.SetActive(true);
    }

    public void hideNoMatchFound() {
        MMLoader.SetActive(false);
        noOpponentWindow.SetActive(false);
    }

    public void showTopRanking() {
        SceneTransition.LoadScene("LadderListScene");
    }
}
