/*
 * Client-side requests for friends and friend matches. Each AbstractService subclass names a
 * server page and builds a JSON body with LitJson from the local player's online profile plus its
 * own constructor arguments; the done and error callbacks go to the base.
 * FriendServiceImplementation is a scene base holding one field per request kind: its Update polls
 * every non-null request and drops it once that request's Update returns true, which frees the
 * slot for a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class FriendServiceImplementation : SceneWithBack
{
    protected FriendInvitationService friendInvitationService;
    protected FriendListService friendListService;
    protected FriendInvitationRefuseService refuseService;
    protected FriendInvitationAcceptService acceptService;
    protected MatchMakingService mmService;
    protected FriendMatchHistoryService matchHistoryService;
    protected MatchPropositionService matchPropositionService;
    protected MatchAcceptService matchAcceptService;
    protected MatchContinueService matchContinueService;
    protected MatchRefuseService matchRefuseService;

    /// <summary>
    /// The checks are independent, so requests of different kinds can all advance in the same
    /// frame; the &amp;&amp; short-circuit means Update is never called on a null field.
    /// </summary>
    public void Update() {
        if (friendListService != null && friendListService.Update())
            friendListService = null;

        if (friendInvitationService != null && friendInvitationService.Update())
            friendInvitationService = null;

        if (refuseService != null && refuseService.Update()) {
            refuseService = null;
        }

        if (acceptService != null && acceptService.Update()) {
            acceptService = null;
        }

        if (matchHistoryService != null && matchHistoryService.Update()) {
            matchHistoryService = null;
        }

        if (matchPropositionService != null && matchPropositionService.Update()) {
            matchPropositionService = null;
        }

        if (matchAcceptService != null && matchAcceptService.Update()) {
            matchAcceptService = null;
        }

        if (matchContinueService != null && matchContinueService.Update()) {
            matchContinueService = null;
        }

        if (matchRefuseService != null && matchRefuseService.Update()) {
            matchRefuseService = null;
        }
    }
}

public class FriendInvitationService : AbstractService
{
    string playerName;
    /// <summary>
    /// _playerName is the player the invitation is addressed to; it is sent as friendName.
    /// </summary>
    public FriendInvitationService(Action _done, Action _error, string _playerName) : base(_done, _error) {
        this.playerName = _playerName;
    }

    public override string GetServerPage() {
        return "/friends/invite";
    }

    /// <summary>
    /// The profile is read from PlayerModel.Instance.player when the body is encoded, not at
    /// construction, so it must be set by then; the same holds for every service here.
    /// </summary>
    public override string JSONEncode() {
        FriendInvitationRequest request = new FriendInvitationRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        request.friendName = playerName;

        Debug.Log("call friend invitation with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}

public class FriendListService : AbstractService
{
    List<string> platformIdList;

    /// <summary>
    /// The id list is passed with the profile to fillWithOnlineProfileAndSteamIds and sent as
    /// given.
    /// </summary>
    public FriendListService(Action _done, Action _error, List<string> platformIdList) : base(_done, _error) {
        this.platformIdList = platformIdList;
    }

    public override string GetServerPage() {
        return "/friends/list";
    }

    public override string JSONEncode() {
        FriendListRequest request = new FriendListRequest();
        request.fillWithOnlineProfileAndSteamIds(PlayerModel.Instance.player.onlineProfile, platformIdList);

        return JsonMapper.ToJson(request);
    }
}

public class FriendInvitationRefuseService : AbstractService
{
    string deviceId;
    Platform platform;

    public FriendInvitationRefuseService(Action _done, Action _error, string _deviceId, Platform _platform) : base(_done, _error) {
        this.deviceId = _deviceId;
        this.platform = _platform;
    }

    public override string GetServerPage() {
        return "/friends/refuse";
    }

    /// <summary>
    /// Builds the same FriendAcceptRequest as the accept service, with the friend's device id and
    /// platform; the two requests differ only in the server page.
    /// </summary>
    public override string JSONEncode() {
        FriendAcceptRequest request = new FriendAcceptRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        request.deviceIdFriend = deviceId;
        request.platformFriend = platform;

        Debug.Log("refuse friend with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}

public class FriendInvitationAcceptService : AbstractService
{
    string deviceId;
    Platform platform;

    public FriendInvitationAcceptService(Action _done, Action _error, string _deviceId, Platform _platform) : base(_done, _error) {
        this.deviceId = _deviceId;
        this.platform = _platform;
    }

    public override string GetServerPage() {
        return "/friends/accept";
    }

    public override string JSONEncode() {
        FriendAcceptRequest request = new FriendAcceptRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        request.deviceIdFriend = deviceId;
        request.platformFriend = platform;

        Debug.Log("accept friend with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}

public class FriendMatchHistoryService : AbstractService
{
    public FriendMatchHistoryService(Action _done, Action _error) : base(_done, _error) {
    }

    public override string GetServerPage() {
        return "/friends/match_history";
    }

    /// <summary>
    /// Sends only the player's own profile, with no extra parameters.
    /// </summary>
    public override string JSONEncode() {
        PlayerRequest request = new PlayerRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);

        Debug.Log("friend match result with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}

public class MatchPropositionService : AbstractService
{
    string deviceId;
    Platform Platform;
    GameMode gameMode;

    /// <summary>
    /// The friend's device id is sent as friendId, together with the friend's platform and the
    /// requested game mode.
    /// </summary>
    public MatchPropositionService(Action _done, Action _error, string _deviceId, Platform _platform, GameMode _gameMode) : base(_done, _error) {
        this.deviceId = _deviceId;
        this.Platform = _platform;
        gameMode = _gameMode;
    }

    public override string GetServerPage() {
        return "/friends/match_invite";
    }

    public override string JSONEncode() {
        MatchPropositionRequest request = new MatchPropositionRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        request.friendId = deviceId;
        request.friendPlatform = this.Platform;
        request.gameMode = this.gameMode;

        Debug.Log("propose friend match with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}

public class MatchAcceptService : AbstractService
{
    string deviceId;
    Platform Platform;

    public MatchAcceptService(Action _done, Action _error, string _deviceId, Platform _platform) : base(_done, _error) {
        this.deviceId = _deviceId;
        this.Platform = _platform;
    }

    public override string GetServerPage() {
        return "/friends/match_accept";
    }

    /// <summary>
    /// Uses a MatchResponseRequest carrying the friend's device id as friendId and the friend's
    /// platform.
    /// </summary>
    public override string JSONEncode() {
        MatchResponseRequest request = new MatchResponseRequest();
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        request.friendId = deviceId;
        request.friendPlatform = this.Platform;

        Debug.Log("accept friend match with json : " + JsonMapper.ToJson(request));

        return JsonMapper.ToJson(request);
    }
}
