/*
 * Runs the main menu scene. Start sets the layout for mobile or desktop, the menu music and the
 * version label, runs license and dungeon checks, sends analytics once per player and opens at
 * most one startup popup. Network requests are kept in fields and polled from Update until their
 * own Update returns true, and then the field is cleared. Update also handles screenshot-mode
 * function keys that stage fake fights and explorations, plus a key chord that switches the
 * service URL between two servers. Android and iOS push tokens both end in RegisterWithDeviceId.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System;

using LitJson;
using UnityEngine.SceneManagement;

using InControl;


public class MenuMain : SceneWithBack
{

  public GameObject bugButtonContainer;
  public InfoContainer infoContainer;
  public Text buildText;
  public GameObject preprodContainer;
  public LeaveAReview leaveAReviewWindow;
  public Image logo;
  public SteamAnalyticService steamAnalyticsService;
  public Button forumButton;
  public CommunityTranslationPropositionPanel translationPropositionPanel;  
  public BuyTheGameWindow buyTheGameWindow;

  /// <summary>
  /// Created in Start only for a profile that has points but whose created flag is still 0; Update
  /// polls it and drops it once it reports completion.
  /// </summary>
  private SaveDungeonService saveDungeonRequest;
  private FeedbackService feedbackService;
  /// <summary>
  /// Reassigned on each pass of the recruit loop in TestCharAndSendInfos, so Update polls only the
  /// most recent of those requests.
  /// </summary>
  private FeedbackService feedbackService2;
  public SpriteImageCaching imageCaching;

  void Start()
  {
    DevUtils.isPowerfulDevice();
    imageCaching = new SpriteImageCaching();
    // Dungeon-creator-only builds skip the whole menu: the return stops before any other setup in
    // Start.
    if (DevUtils.IS_DUNGEON_CREATOR_ONLY)
    {
      SceneTransition.LoadScene("DungeonCreationScene");
      return;
    }
    this.isBackEnabled = false;
    leaveAReviewWindow.gameObject.SetActive(false);
    // Stores this instance and the scene name in the shared PlayerModel, so other code can reach
    // the live menu.
    PlayerModel.Instance.currentScene = "MenuScene";
    PlayerModel.Instance.shouldBackToCampaign = false;
    PlayerModel.Instance.menuMain = this;

    if(DevUtils.IS_SOCIAL_NETWORK_RESTRICTED){
      bugButtonContainer.SetActive(false);
    }
    customLogoForChinese();
    
    if (DevUtils.isMobile()){
      adaptMainMenuForMobile();
    } else {
      setMainMenuDefaultPosition();
    }

    // Starts menu music only when the current track is not already menu music, so coming back to
    // the menu does not restart the track.
    if (!MusicManager.doesCurrentMusicIsType(MusicType.MENU) && MusicHelper.Instance != null){
      MusicHelper.Instance.playWithLoop(MusicManager.generateMusic(MusicType.MENU));
    }
    PlayerModel.Instance.menuCollapse = false;
    string platformDescription = DevUtils.getDescriptionForBuildType();
    if (UnityEngine.Application.isEditor) // Print info only in the editor
    {
      platformDescription = "(" + PlatformIntegrationManager.Instance.platformService.GetPlatformName() + ")" + platformDescription;
    }
    // An empty description gives "version X". Otherwise the description is prefixed, so "BETA"
    // becomes "BETA BUILD vX". In the editor it also gets the platform name in parentheses. Both
    // branches make the label visible.
    if (!platformDescription.Equals(string.Empty)){
      buildText.gameObject.SetActive(true);
      buildText.text = platformDescription + " BUILD v" + DevUtils.currentVersionNumber;
    } else {      
      buildText.gameObject.SetActive(true);
      buildText.text = "version " + DevUtils.currentVersionNumber;
    }

    forumButton.gameObject.SetActive(DevUtils.isMobile()); 

    // Clicking through the info message on an invalid dungeon runs goToEditDungeon, which sends
    // the player to the dungeon editor.
    if (!DataCorrector.checkDungeonValidity()){
      infoContainer.actionAfterHide = goToEditDungeon;
      infoContainer.showInfo(Strings.Get("YOU_NEED_TO_MODIFY_YOUR_DUNGEON"));
    }

    if (DevUtils.shouldUseSteam()){
      // The callback opens the buy window and is handed to the license check together with
      // infoContainer.
      VelvaLix.LicenseChecking.CheckSteamLicense(this, infoContainer, () => buyTheGameWindow.gameObject.SetActive(true));
    }

    PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut();
    // Invoke calls the method by its string name after 2 seconds. Renaming refreshAchievement
    // without updating this string breaks the call without any compile error.
    this.Invoke("refreshAchievement", 2);

    // created is set to 1 before the save starts, so a later Start skips this block even while the
    // request is still running.
    if (PlayerModel.Instance.player.onlineProfile.points > 0 && PlayerModel.Instance.player.onlineProfile.created == 0){
      PlayerModel.Instance.player.onlineProfile.created = 1;
      this.saveDungeonRequest = new SaveDungeonService(OnDungeonSaveFinish, this.error);
      this.saveDungeonRequest.Start();
    }
  
    if (DevUtils.isStandAlone()) {
      // Each stat key is marked as sent right after sending, so these events go out once per
      // player. The device name is sent only when a gamepad is present.
      if (!AnalyticsModel.Instance.HasAlreadySendStat("GAMEPAD_INFOS")){        
        DRAnalyticsUtils.SendAnalytics("USE_GAMEPAD", new Dictionary<string, object> {
          { "hasGamePad" , DevUtils.hasAGamePad() }
        });
         if (DevUtils.hasAGamePad()){
            DRAnalyticsUtils.SendAnalytics("GAME_PAD_TYPE", new Dictionary<string, object> {
              { "Device" , InputManager.ActiveDevice.Name }
            });  
         }
        
        AnalyticsModel.Instance.SetStatsAsRead("GAMEPAD_INFOS");
      }
      // The report on other owned games goes out once, and only after the player reaches quest 10.
      if (PlayerModel.Instance.player.currentQuestNumber >= 10 && !AnalyticsModel.Instance.HasAlreadySendStat("OTHER_GAMES_INFOS")){
        steamAnalyticsService.SendOtherOwnedGamesWithMoreThan5HoursPlayed();
        AnalyticsModel.Instance.SetStatsAsRead("OTHER_GAMES_INFOS");
      }
    }
    if (!DevUtils.isConsole()){
      EarlyAccessFixShortcut.FixCharacterDisapear();
      DRAnalyticsUtils.CheckAndSendCurrentProgression();

    }
    CheckPopupToDisplay();

    if (DevUtils.isAndroid()){      
      Debug.Log("notif, let's init");
      // This subscribes to a static event. OnDestroy removes the handler, so a destroyed menu is
      // not called back.
      GoogleCloudMessageService.ActionCMDRegistrationResult+=RegisterDeviceOnAndroid;
      SA.Common.Pattern.Singleton<GoogleCloudMessageService>.Instance.RgisterDevice();      
    }    
  } 

  /// <summary>
  /// Handles an iOS device token the same way RegisterDeviceOnAndroid handles an Android ID: by
  /// passing it to RegisterWithDeviceId.
  /// </summary>
  public void OnDeviceTokenReceivedAction (IOSNotificationDeviceToken token) { 
    Debug.Log("notif, token ="+token.tokenString); 
    RegisterWithDeviceId(token.tokenString);    
  }

    // Update is called once per frame
  void Update()
  {
    // Each pending service is advanced once per frame. A true result means finished, and nulling
    // the field stops further polling.
    if (this.saveDungeonRequest != null) {
      bool result = this.saveDungeonRequest.Update();
      if (result == true) {
        this.saveDungeonRequest = null;
      }
    }
    if (this.profileService != null) {
      bool result = this.profileService.Update();
      if (result == true) {
        this.profileService = null;
      }
    }
    if (this.feedbackService != null) {
      bool result = this.feedbackService.Update();
      if (result == true) {
        this.feedbackService = null;
      }
    }

    if (this.feedbackService2 != null) {
      bool result = this.feedbackService2.Update();
      if (result == true) {
        this.feedbackService2 = null;
      }
    }

    // Screenshot builds only: function keys stage a scene with fixed teams and content. The
    // else-if chain handles one key per frame.
    if (DevUtils.IS_SCREENSHOT){

      if (Input.GetKeyDown(KeyCode.F1)){
        fakeFightAgainstSkelettons();
      } else if (Input.GetKeyDown(KeyCode.F2)){
        fakeFightAgainstGoblins();
      } else if (Input.GetKeyDown(KeyCode.F3)){
        fakeFightJungle();
      } else if (Input.GetKeyDown(KeyCode.F4)){
      } else if (Input.GetKeyDown(KeyCode.F5)){
        fakeDungeonCreation();
      } else if (Input.GetKeyDown(KeyCode.F6)){
        fakeExploration();
      } else if (Input.GetKeyDown(KeyCode.F7)){
        fakeExploration2();
      } else if (Input.GetKeyDown(KeyCode.F8)){
        fakeExploration3();
      } else if (Input.GetKeyDown(KeyCode.F9)){
        fakeExploration4();
      }
    }


    // Escape is passed to the escape-menu check only while a focused popup is open.
    if (Input.GetKeyUp(KeyCode.Escape) && RaycastDetector.isAnyPopupWithFocusOpened()){
      PlayerModel.Instance.menusInstance.checkEscapeMenu();
    }


    // Ctrl, Shift and S must be held while P is newly pressed. GetKeyDown on P makes each press
    // toggle the server exactly once.
    if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.S) 
      && Input.GetKeyDown(KeyCode.P))
    {
      Debug.Log("switch preprod / prod");
      if (AbstractService.isPreprod()){
        AbstractService.switchUrlTo("https://nodeserver.gameservice.example");
      } else {
        AbstractService.switchUrlTo("https://preprod.gameservice.example");
      }
    }
    if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.T))
    {
      SceneTransition.LoadSceneWithStripFade("trailerRecord");
    }
    // Updated every frame, so the preprod marker follows the server toggle above immediately.
    preprodContainer.SetActive(AbstractService.isPreprod());
  }

  /// <summary>
  /// Shows at most one prompt per call, checked in priority order: the community translation offer,
  /// then the review request, and otherwise the arena reward check.
  /// </summary>
  public void CheckPopupToDisplay(){
    if(CommunityTranslationUtils.IsCurrentLanguageAvailableForCommunity() && !PlayerModel.Instance.settings.communityTranslationProposed){
      translationPropositionPanel.gameObject.SetActive(true);
      translationPropositionPanel.LoadForLanguage(UnityEngine.Application.systemLanguage.ToString());
      // Setting this flag means the translation panel is offered only once. The return keeps the
      // review and reward checks from running on the same call.
      PlayerModel.Instance.settings.communityTranslationProposed = true;
      return;
    }
    // The review prompt needs at least 5 quests, a passed next-ask time, no gamepad, a non-console
    // build and none of the demo, DRM-free or network-restricted flags.
    if(!PlayerModel.Instance.player.dontRemindForReview && PlayerModel.Instance.player.currentQuestNumber >= 5 
      && !DevUtils.hasAGamePad() && !DevUtils.IS_DEMO && !DevUtils.IS_DRM_FREE && PlayerModel.Instance.player.nextDateTimeAskReview < System.DateTime.UtcNow && !DevUtils.hasAGamePad() && !DevUtils.isConsole() && !DevUtils.IS_NETWORK_RESTRICTED)
    {
      Debug.Log("show review popup");      
      if (DevUtils.isMobile()){
        MobileNativeRateUs popup = new MobileNativeRateUs(Strings.Get("LIKE_THIS_GAME"), Strings.Get("PLEASE_RATE"));
        popup.SetAppleId("YOUR_APPLE_APP_ID");
        popup.SetAndroidAppUrl("market://details?id=YOUR_ANDROID_PACKAGE_ID");
        popup.OnComplete += OnRatePopUpClose;
        popup.Start();
      } else {
        leaveAReviewWindow.gameObject.SetActive(true);
      }  
    } else {
      // Last month is derived from today. In month 1 of year Y, AddMonths(-1) gives month 12 of
      // year Y-1, and that pair keys the ArenaReward.
      DateTime lastMonth = DateTime.Today;
      lastMonth = lastMonth.AddMonths(-1);
      ArenaReward currentReward = new ArenaReward(lastMonth.Year, lastMonth.Month);
      // The profile is fetched only for players saved online who do not yet hold last month's
      // reward.
      if (PlayerModel.Instance.player.onlineProfile.savedOnline && !PlayerModel.Instance.player.arenaRewardList.Contains(currentReward))
      { 
        this.profileService = new ProfileService(loadProfileSuccess, null); 
        this.profileService.Start();
      }
    }
  }


  private ProfileService profileService;
  APIDeviceService deviceService;

  /// <summary>
  /// Parses the profile JSON from the finished request. With fewer than 1 point last month there is
  /// no reward, so it returns before ArenaUtils is called.
  /// </summary>
  public void loadProfileSuccess()
  {
    OnlineProfile onlineProfile = JsonMapper.ToObject<OnlineProfile>(this.profileService.response);
    if (onlineProfile.lastMonthPoints < 1)
    {
      return;
    }
    ArenaUtils.AddRewardForLastPoints(onlineProfile, infoContainer);
  }

  /// <summary>
  /// Repairs the team. If two or more warriors share a position from 0 to 4, the warrior returned
  /// by getWarriorAtPosition is moved to -1. Then, only when class 8 is present, classes 0 to 9 are
  /// checked: levels of present classes are summed and missing ones are listed.
  /// </summary>
  public void TestCharAndSendInfos()
  {

    for (int i = 0; i <= 4; i++)
    {
      int numberOfCharHere = PlayerModel.Instance.team.numberOfCharAtPos(i);
      if (numberOfCharHere > 1)
      {
        PlayerModel.Instance.team.getWarriorAtPosition(i).position = -1;
        DRAnalyticsUtils.SendAnalytics("ERROR", new Dictionary<string, object> {
          {"type" , "TWO_CHAR_AT_SAME_POSITION"}
        });
      }
    }


    List<int> missingCharClass = new List<int>() { };
    int lvlTotal = 0;
    string missingCharClassStr = string.Empty;
    if (TeamService.doesTeamContainsChar(8))
    {
      for (int i = 0; i <= 9; i++)
      {
        if (!TeamService.doesTeamContainsChar(i))
        {
          missingCharClass.Add(i);
          missingCharClassStr += i + ",";
        }
        else
        {
          lvlTotal += TeamService.GetWarriorOfClass(i).level;
        }
      }
    }

    // This is an integer average over all team and bench warriors. Example: a level total of 43
    // over 4 team and 4 bench warriors gives 43 / 8 = 5, and each missing class is recruited at
    // level 5.
    int lvl = lvlTotal / (PlayerModel.Instance.team.warriorList.Count + PlayerModel.Instance.bench.warriorList.Count);
    foreach (int i in missingCharClass)
    {

      Warrior warrior = TeamService.recruteCharacter(i, -1, lvl);

      FeedbackRequest feedback = null;
      // A null warrior means recruitment failed, and that is reported as a separate feedback
      // message.
      if (warrior == null)
      {
        feedback = new FeedbackRequest("CANT_RECRUIT_CHAR: " + i,
          0, PlayerModel.Instance.player.onlineProfile.playerName, "automatic_feedback");
      }
      else
      {
        feedback = new FeedbackRequest("RECRUITED_CHAR: " + i,
          0, PlayerModel.Instance.player.onlineProfile.playerName, "automatic_feedback");

      }
      this.feedbackService2 = new FeedbackService(null, null, feedback);
      this.feedbackService2.Start();
    }
    // The summary feedback holds the team and bench serialized to JSON, sent with or without the
    // list of missing classes.
    if (missingCharClass.Count > 0)
    {
      infoContainer.showInfo("We found " + missingCharClass.Count + "missing char (" + missingCharClassStr + ")");
      FeedbackRequest f = new FeedbackRequest("MISSING_CHAR_TEAM_INFOS: char (" + missingCharClassStr + ")" + JsonMapper.ToJson(PlayerModel.Instance.team) +
        " bench : " + JsonMapper.ToJson(PlayerModel.Instance.bench), 0, PlayerModel.Instance.player.onlineProfile.playerName, "automatic_feedback");
      this.feedbackService = new FeedbackService(null, null, f);
      this.feedbackService.Start();
    }
    else
    {
      infoContainer.showInfo("We didn't found a missing char");
      FeedbackRequest f = new FeedbackRequest("NO_MORE_MISSING_CHAR_TEAM_INFOS: " + JsonMapper.ToJson(PlayerModel.Instance.team) +
        " bench : " + JsonMapper.ToJson(PlayerModel.Instance.bench), 0, PlayerModel.Instance.player.onlineProfile.playerName, "automatic_feedback");
      this.feedbackService = new FeedbackService(null, null, f);
      this.feedbackService.Start();
    }
  }




  /// <summary>
  /// RATED and DECLINED both stop future reminders. REMIND defers the next prompt through the
  /// window's Later.
  /// </summary>
  private void OnRatePopUpClose(MNDialogResult result)
  {
    switch (result)
    {
      // RATE
      case MNDialogResult.RATED:        
        leaveAReviewWindow.DontRemindMe();
        break;
      case MNDialogResult.REMIND:
        leaveAReviewWindow.Later();
        break;
      case MNDialogResult.DECLINED:
        leaveAReviewWindow.DontRemindMe();
        break;
    }
  }


  void OnDestroy(){
    GoogleCloudMessageService.ActionCMDRegistrationResult-=RegisterDeviceOnAndroid;
  }

  public void refreshAchievement(){
    EarlyAccessFixShortcut.UpdateAchievements();
  }

  /// <summary>
  /// Flags the dungeon as an arena dungeon and loads the online profile's dungeon, so the creation
  /// scene edits that dungeon.
  /// </summary>
  public void goToEditDungeon(){
    DungeonModel.Instance.isArenaDungeon = true;
    DungeonModel.Instance.dungeon = PlayerModel.Instance.player.onlineProfile.dungeon;
    SceneTransition.LoadScene("DungeonCreationScene");
  }

  public void shareFeedback()
  {
    OpenFeedbackForm();
  }
  public void OpenForum(){
    Application.OpenURL("http://forums.toucharcade.com/showthread.php?t=297254&highlight=Dungeon+Rushers");
  }

  void OnDungeonSaveFinish()
  {
    // Logs the server response of the save request started in Start.
    Debug.Log(this.saveDungeonRequest.response);
  }
  public void error()
  {
    Debug.Log("server error");
  }

  /// <summary>
  /// Mobile layout: the bug button grows to 1.5x and the review window stays at full scale.
  /// </summary>
  public void adaptMainMenuForMobile()
  {
    bugButtonContainer.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
    bugButtonContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, -35);

    this.leaveAReviewWindow.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
    this.leaveAReviewWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
  }

  /// <summary>
  /// Desktop layout: the bug button shrinks to 0.7x and the review window to 0.8x, with different
  /// anchored offsets.
  /// </summary>
  public void setMainMenuDefaultPosition()
  {
    bugButtonContainer.GetComponent<RectTransform>().localScale = new Vector2(.7f, .7f);
    bugButtonContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(-36, -16.8f);

    this.leaveAReviewWindow.GetComponent<RectTransform>().localScale = new Vector2(.8f, .8f);
    this.leaveAReviewWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
  }

  /// <summary>
  /// Each fake fight builds a new Dungeon with a theme and picks a monster group by index from
  /// groupList. ElementAt throws if the list is shorter than that index.
  /// </summary>
  public void fakeFightAgainstSkelettons()
  {
    DungeonModel.Instance.dungeon = new Dungeon();
    DungeonModel.Instance.dungeon.theme = 1;
    DungeonModel.Instance.team = LevelDesignTestHelper.fakeTeamMiddleAct1();
    FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(21);

    SceneTransition.LoadSceneWithStripFade("FightScene");

  }
  public void fakeFightAgainstGoblins()
  {

    DungeonModel.Instance.dungeon = new Dungeon();
    DungeonModel.Instance.dungeon.theme = 2;
    DungeonModel.Instance.team = LevelDesignTestHelper.fakeTeamAct2_Trashkarog();
    FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(20);
    SceneTransition.LoadSceneWithStripFade("FightScene");
  }
  /// <summary>
  /// Unlike the first two fakes, this one assigns no team to DungeonModel here and only calls the
  /// helper.
  /// </summary>
  public void fakeFightJungle()
  {
    DungeonModel.Instance.dungeon = new Dungeon();
    DungeonModel.Instance.dungeon.theme = 3;
    LevelDesignTestHelper.fakeTeam2();
    FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(19);
    SceneTransition.LoadSceneWithStripFade("FightScene");
  }
  public void fakeFightDesert()
  {
    DungeonModel.Instance.dungeon = new Dungeon();
    DungeonModel.Instance.dungeon.theme = 4;
    LevelDesignTestHelper.fakeTeamWithElvireAnemAndRose();
    FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(35);
    SceneTransition.LoadSceneWithStripFade("FightScene");
  }

  /// <summary>
  /// Clears dungeonLoaded before loading the creation scene with a dungeon taken from the quest
  /// list by index.
  /// </summary>
  public void fakeDungeonCreation()
  {
    PlayerModel.Instance.dungeonLoaded = false;
    DungeonModel.Instance.dungeon = GameModel.Instance.GetQuestList().ElementAt(6).dungeon;
    SceneTransition.LoadScene("DungeonCreationScene");
  }

  public void fakeExploration()
  {
    DungeonModel.Instance.team = LevelDesignTestHelper.fakeTeamMiddleAct1();
    PlayerModel.Instance.dungeonLoaded = false;
    // Exploration fakes choose the quest through the static DungeonService.currentQuestId before
    // the scene loads.
    DungeonService.currentQuestId = 4;
    SceneTransition.LoadScene("ExplorationScene");
  }
  public void fakeExploration2()
  {
    DungeonModel.Instance.team = LevelDesignTestHelper.fakeTeamAct2_Trashkarog();
    PlayerModel.Instance.dungeonLoaded = false;
    DungeonService.currentQuestId = 13;
    SceneTransition.LoadScene("ExplorationScene");
  }
  public void fakeExploration3()
  {
    LevelDesignTestHelper.fakeTeam2();
    PlayerModel.Instance.dungeonLoaded = false;
    DungeonService.currentQuestId = 34;
    SceneTransition.LoadScene("ExplorationScene");
  }
  public void fakeExploration4()
  {
    PlayerModel.Instance.dungeonLoaded = false;
    DungeonService.currentQuestId = 48;
    SceneTransition.LoadScene("ExplorationScene");
  }
  public void fakeSmallFight()
  {
    LevelDesignTestHelper.fakeTeam3();
    FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(4);
    SceneTransition.LoadScene("FightScene");
  }

  
  /// <summary>
  /// Picks the Chinese or the default logo sprite from Resources at startup.
  /// </summary>
  public void customLogoForChinese()
  {
    if (DevUtils.isInChinese())
    { 
      logo.sprite =Resources.Load<Sprite>("sprites/logo_artworks/logo_hd_CN");
    } else {
      logo.sprite =Resources.Load<Sprite>("sprites/logo_artworks/logo_hd");
    }
  }
  
  public void ProposeRewardedAds(){
    
  }

  #region  ADMIN
  /// <summary>
  /// Walks team warriors, then bench warriors, trying "&lt;class&gt;_skin_1" and then
  /// "&lt;class&gt;_skin_2", for example "knight_skin_1". It returns after the first unlock, so
  /// each call unlocks at most one skin.
  /// </summary>
  public void WinSkin(){
    foreach (Warrior warrior in PlayerModel.Instance.team.warriorList)
    {
      string skin = warrior.getClasse().name.ToLower()+"_skin_1";
      if (!PlayerModel.Instance.player.skinManager.HasUnlockSkin(skin)){
        PlayerModel.Instance.player.skinManager.UnlockSkin(skin);
        return;
      }
      string skin2 = warrior.getClasse().name.ToLower()+"_skin_2";
      if (!PlayerModel.Instance.player.skinManager.HasUnlockSkin(skin2)){
        PlayerModel.Instance.player.skinManager.UnlockSkin(skin2);
        return;
      }
    }
    foreach (Warrior warrior in PlayerModel.Instance.bench.warriorList)
    {
      string skin = warrior.getClasse().name.ToLower()+"_skin_1";
      if (!PlayerModel.Instance.player.skinManager.HasUnlockSkin(skin)){
        PlayerModel.Instance.player.skinManager.UnlockSkin(skin);
        return;
      }
      string skin2 = warrior.getClasse().name.ToLower()+"_skin_2";
      if (!PlayerModel.Instance.player.skinManager.HasUnlockSkin(skin2)){
        PlayerModel.Instance.player.skinManager.UnlockSkin(skin2);
        return;
      }
    }
    PlayerModel.Instance.player.Save();
  }

  #endregion


  /// <summary>
  /// Stops on a null or empty registration ID, or on an unsuccessful result, before any server
  /// registration.
  /// </summary>
  public void RegisterDeviceOnAndroid(GP_GCM_RegistrationResult result){
    Debug.Log("notif RegisterDeviceOnAndroid = "+JsonMapper.ToJson(result));    
    if (result.RegistrationDeviceId == null || result.RegistrationDeviceId.Equals(string.Empty)){
      return;
    }
    if(!result.IsSucceeded){
      return;
    }

    RegisterWithDeviceId(result.RegistrationDeviceId);
    
  }

  /// <summary>
  /// The service is kept in a field so the success and failure callbacks can read its response.
  /// Start receives this gameObject.
  /// </summary>
  public void RegisterWithDeviceId(string deviceId){
    deviceService = new APIDeviceService(RegisterNotifSuccess, RegisterNotifFailed, deviceId);
    deviceService.Start(gameObject);
  }

  public void RegisterNotifSuccess(){
    Debug.Log("notif Register success ! "+deviceService.response);
  }
  public void RegisterNotifFailed(){
    Debug.Log("notif Register failed !"+deviceService.response);
  }

  /// <summary>
  /// Loads the "game" scene directly through SceneManager rather than SceneTransition.
  /// </summary>
  public void Continue(){
    SceneManager.LoadScene("game");
  }
}
