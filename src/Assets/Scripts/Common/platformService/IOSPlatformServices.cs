/*
 * Implements the platform-service interface for iOS by routing each call to Game Center, a
 * cross-platform game-service wrapper, iOS game saves, native sharing or Facebook. Sign-in starts
 * in RefreshAndCheckStatut, which subscribes OnAuthFinished before calling Init. A GetPlayerInfos
 * call that throws while sign-in is still pending stores its callback, and OnAuthFinished answers
 * it once sign-in succeeds. Game stats are kept as achievement progress: stored fractions are
 * scaled by each achievement's maximum count to turn counts into progress and back. Asynchronous
 * results come back through event handlers that are subscribed before each request starts, and the
 * item, vote and subscription methods do nothing or return empty results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;
 
using Facebook.Unity;



public class IOSPlatformServices : IPlatformServices
{
    /// <summary>
    /// Callback from a GetPlayerInfos call that threw before sign-in finished; OnAuthFinished calls
    /// it with the player's id and alias after a successful sign-in.
    /// </summary>
    private PlayerInfosCallback callbackAfterAuth;
    /// <summary>
    /// Set by a failed sign-in so that GetPlayerInfos answers at once with empty info instead of
    /// parking its callback.
    /// </summary>
    private bool playerAuthenFailed;
    /// <summary>
    /// Set once Init returns without throwing; nothing in this class clears it, so later calls to
    /// RefreshAndCheckStatut return immediately.
    /// </summary>
    private bool isConnecting = false;

    public IOSPlatformServices(){

    }

    public string GetPlatformName()
    {
        return "iOS";
    }

    /// <summary>
    /// Purchase checks pass unconditionally on this platform.
    /// </summary>
    public bool hasBoughtTheGame()
    {
        return true;
    }

    public void openTheReviewWindow()
    {
        // Builds the native rating prompt from two localized strings; both store identifiers must
        // be set before Start shows it.
        MobileNativeRateUs gameShareObj = new MobileNativeRateUs(Strings.Get("LIKE_THIS_GAME"), Strings.Get("PLEASE_RATE"));
        gameShareObj.SetAppleId("APPLE_APP_ID");
        gameShareObj.SetAndroidAppUrl("market://details?id=com.soltemex.dungeonrushers");
        gameShareObj.Start();
    }

    public void RefreshAndCheckStatut()
    {
        if(isConnecting){
            return;
        }

        try{
            // Subscribing before Init ensures the completion event has a listener when it fires.
            GameCenterManager.OnAuthFinished += OnAuthFinished;
            GameCenterManager.Init();

            // Set only after Init returns, so if Init throws the flag stays false and the next
            // call tries again, subscribing the handler a second time.
            isConnecting = true;
        }
        catch(System.Exception e){
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// Handles the sign-in result, then unsubscribes itself so a single sign-in is handled by a
    /// single call.
    /// </summary>
    void OnAuthFinished(SA.Common.Models.Result res) {
        try{
         if(res.IsSucceeded) {
               //on iOS we have to be sure Cloud has been updated before loading cloud file
               try{
                   Debug.Log("Cloud: OnAuthFinished -> success, launch cloud loading");
                   MobileCloudManager.CheckIfWeNeedToLoadInCloudIOS();
                   // Non-null only when an earlier GetPlayerInfos failed while sign-in was
                   // pending.
                   if(callbackAfterAuth != null){
                       PlayerInfos infos = new PlayerInfos();
                       infos.platformId = GameCenterManager.Player.Id;
                       infos.name = GameCenterManager.Player.Alias;
                       callbackAfterAuth.success(infos);
                   }
               }
               catch(System.Exception e){
                  Debug.LogError(e.StackTrace);
               }           
           } else {
                playerAuthenFailed = true;
            }
            // Runs after both branches, because the inner try catches failures from the success
            // path.
            GameCenterManager.OnAuthFinished -= OnAuthFinished;
        }catch(System.Exception e){
               Debug.LogError(e.StackTrace);   
       }
   }

    /// <summary>
    /// Answers at once with empty PlayerInfos if Game Center is not initialized, or with the
    /// current player's id and alias if they can be read. When reading throws, it answers with
    /// empty info only if sign-in has already failed. Otherwise it parks the callback for
    /// OnAuthFinished, replacing any callback parked earlier.
    /// </summary>
    public void GetPlayerInfos(PlayerInfosCallback callback)
    {

        PlayerInfos infos = null;
        if(!GameCenterManager.IsInitialized) {
             Debug.LogError("GameCenter not initialized !");
             infos = new PlayerInfos();
             callback.success(infos);
             return;
         }

         try{
            infos = new PlayerInfos();
            infos.platformId = GameCenterManager.Player.Id;
            infos.name = GameCenterManager.Player.Alias;
            callback.success(infos);
        }catch(System.Exception e){
            //verify if we are not just connecting
            if(playerAuthenFailed){
                 infos = new PlayerInfos();
                callback.success(infos);
            } else {
               Debug.LogError("fail get infos from GameCenter : " + e);
               callbackAfterAuth = callback;                
            }
        }
    }

    /// <summary>
    /// No player icons on this platform; callers get null.
    /// </summary>
    public Sprite GetPlayerIcon(string platformId){
        return null;
    }

    /// <summary>
    /// Holds only the latest friend-list request; a second call before the first finishes replaces
    /// the callback.
    /// </summary>
    PlayerFriendListCallback playerFriendListCallback;

    /// <summary>
    /// Returns an empty list at once when the game service is not connected; otherwise the result
    /// arrives in HandleActionFriendsListLoaded.
    /// </summary>
    public void GetFriendList(PlayerFriendListCallback callback){
        if(! UM_GameServiceManager.Instance.IsConnected){
            callback.success(new List<PlatformFriend>());
            return;
        }

        Debug.Log("load friend list on Game Center");

        playerFriendListCallback = callback;
        UM_GameServiceManager.ActionFriendsListLoaded += HandleActionFriendsListLoaded;
    
        UM_GameServiceManager.Instance.LoadFriends();
    }

    /// <summary>
    /// Turns each friend id into a PlatformFriend. A failed load or a null list is still passed to
    /// success as an empty list, so this handler calls success on every path.
    /// </summary>
    void HandleActionFriendsListLoaded (UM_Result res)
    {
        if(res.IsSucceeded) {      
            List<PlatformFriend> friends = new List<PlatformFriend>();
            if(UM_GameServiceManager.Instance.FriendsList == null){
                     playerFriendListCallback.success(friends);
                    return;
            }

            Debug.Log("user has "+ UM_GameServiceManager.Instance.FriendsList.Count + " friends");
            foreach (string playerID in UM_GameServiceManager.Instance.FriendsList ){
                 friends.Add(new PlatformFriend(playerID));
             }

            playerFriendListCallback.success(friends);
        } else {
            Debug.Log("Friends load failed");
            playerFriendListCallback.success( new List<PlatformFriend>());
       }
    }

    /// <summary>
    /// Reads a stat from its mapped achievement by scaling stored progress. For example, progress
    /// 0.25 with a maximum of 40 gives (int)(0.25 * 40) = 10. A stat with no mapped achievement
    /// reports -99.
    /// </summary>
    public void GetGameStat(string stat, GetGameStatCallback callback)
    {
        List<string> associatedachievements = AchievementsMapper.getiOSAchievementIdForGameStat(stat) ;

        if(associatedachievements.Count == 0) {
            callback.success(-99);
            return;
        }
        // Only the first mapped achievement is read, even when several achievements share this
        // stat.
        string achievementID = associatedachievements.ElementAt(0);
        try{
            GK_AchievementTemplate achievement = GameCenterManager.GetAchievement(achievementID);
            //the value is between 0 and 1, we need to calculate the real value based on max value
            int realvalue = (int)(achievement._progress * AchievementsMapper.getMaxNumberForAchievement(achievementID));
            callback.success(realvalue);
        }catch(System.Exception e){
            //beware the datas are maybe not loaded because no internet connection. So all achievements are set to 0, stat too
            callback.success(0);
            //need to send a log
            FeedbackRequest request = new FeedbackRequest("NPE iOS - GetGameStat (" + stat + ") :" +  e.StackTrace, 0, null, "automatic_feedback");
            FeedbackService fbservice = new FeedbackService(null, null, request);
            fbservice.Start();
        }
    }

    /// <summary>
    /// Writes the stat to every mapped achievement as value divided by that achievement's maximum;
    /// for example, 15 with a maximum of 60 submits 0.25. The callback is never called.
    /// </summary>
    public void SetGameStat(string stat, int value, SetGameStatCallback callback)
    {
        List<string> associatedachievements = AchievementsMapper.getiOSAchievementIdForGameStat(stat) ;
        foreach(string achievementID in associatedachievements) {
            float progress = (float)value / (float)AchievementsMapper.getMaxNumberForAchievement(achievementID) ;
            GameCenterManager.SubmitAchievement(progress, achievementID, true);
        }
    }

    /// <summary>
    /// For each mapped achievement, converts current progress to a count, adds the increment and
    /// submits the new fraction. For example, progress 0.5 with a maximum of 20 gives 10, plus 3
    /// makes 13, which submits 0.65. A missing achievement starts from 0, and the (int) cast drops
    /// any fractional count. The callback is never called.
    /// </summary>
    public void IncreaseGameState(string stat, int increment, SetGameStatCallback callback)
    {
        List<string> associatedachievements = AchievementsMapper.getiOSAchievementIdForGameStat(stat) ;
        foreach(string achievementID in associatedachievements) {
            GK_AchievementTemplate achievement = GameCenterManager.GetAchievement(achievementID);

            int initialvalue = (int)((achievement != null ? achievement._progress : 0) * AchievementsMapper.getMaxNumberForAchievement(achievementID)) ;
            int newvalue = initialvalue + increment;

            float progress = (float)newvalue / (float)AchievementsMapper.getMaxNumberForAchievement(achievementID) ;
            GameCenterManager.SubmitAchievement(progress, achievementID, true);
        }
    }

    public void SubmitScore(string leaderboard, int highScore){
        Debug.Log("submit score : "+ highScore + " for leaderboard : " + leaderboard);
        // The handler is subscribed before submitting; the outcome is only logged.
        UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
        UM_GameServiceManager.Instance.SubmitScore(leaderboard, highScore);
    }

    void HandleActionScoreSubmitted (UM_LeaderboardResult res)
    {
        if(res.IsSucceeded) {
            // Reads the player's all-time global score back from the returned leaderboard so it
            // can be logged.
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
            Debug.Log("Score submitted, new player high score: " + score.LongScore);
        } else {
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }

    public void ShowLeaderboard(string leaderboard){
          UM_GameServiceManager.Instance.ShowLeaderBoardUI(leaderboard);
    }

    /// <summary>
    /// Returns null; cloud data on iOS is checked from OnAuthFinished through MobileCloudManager
    /// instead.
    /// </summary>
    public string LoadFromCloud(string fileName){
        return null;
    }

    /// <summary>
    /// Saves data under the fixed name DevUtils.DR_CLOUD_SAVE_NAME, ignoring fileName. It skips the
    /// save when Game Center is not initialized, when there is no team or warrior list, or when the
    /// local team is smaller than the recorded cloud count.
    /// </summary>
    public void SaveInCloud(string data, string fileName){

        if(! GameCenterManager.IsInitialized) {
            Debug.LogError("GameCenter not initialized !");
            return;
        }

        if((PlayerModel.Instance.team == null) || (PlayerModel.Instance.team.warriorList == null)){
            Debug.LogError("No team or no warrior list");
            return;
        }

        //protection if game ios is corrupted we may save less than what's in the cloud so we don't save
        if(MobileCloudManager.numberOfCharactersInCloud > 0 && PlayerModel.Instance.team.warriorList.Count < MobileCloudManager.numberOfCharactersInCloud){
            // For example, with 12 characters in the cloud and 8 locally this returns without
            // saving; a cloud count of 0 turns the check off.
            return;
        }
        Debug.Log("Save in cloud");

        // if we want to manage a callback
        ISN_GameSaves.ActionGameSaved += HandleActionGameSaved;

        // The save API takes bytes, so the text is encoded as UTF-8.
        byte[] dataBytes = Encoding.UTF8.GetBytes(data);

        ISN_GameSaves.Instance.SaveGame(dataBytes, DevUtils.DR_CLOUD_SAVE_NAME);
    }

    void HandleActionGameSaved (GK_SaveResult res)
    {
        if(res.IsSucceeded) {
            Debug.Log("Saved");
        } else {
            Debug.Log("Failed: " + res.Error.Message);
        }
    }

    public string ReadFromFile(string filename, StorageCallback storageCallback){
        // Local file storage is handed to the shared GenericSaveUtils helper.
        return GenericSave.GenericSaveUtils.ReadFromFile(filename, storageCallback);
    }

    public void SaveInFile(string json, string fileName, StorageCallback storageCallback){
        GenericSave.GenericSaveUtils.SaveInFile(json, fileName, storageCallback);
    }

    /// <summary>
    /// The item methods through GetVoteForItem do nothing, return empty values and never call their
    /// callbacks.
    /// </summary>
    public void CreateItem(CreateItemCallback callback){
        
    }

    public void UpdateItem(UpdateItemCallback callback, ulong itemId, string patchNotes, string content, string preview, string title,
    string description, List<string> tagList, string language){
        
    }

    public void QueryItems(UpdateItemCallback callback){
        
    }

    public List<ulong> GetItemsSubscribed(){
        return new List<ulong>();
    }

    public InstallInfos GetInstallInfosForItem(ulong itemId){
        return new InstallInfos();
    }

    public void VoteForItem(ulong itemId, bool voteUp){
        
    }

    public void GetVoteForItem(ulong itemId, GetUserVoteCallback callback){
        
    }

    /// <summary>
    /// Sends an app invite with a link and a preview image; HandleResult then starts a Facebook
    /// login.
    /// </summary>
    public void InvitePeopleOnFacebook(){

        FB.Mobile.AppInvite(
            new Uri("https://fb.me/FACEBOOK_APP_LINK_ID"),
            new Uri("http://images.example/invite-preview.png"),
            HandleResult
            );
    }


    /// <summary>
    /// Builds a status string for the log. A null result returns before anything is logged and
    /// before login. Any other result, including an error or a cancel, goes on to request a login.
    /// </summary>
    protected void HandleResult(IResult result){
        string status = string.Empty;

        if (result == null) {
            status = "Null Response\n";
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error)) {
            status = "Error Response:\n" + result.Error;
        } else if (result.Cancelled) {
            status = "Cancelled Response:\n" + result.RawResult;
        } else if (!string.IsNullOrEmpty(result.RawResult)) {
            status = "Success Response:\n" + result.RawResult;
        } else {
            status = "Empty Response\n";
        }
        Debug.Log("response : "+ status + " " + result);

        // Read permissions requested in the login that follows the invite.
        List<string> perms=new List<string>(){ "public_profile", "email", "user_friends" };  
        FB.LogInWithReadPermissions(perms, AuthCallback);

    }

     /// <summary>
     /// Branches on FB.IsLoggedIn rather than on the result itself. When logged in, it logs the
     /// user id, each granted permission and the result dictionary as JSON.
     /// </summary>
     void AuthCallback(ILoginResult result) {
        if (FB.IsLoggedIn) {
                // AccessToken class will have session details
                var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions) {
                Debug.Log(perm);
            }
            Debug.Log(LitJson.JsonMapper.ToJson(result.ResultDictionary));
        } else {
            Debug.Log("User cancelled login");
            }
    }

    /// <summary>
    /// Screenshots are reported as shareable on every network.
    /// </summary>
    public bool IsScreenshotAvailableOnSocialNetwork(SocialNetworkType socialNetwork){
        return true;
    }

    /// <summary>
    /// Facebook and Twitter posts go through IOSSocialManager with the text, url and texture. Every
    /// other type uses the generic share utility, which is passed the text twice and not the url.
    /// </summary>
    public void ShareOnSocialNetwork(SocialNetworkType socialNetwork, string text,string url, Texture2D texture){
        Debug.Log("share on : "+ socialNetwork);
        switch(socialNetwork){
           case SocialNetworkType.FACEBOOK:
               IOSSocialManager.Instance.FacebookPost(text, url, texture);
                break;
            case SocialNetworkType.TWITTER:
                IOSSocialManager.Instance.TwitterPost(text, url, texture);
            break;
            case SocialNetworkType.WEIBO:
                UM_ShareUtility.ShareMedia(text, text, texture);
            break;
            case SocialNetworkType.OTHER:
                UM_ShareUtility.ShareMedia(text, text, texture);
            break;
            default:
                UM_ShareUtility.ShareMedia(text, text, texture);
            break;
        }
        
    }
}
