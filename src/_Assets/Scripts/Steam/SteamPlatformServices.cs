/*
 * Implements IPlatformServices on Steamworks: player profile and friends, int stats, leaderboards,
 * Steam Cloud and local saves, Workshop items, and sharing through the browser. The constructor
 * registers Steam callbacks and call results, and their answers come back later through the
 * private handlers, which complete the caller callbacks kept in fields. Each kind of request keeps
 * only one pending caller callback, so a new request replaces the one still waiting. Writing stats
 * needs statsReceived, which only onUserStatsReceived sets, so RefreshAndCheckStatut must be
 * called and its answer received before SetGameStat or IncreaseGameState. Several methods return
 * an error at once when SteamManager is not initialized.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class SteamPlatformServices : IPlatformServices
{
    /// <summary>
    /// Callback and CallResult objects are kept in fields so they stay registered for the life of
    /// this object; each one routes its result to the handler given in the constructor.
    /// </summary>
    protected Callback<UserStatsReceived_t> userStatsReceived;
    protected Callback<UserStatsStored_t> userStatsStored;

    protected CallResult<LeaderboardFindResult_t> findLeaderboardCallResult;

    protected CallResult<CreateItemResult_t> createItemCallResult;
    protected CallResult<SubmitItemUpdateResult_t> submitItemUpdateResult;

    protected CallResult<SteamUGCQueryCompleted_t> queryContentResult;
    protected CallResult<SteamUGCRequestUGCDetailsResult_t> itemDetailResult;

    protected Callback<DownloadItemResult_t> downloadCallback;

    /// <summary>
    /// App id of the running game, compared with incoming stats callbacks so results for other
    /// games are ignored.
    /// </summary>
    private CGameID gameID;

    /// <summary>
    /// Set only by onUserStatsReceived; SetGameStat and IncreaseGameState refuse to write while it
    /// is false.
    /// </summary>
    private bool statsReceived;

    /// <summary>
    /// Score held between SubmitScore and OnFindLeaderboard, because the upload needs a leaderboard
    /// handle that only arrives with the find result.
    /// </summary>
    int highScoreToPost;

    /// <summary>
    /// Pending caller and value for the asynchronous store started by SetGameStat; only one is
    /// held, so a second SetGameStat before onUserStatsStored replaces the first.
    /// </summary>
    private SetGameStatCallback setGameStatCallback;
    private int setGameStatValue;
    private CreateItemCallback createItemCallback;
    /// <summary>
    /// updateItemCallback is shared by UpdateItem and QueryItems, so starting one while the other
    /// is pending replaces its callback.
    /// </summary>
    private UpdateItemCallback updateItemCallback;
    private GetUserVoteCallback getUserVoteCallback;

    /// <summary>
    /// Filled by OnQueryContent with the details of the last query page; it is cleared each time a
    /// query completes without an I/O failure.
    /// </summary>
    public List<SteamUGCDetails_t> queryResultList = new List<SteamUGCDetails_t>();

    /// <summary>
    /// Reads the app id from SteamUtils, so Steam must already be initialized; the registrations
    /// made here deliver the asynchronous results handled below.
    /// </summary>
    public SteamPlatformServices()
    {
        gameID = new CGameID(SteamUtils.GetAppID());

        statsReceived = false;

        userStatsReceived = Callback<UserStatsReceived_t>.Create(onUserStatsReceived);
        userStatsStored = Callback<UserStatsStored_t>.Create(onUserStatsStored);

        findLeaderboardCallResult = CallResult<LeaderboardFindResult_t>.Create(OnFindLeaderboard);

        createItemCallResult = CallResult<CreateItemResult_t>.Create(onCreateItem);
        submitItemUpdateResult = CallResult<SubmitItemUpdateResult_t>.Create(onUpdateItem);

        queryContentResult = CallResult<SteamUGCQueryCompleted_t>.Create(OnQueryContent);

        downloadCallback = Callback<DownloadItemResult_t>.Create(OnDownloadCallback);
    }

    public string GetPlatformName()
    {
        return "STEAM";
    }

    public bool hasBoughtTheGame()
    {
        // Reports the game as owned without asking Steam.
        return true;
    }

    public void openTheReviewWindow()
    {
        Application.OpenURL("https://store.steampowered.com/recommended/recommendgame/YOUR_STEAM_APP_ID");
    }

    /// <summary>
    /// Asks Steam for the current user's stats; the answer arrives later in onUserStatsReceived,
    /// which sets statsReceived. Returns silently when Steam is not initialized.
    /// </summary>
    public void RefreshAndCheckStatut() // Get Statut
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        SteamUserStats.RequestCurrentStats();
    }

    public void GetPlayerInfos(PlayerInfosCallback callback)
    {
        if (!SteamManager.Initialized)
        {
            callback.error("SteamManager not Initialized !");
            return;
        }

        PlayerInfos newPlayerInfos = new PlayerInfos();

        // Keeps only ASCII letters, digits, whitespace, hyphen, underscore, square brackets and
        // colon, so a persona name ab-é_42! becomes ab-_42. In .NET, \d and \s also match Unicode
        // digits and spaces, so the second pass strips any non-ASCII characters that survive.
        string steamPseudo = Regex.Replace(SteamFriends.GetPersonaName(), "[^a-zA-Z\\-_\\[\\]\\d\\s:]", string.Empty); // remove special caracters for pseudo
        steamPseudo = Regex.Replace(steamPseudo, @"[^\u0000-\u007F]", string.Empty); // remove emojis
        
        newPlayerInfos.name = steamPseudo;
        newPlayerInfos.platformId = SteamUser.GetSteamID().ToString();

        // When the avatar handle has no image, GetImageSize fails or reports a zero size, and
        // platformSprite stays unset.
        int profilePictureHandle = SteamFriends.GetLargeFriendAvatar(SteamUser.GetSteamID());
        uint width, height;

        bool success = SteamUtils.GetImageSize(profilePictureHandle, out width, out height);

        if (success && width > 0 && height > 0)
        {
            // Steam returns 4 bytes (RGBA) per pixel, so a 184 x 184 avatar needs 135424 bytes.
            byte[] imageBuffer = new byte[width * height * 4];
            success = SteamUtils.GetImageRGBA(profilePictureHandle, imageBuffer, (int)(width * height * 4));
            Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
            texture.LoadRawTextureData(imageBuffer);
            texture.Apply();

            // Steam's RGBA rows run from the top, while LoadRawTextureData fills the texture from
            // the bottom row, so the sprite rect starts at y = texture.height with a negative
            // height to read the rows in reverse.
            newPlayerInfos.platformSprite = Sprite.Create(texture, new Rect(0, texture.height, texture.width, -texture.height), new Vector2(0.5f, -0.5f));
        }

        // The profile is cached in OnlineModel before the caller is told.
        OnlineModel.Instance.playerInfos = newPlayerInfos;

        callback.success(newPlayerInfos);
    }

    /// <summary>
    /// Builds a sprite from a Steam user's large avatar; a null id is replaced by a fixed id before
    /// parsing, and the result is null when the id cannot be parsed or no avatar image is
    /// available.
    /// </summary>
    public Sprite GetPlayerIcon(string platformId)
    {
        if (platformId == null)
        {
            platformId = "76561198000000001";
        }
        Sprite sprite = null;
        CSteamID userSteamID;
        int profilePictureHandle = 0;
        try
        {
            // ulong.Parse throws on a non-numeric, empty or out-of-range id; the catch logs it and
            // returns null.
            userSteamID = new CSteamID(ulong.Parse(platformId));
            profilePictureHandle = SteamFriends.GetLargeFriendAvatar(userSteamID);
        }
        catch (Exception e)
        {
            Debug.LogError("you friend " + platformId + " has a platform id not as a ulong : " + platformId + " : " + e.Message);
            return null;
        }


        uint width, height;

        bool success = SteamUtils.GetImageSize(profilePictureHandle, out width, out height);

        if (success && width > 0 && height > 0)
        {
            byte[] imageBuffer = new byte[width * height * 4];
            success = SteamUtils.GetImageRGBA(profilePictureHandle, imageBuffer, (int)(width * height * 4));
            Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
            texture.LoadRawTextureData(imageBuffer);
            texture.Apply();

            sprite = Sprite.Create(texture, new Rect(0, texture.height, texture.width, -texture.height), new Vector2(0.5f, -0.5f));
        }

        return sprite;
    }

    /// <summary>
    /// Lists immediate friends with name, status and avatar, caches the list in OnlineModel and
    /// passes it to the callback.
    /// </summary>
    public void GetFriendList(PlayerFriendListCallback callback)
    {
        if (!SteamManager.Initialized)
        {
            callback.error("SteamManager not Initialized !");
            return;
        }

        int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
        List<PlatformFriend> friendList = new List<PlatformFriend>();

        for (int i = 0; i < friendCount; i++)
        {
            CSteamID friendSteamId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
            string friendName = SteamFriends.GetFriendPersonaName(friendSteamId);
            EPersonaState friendState = SteamFriends.GetFriendPersonaState(friendSteamId);

            PlatformFriend newFriend = new PlatformFriend();
            newFriend.platformId = friendSteamId.ToString();
            newFriend.name = friendName;

            // Only the Online persona state maps to ONLINE; away, busy, snooze and every other
            // state are reported as OFFLINE.
            newFriend.status = friendState == EPersonaState.k_EPersonaStateOnline ? PlatformFriend.StatusEnum.ONLINE : PlatformFriend.StatusEnum.OFFLINE;

            int profilePictureHandle = SteamFriends.GetLargeFriendAvatar(friendSteamId);
            uint width, height;

            bool success = SteamUtils.GetImageSize(profilePictureHandle, out width, out height);

            if (success && width > 0 && height > 0)
            {
                byte[] imageBuffer = new byte[width * height * 4];
                success = SteamUtils.GetImageRGBA(profilePictureHandle, imageBuffer, (int)(width * height * 4));
                Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
                texture.LoadRawTextureData(imageBuffer);
                texture.Apply();

                newFriend.iconSprite = Sprite.Create(texture, new Rect(0, texture.height, texture.width, -texture.height), new Vector2(0.5f, -0.5f));
            }
            friendList.Add(newFriend);          
        }

        OnlineModel.Instance.friendListOnPlatform = friendList;

        callback.success(friendList);
    }

    public void GetGameStat(string gameStat, GetGameStatCallback callback)
    {
        if (!SteamManager.Initialized)
        {
            callback.error("SteamManager not Initialized !");
            return;
        }

        int getValue = 0;

        // GetStat returns false when the name is unknown or stats have not been received yet, and
        // that is reported as an error.
        bool isSucces = SteamUserStats.GetStat(gameStat, out getValue);

        if (!isSucces)
        {
            callback.error("Steam GetStat Error");
            return;
        }

        callback.success(getValue);
    }

    /// <summary>
    /// Success is reported only from onUserStatsStored, once Steam confirms the store; failures
    /// before that point call error right away.
    /// </summary>
    public void SetGameStat(string gameStat, int value, SetGameStatCallback callback)
    {
        if (!SteamManager.Initialized)
        {
            callback.error("SteamManager not Initialized !");
            return;
        }

        if (!statsReceived)
        {
            callback.error("Stats not Received ! call RefreshAndCheckStatut() before");
            return;
        }

        bool isSucces = SteamUserStats.SetStat(gameStat, value);

        if (!isSucces)
        {
            callback.error("Steam SetStat Error");
            return;
        }

        // must store result in callback with onUserStatsStored
        setGameStatCallback = callback;
        // Kept so onUserStatsStored can hand the written value back to the caller.
        setGameStatValue = value;
        isSucces = SteamUserStats.StoreStats();

        if (!isSucces)
        {
            // Clears the pending callback so a later stored event does not report success for this
            // failed call.
            setGameStatCallback = null;
            callback.error("Steam StoreStats Error");
            return;
        }
    }

    /// <summary>
    /// Reads, adds and writes an int stat: with a stored value of 5 and an increment of 3 it writes
    /// 8. Unlike SetGameStat, it calls success as soon as StoreStats is accepted and does not wait
    /// for onUserStatsStored.
    /// </summary>
    public void IncreaseGameState(string gameStat, int increment, SetGameStatCallback callback)
    {
        if (!SteamManager.Initialized)
        {
            callback.error("SteamManager not Initialized !");
            return;
        }

        if (!statsReceived)
        {
            callback.error("Stats not Received ! call RefreshAndCheckStatut() before");
            return;
        }

        int getValue = 0;

        bool isSucces = SteamUserStats.GetStat(gameStat, out getValue);

        if (!isSucces)
        {
            callback.error("Steam GetStat Error");
            return;
        }

        int newValue = getValue + increment;

        isSucces = SteamUserStats.SetStat(gameStat, newValue);

        if (!isSucces)
        {
            callback.error("Steam SetStat Error");
            return;
        }

        isSucces = SteamUserStats.StoreStats();

        if (!isSucces)
        {
            callback.error("Steam StoreStats Error");
            return;
        }

        callback.success(getValue);
    }

    /// <summary>
    /// Marks stats as available once Steam delivers them for this game; callbacks for another game
    /// id are ignored.
    /// </summary>
    private void onUserStatsReceived(UserStatsReceived_t callback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        if ((ulong)gameID != callback.m_nGameID)
        {
            return;
        }

        statsReceived = true;
    }

    private void onUserStatsStored(UserStatsStored_t callback)
    {
        // Store confirmations that arrive with no pending SetGameStat, such as those from
        // IncreaseGameState, are dropped.
        if (setGameStatCallback == null)
        {
            return;
        }

        // The field is cleared before the callback runs, so a callback that starts another
        // SetGameStat keeps its own pending entry.
        SetGameStatCallback storedCallback = setGameStatCallback;
        setGameStatCallback = null;

        bool isSucces = (callback.m_eResult == EResult.k_EResultOK);

        if (!isSucces)
        {            
            storedCallback.error("Steam onUserStatsStored Error");
            return;
        }

        storedCallback.success(setGameStatValue);
    }

    /// <summary>
    /// Uploading needs a leaderboard handle, so the score waits in highScoreToPost and is sent from
    /// OnFindLeaderboard once FindLeaderboard completes.
    /// </summary>
    public void SubmitScore(string leaderboard, int highScore)
    {
        Debug.Log("submit score : " + highScore + " for leaderboard : " + leaderboard);
        this.highScoreToPost = highScore;

        SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboard);
        findLeaderboardCallResult.Set(handle);
    }

    private void OnFindLeaderboard(LeaderboardFindResult_t callback, bool bIOFailure)
    {
        Debug.Log("leader board found");

        int[] details = { highScoreToPost };

        // KeepBest lets Steam keep the player's earlier entry if it ranks better by the
        // leaderboard's sort order; the score is also sent as the only detail value.
        SteamUserStats.UploadLeaderboardScore(callback.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, highScoreToPost, details, details.Length);
    }

    public void ShowLeaderboard(string leaderboard)
    {
        // Opens a fixed leaderboard page in the Steam overlay.
        SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com/stats/YOUR_STEAM_APP_ID/leaderboards/1665954/");
    }

    /// <summary>
    /// Sizes the buffer with GetFileSize and decodes as UTF-8 only the bytes actually read, so a
    /// file of size zero yields an empty string.
    /// </summary>
    public string LoadFromCloud(string fileName)
    {
        var data = new byte[SteamRemoteStorage.GetFileSize(fileName)];
        var readBytes = SteamRemoteStorage.FileRead(fileName, data, data.Length);
        var result = System.Text.Encoding.UTF8.GetString(data, 0, readBytes);

        return result;
    }

    public void SaveInCloud(string data, string fileName)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);

        var success = SteamRemoteStorage.FileWrite(fileName, bytes, bytes.Length);

        // A failed write is only logged; the caller is not told.
        if (!success)
        {
            Debug.LogError("not saved !! " + fileName);
        }
    }

    /// <summary>
    /// Local file storage goes through GenericSaveUtils rather than through Steam.
    /// </summary>
    public string ReadFromFile(string filename, StorageCallback storageCallback)
    {
        return GenericSave.GenericSaveUtils.ReadFromFile(filename, storageCallback);
    }

    public void SaveInFile(string json, string fileName, StorageCallback storageCallback)
    {
        GenericSave.GenericSaveUtils.SaveInFile(json, fileName, storageCallback);
    }

    /************************** WORKSHOP *************************/

    public void CreateItem(CreateItemCallback callback)
    {
        // Creates an empty community Workshop item for this app; the published id reaches the
        // callback from onCreateItem.
        this.createItemCallback = callback;

        SteamAPICall_t handle = SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity);
        createItemCallResult.Set(handle);
    }

    private void onCreateItem(CreateItemResult_t callback, bool bIOFailure)
    {
        Debug.Log("callback : " + callback.m_bUserNeedsToAcceptWorkshopLegalAgreement + " / " + callback.m_eResult + " / " + callback.m_nPublishedFileId);
        if (bIOFailure)
        {
            Debug.LogError("bIOFailure !!!");
            this.createItemCallback.error("bIOFailure !!!");

            return;
        }

        Debug.Log("recieve callback CreateItemResult_t with result : " + callback.m_eResult);

        bool isSuccess = (callback.m_eResult == EResult.k_EResultOK);

        if (!isSuccess)
        {
            // A result other than OK is reported as the flag name when the legal agreement still
            // has to be accepted, and otherwise as the EResult name. The switch only picks a log
            // message and leaves it empty for other results.
            if (callback.m_bUserNeedsToAcceptWorkshopLegalAgreement)
            {
                Debug.Log("you have to accept workshop legal agreement");
                this.createItemCallback.error("m_bUserNeedsToAcceptWorkshopLegalAgreement");
            }
            else
            {
                string message = "";

                switch (callback.m_eResult)
                {
                    case EResult.k_EResultInsufficientPrivilege:
                        message = "k_EResultInsufficientPrivilege";
                        break;
                    case EResult.k_EResultTimeout:
                        message = "k_EResultTimeout";
                        break;
                    case EResult.k_EResultNotLoggedOn:
                        message = "k_EResultNotLoggedOn";
                        break;
                };

                Debug.Log("error: " + message);

                this.createItemCallback.error(callback.m_eResult.ToString());
            }

            return;
        }

        Debug.Log("published id : " + callback.m_nPublishedFileId);

        // Success passes the raw 64-bit published file id, the form UpdateItem takes as itemId.
        this.createItemCallback.success(callback.m_nPublishedFileId.m_PublishedFileId);
    }

    /// <summary>
    /// Fills one update handle with the content, title, description, tags, preview, language and
    /// public visibility, then submits it with the patch notes; onUpdateItem reports the outcome.
    /// </summary>
    public void UpdateItem(UpdateItemCallback callback, ulong itemId, string patchNotes, string content, string preview, string title, string description, List<string> tagList, string language)
    {
        this.updateItemCallback = callback;

        UGCUpdateHandle_t updateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), new PublishedFileId_t(itemId));
        SteamUGC.SetItemContent(updateHandle, content);
        SteamUGC.SetItemVisibility(updateHandle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);
        SteamUGC.SetItemTitle(updateHandle, title);
        SteamUGC.SetItemDescription(updateHandle, description);
        SteamUGC.SetItemTags(updateHandle, tagList);        
        SteamUGC.SetItemPreview(updateHandle, preview);
        SteamUGC.SetItemUpdateLanguage(updateHandle, language);

        SteamAPICall_t handle = SteamUGC.SubmitItemUpdate(updateHandle, patchNotes);

        submitItemUpdateResult.Set(handle);
    }

    /// <summary>
    /// An I/O failure or any result other than OK calls error, which carries no message; OK calls
    /// success.
    /// </summary>
    private void onUpdateItem(SubmitItemUpdateResult_t callback, bool bIOFailure)
    {
        if (bIOFailure)
        {
            Debug.LogError("bIOFailure !!!");
            this.updateItemCallback.error();

            return;
        }

        Debug.Log("recieve callback CreateItemResult_t with result : " + callback.m_eResult);

        bool isSuccess = (callback.m_eResult == EResult.k_EResultOK);

        if (!isSuccess)
        {
            Debug.Log("error: " + callback.m_eResult);
            this.updateItemCallback.error();
            return;
        }

        Debug.Log("success Update");

        this.updateItemCallback.success();
    }

    /// <summary>
    /// Queries page 1 of ready-to-use Workshop items for this app, ranked by up-votes;
    /// OnQueryContent copies them into queryResultList and then calls success on the shared
    /// updateItemCallback.
    /// </summary>
    public void QueryItems(UpdateItemCallback callback)
    {
        Debug.Log("launch quert");
        this.updateItemCallback = callback;

        UGCQueryHandle_t handle = SteamUGC.CreateQueryAllUGCRequest(EUGCQuery.k_EUGCQuery_RankedByVotesUp, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items_ReadyToUse, SteamUtils.GetAppID(), SteamUtils.GetAppID(), 1);
        SteamAPICall_t relunchHandle = SteamUGC.SendQueryUGCRequest(handle);

        queryContentResult.Set(relunchHandle);        
    }

    private void OnQueryContent(SteamUGCQueryCompleted_t callback, bool bIOFailure)
    {
        Debug.Log("number of query found : " + callback.m_unNumResultsReturned);
        if (bIOFailure)
        {
            Debug.LogError("bIOFailure !!!");
            this.updateItemCallback.error();
            return;
        }

        queryResultList.Clear();
        // Results are copied out of the query handle by index, so queryResultList keeps the page
        // order.
        for (uint i = 0; i < callback.m_unNumResultsReturned; i++)
        {
            SteamUGCDetails_t details;
            SteamUGC.GetQueryUGCResult(callback.m_handle, i, out details);
            queryResultList.Add(details);
        }

        this.updateItemCallback.success();
    }

    /// <summary>
    /// Reads up to 50 subscribed item ids into a fixed buffer and copies as many as Steam reports
    /// into a list of raw ids.
    /// </summary>
    public List<ulong> GetItemsSubscribed()
    {
        Debug.Log("Get subscribed items");
        List<ulong> items = new List<ulong>();

        PublishedFileId_t[] sub = new PublishedFileId_t[50];

        ulong numberSubscribed = SteamUGC.GetSubscribedItems(sub, 50);
        Debug.Log("number subscribed : " + numberSubscribed + " / " + sub.Length);

        for (ulong i = 0; i < numberSubscribed; i++)
        {
            items.Add(sub[i].m_PublishedFileId);
        }

        return items;
    }	

	/// <summary>
	/// Fills the install size, folder and timestamp for an item. When Steam reports the item as not
	/// installed, it starts a high-priority download and registers OnDownloadCallback again to hear
	/// when the download ends.
	/// </summary>
	public InstallInfos GetInstallInfosForItem(ulong itemId)
    {
        InstallInfos installInfo = new InstallInfos();

        bool isInstalled = SteamUGC.GetItemInstallInfo(new PublishedFileId_t(itemId), out installInfo.punSizeOnDisk, out installInfo.pchFolder, installInfo.cchFolderSize, out installInfo.punTimeStamp);

        installInfo.installed = isInstalled;

        if (!isInstalled)
        {
            Debug.LogError("not installed yet " + itemId);

            SteamUGC.DownloadItem(new PublishedFileId_t(itemId), true);
            downloadCallback = Callback<DownloadItemResult_t>.Create(OnDownloadCallback);
        }

        return installInfo;
	}
	
	/// <summary>
	/// Logs the item's state after a download; only the exact state Subscribed plus Installed, with
	/// no other flag set, counts as installed and reads the install info again.
	/// </summary>
	public void OnDownloadCallback(DownloadItemResult_t downloadState)
    {
        Debug.Log("end of download : "+downloadState.m_eResult + " for "+ downloadState.m_nPublishedFileId.m_PublishedFileId);

        var state = (EItemState)SteamUGC.GetItemState(downloadState.m_nPublishedFileId);

        if(state == EItemState.k_EItemStateDownloading)
        {
            Debug.Log("is downloading");
        }
        else if (state == EItemState.k_EItemStateNeedsUpdate)
        {
            Debug.Log("need update");
        }
        else if(state == (EItemState.k_EItemStateSubscribed | EItemState.k_EItemStateInstalled))
        {
            Debug.Log("is installed");

            GetInstallInfosForItem(downloadState.m_nPublishedFileId.m_PublishedFileId);
        }
    }

    /// <summary>
    /// Sends the vote to Steam without waiting for or reporting a result.
    /// </summary>
    public void VoteForItem(ulong itemId, bool voteUp)
    {
        Debug.Log("vote "+voteUp + " for item : "+itemId);
        SteamUGC.SetUserItemVote(new PublishedFileId_t(itemId), voteUp);        
    }

    public void GetVoteForItem(ulong itemId, GetUserVoteCallback callback)
    {
    }

    /***************************** SHARE ******************************/

    public void InvitePeopleOnFacebook()
    {
        // Opens the Facebook share dialog in the browser, with the localized short description as
        // the quote.
        string inviteText = Strings.Get("SHORT_DESC");
        string url = "https://www.facebook.com/dialog/share?app_id=YOUR_FACEBOOK_APP_ID&redirect_uri=http://www.facebook.com&display=page&href=" + "http://share.example/game" + "&quote=" + inviteText;
        Application.OpenURL(url);
    }

    /// <summary>
    /// Reports screenshots as unavailable for every social network.
    /// </summary>
    public bool IsScreenshotAvailableOnSocialNetwork(SocialNetworkType socialNetwork)
    {
        return false;
    }

    /// <summary>
    /// Opens a browser share page for Facebook or Twitter with the URL-escaped text. For Facebook,
    /// a null url falls back to a fixed game page. Weibo, Other and any other value do nothing.
    /// </summary>
    public void ShareOnSocialNetwork(SocialNetworkType socialNetwork, string text, string url, Texture2D texture)
    {
        string escapedText = WWW.EscapeURL(text);

        switch (socialNetwork)
        {
            case SocialNetworkType.FACEBOOK:
                {                    
                    if (url == null)
                    {
                        url = "http://share.example/game";
                    }

                    string finalUrl = "https://www.facebook.com/dialog/share?app_id=YOUR_FACEBOOK_APP_ID&redirect_uri=http://www.facebook.com&display=page&href=" + url + "&quote=" + escapedText;
                    Debug.Log("FB url = " + finalUrl);
                    Application.OpenURL(finalUrl);                    
                }
                break;

            case SocialNetworkType.TWITTER:

                Application.OpenURL("https://twitter.com/intent/tweet?text=" + escapedText);

                break;

            case SocialNetworkType.WEIBO:

                break;

            case SocialNetworkType.OTHER:

                break;
            default:
                break;
        }
    }
}
