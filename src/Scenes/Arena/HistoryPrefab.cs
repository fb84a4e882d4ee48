using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of ranked arena history: opponent icon and name, victory or defeat, gold and star
/// percent.
/// </summary>
public class HistoryPrefab : MonoBehaviour {
    public Image iconImage;
    public Text playerNameText;
    public GameObject victoryContainer;
    public GameObject defeatContainer;
    public Text goldText;
    public Text starText;

    public void loadRankedHistory(RankedHistory history, bool attacker) {
        gameObject.tag = "historyPrefab";
        iconImage.sprite = Resources.Load<Sprite>("sprites/icons/" + history.iconName);
        playerNameText.text = history.playerName;
        // A result of 2 means the attacker won; the row shows victory when the viewing side
        // matches the winner, so attacker false with result 2 shows defeat.
        bool attackerWon = history.result == 2;
        victoryContainer.SetActive(attacker == attackerWon);
        defeatContainer.SetActive(attacker != attackerWon);
        goldText.text = history.gold.ToString();
        // The star value is shown with a percent sign, for example 40 becomes "40%".
        starText.text = history.star + "%";
    }
}
