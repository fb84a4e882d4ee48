/// <summary>
/// Identity fields sent with player requests to the server.
/// </summary>
public class PlayerRequest
{
	public string deviceId;
	public string secretKey;
	public Platform platform;

	public void fillWithOnlineProfile(OnlineProfile onlineProfile){
		// Copies the device id, secret key and platform from the profile.
		this.deviceId = onlineProfile.deviceId;
		this.secretKey = onlineProfile.secretKey;
		this.platform = onlineProfile.platform;
	}
}
