/*
 * A bet button showing its price. It is clickable only when it is unlocked, no spin is running and
 * the player has at least the price in gold; clicking it places a bet at its price and level
 * through the roulette scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteButton : CustomButton {

    public Text priceText;
    public GameObject lockContainer;
    int price;
    int betLevel;

	
	// Update is called once per frame
	public void LateUpdate () {
        base.LateUpdate();
        lockContainer.SetActive(isLocked);
        // A locked button or a running spin disables the button whatever the player's gold.
        if (isLocked) {
            GetComponent<Button>().interactable = false;
        } else if (PlayerModel.Instance.rouletteScene.rouletteAnimation.spinning){
            GetComponent<Button>().interactable = false;
        } else {
            GetComponent<Button>().interactable = PlayerModel.Instance.player.gold >= price;
        }
    }

    public void LoadButtonForPrice(int wantedPrice, int wantedBetLevel)
    {
        price = wantedPrice;
        betLevel = wantedBetLevel;
        priceText.text = price.ToString();
        GetComponent<Button>().interactable = PlayerModel.Instance.player.gold >= price;

    }

    public void LaunchBet()
    {
        // Gold is checked again here, so a click when the player is short places no bet.
        if(PlayerModel.Instance.player.gold < price)
        {
            return;
        }
        PlayerModel.Instance.rouletteScene.Bet(price, betLevel);

    }
}
