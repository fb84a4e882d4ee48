using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one online profile in the arena: icon, name, and league sprite and text.
/// </summary>
public class PVPPlayerPanel : MonoBehaviour {
    public Image iconImage;
    public Text playerNameText;
    public Image leagueImage;
    public Text leagueText;

    public void loadWithOnlineProfile(OnlineProfile profile) {
        // The icon may be the platform's own picture; OnlineProfile.GetProfileImageSprite decides.
        iconImage.sprite = profile.GetProfileImageSprite();
        playerNameText.text = profile.playerName;
        leagueImage.sprite = profile.getLeagueSprite();
        leagueText.text = profile.getLeagueText();
    }
}
