/*
 * Fills one ladder row from an OnlineProfile: the caller's position as plain digits, profile and
 * league sprites, the name and the rank text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LadderPrefab : MonoBehaviour
{
    public Text positionText;
    public Image iconImage;
    public Text playerNameText;
    public Image leagueImage;
    public Text pointsText;

    public void load(OnlineProfile player, int position)
    {
        positionText.text = position.ToString();
        iconImage.sprite = player.GetProfileImageSprite();
        playerNameText.text = player.playerName;
        leagueImage.sprite = player.getLeagueSprite();
        pointsText.text = player.getRankText();
    }
}
