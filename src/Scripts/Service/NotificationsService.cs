/*
 * Asks the server for the player's notifications, identified by the credentials in the online
 * profile.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds friend invitations and match requests.
/// </summary>
public class NotificationsObjects {
    public List<FriendInvitation> invitations;
    public List<FriendMatchRequest> matchRequests;
}

public class NotificationsService : AbstractService {
    public NotificationsService (Action _done, Action _error) : base (_done, _error) {
    }

    public override string GetServerPage () {
        return "/notifications";
    }

    public override string JSONEncode () {
        PlayerRequest request = new PlayerRequest();
        // The profile is read when the body is built, not when the service is made.
        request.fillWithOnlineProfile(PlayerModel.Instance.player.onlineProfile);
        return JsonMapper.ToJson(request);
    }
}
