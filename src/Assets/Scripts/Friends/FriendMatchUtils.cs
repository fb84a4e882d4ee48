/// <summary>
/// It is your turn only when the match names both your device id and your platform.
/// </summary>
public class FriendMatchUtils {
    public static bool IsYourTurnToPlay(FriendMatchRequest match) {
        OnlineProfile profile = PlayerModel.Instance.player.onlineProfile;
        return match.deviceIdToPlay == profile.deviceId && match.platformToPlay == profile.platform;
    }
}
