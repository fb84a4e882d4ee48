/*
 * Fills a friend list row in one of two modes. As an invitation it shows accept and refuse
 * buttons; as a friend it shows a challenge button. Each click is forwarded to FriendsMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendPrefab : MonoBehaviour {
    public Image iconImage;
    public Text playerNameText;
    public Button acceptButton;
    public Button refuseButton;
    public Button challengeButton;

    public void loadWithInvitation(FriendsMain friendsMain, FriendInvitation invitation) {
        // load must run first: it clears the listeners of all three buttons, so anything added
        // before it would be lost.
        load(invitation, true);
        acceptButton.onClick.AddListener(() => friendsMain.acceptInvitation(invitation));
        refuseButton.onClick.AddListener(() => friendsMain.refuseInvitation(invitation));
    }

    public void loadWithFriend(FriendsMain friendsMain, Friend friend) {
        load(friend, false);
        challengeButton.onClick.AddListener(() => friendsMain.proposeMatch(friend.deviceId, friend.platform));
    }

    private void load(OnlineProfile profile, bool isInvitation) {
        gameObject.tag = "friendPrefab";
        iconImage.sprite = profile.GetProfileImageSprite();
        playerNameText.text = profile.playerName;
        // Only the chosen mode's buttons are visible, but the hidden ones still lose their
        // listeners below.
        acceptButton.gameObject.SetActive(isInvitation);
        refuseButton.gameObject.SetActive(isInvitation);
        challengeButton.gameObject.SetActive(!isInvitation);
        acceptButton.onClick.RemoveAllListeners();
        refuseButton.onClick.RemoveAllListeners();
        challengeButton.onClick.RemoveAllListeners();
    }
}
