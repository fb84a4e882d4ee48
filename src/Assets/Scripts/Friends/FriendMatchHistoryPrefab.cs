/*
 * Fills a match history row from a FriendMatchResult. It tags the row historyPrefab and shows the
 * friend's image and name. The victory block shows only when result equals 2, and the defeat block
 * shows otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendMatchHistoryPrefab : MonoBehaviour {
    public Image iconImage;
    public Text playerNameText;
    public GameObject victoryContainer;
    public GameObject defeatContainer;

    public void load(FriendMatchResult history) {
        gameObject.tag = "historyPrefab";
        iconImage.sprite = history.friend.GetProfileImageSprite();
        playerNameText.text = history.friend.playerName;
        victoryContainer.SetActive(history.result == 2);
        defeatContainer.SetActive(history.result != 2);
    }
}
