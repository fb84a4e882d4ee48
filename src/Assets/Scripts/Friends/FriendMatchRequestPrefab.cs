/*
 * Fills a friend match row with the friend's image and name, and picks the buttons by turn. On
 * your turn the Play button shows, and Refuse shows too while matchId is 0. Otherwise a waiting
 * block shows. Listeners are cleared before new ones are added, so a reused row fires only the
 * current request's action.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendMatchRequestPrefab : MonoBehaviour {
    public Image iconImage;
    public Text playerNameText;
    public Button playButton;
    public Button refuseButton;
    public GameObject waitingContainer;

    public void Load(FriendsMain friendsMain, FriendMatchRequest request) {
        gameObject.tag = "friendMatchPrefab";
        iconImage.sprite = request.friend.GetProfileImageSprite();
        playerNameText.text = request.friend.playerName;

        bool yourTurn = FriendMatchUtils.IsYourTurnToPlay(request);
        playButton.gameObject.SetActive(yourTurn);
        refuseButton.gameObject.SetActive(yourTurn && request.matchId == 0);
        waitingContainer.SetActive(!yourTurn);

        playButton.onClick.RemoveAllListeners();
        playButton.onClick.AddListener(() => friendsMain.playMatch(request.friend, request.gameMode, request.matchId));
        refuseButton.onClick.RemoveAllListeners();
        refuseButton.onClick.AddListener(() => friendsMain.refuseMatch(request.friend.deviceId, request.friend.platform));
    }
}
