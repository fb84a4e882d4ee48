/*
 * Drives one skin card for a warrior. LoadSkin sets the warrior and skin number, the theme
 * background, the name text and the button action, which buys a locked skin or selects an owned
 * one. LateUpdate rewrites the portrait each frame to the sprite for the class and skin. Buying
 * opens the Steam store overlay on Steam builds and then starts the in-app purchase, which the
 * editor short-cuts by unlocking directly. The purchase callback unlocks the skin, rebuilds the
 * card and sends analytics.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Xml.Serialization;
using InControl;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using utils;

public class SkinSelector : MonoBehaviour {

	public Text nameText;
	public Image skinImage;
	public Image shadow;
	public GameObject lockContainer;
	public Text priceText;
	public Image background;
	public Button selectButton;

	public Warrior selectedWarrior;
	public int skin;

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		if (selectedWarrior == null)
			return;

		int classeId = selectedWarrior.classeId;
		string spriteName = skinImage.sprite.name;
		// Reads one character after "char_" as the class number now in the sprite name; e.g.
		// "char_2_idle" gives "2", so this assumes a single-digit class.
		int indiceInSpriteName = spriteName.IndexOf ("char_") + "char_".Length;
		string widgetNumber = spriteName.Substring (indiceInSpriteName, 1);

		string skinString = GetSkinString (skin);
		// E.g. class 4 with skin 1 turns "char_2_idle" into
		// "sprites/fight/characters/char_4/skin_1/char_4_idle"; skin 0 omits the skin folder.
		string spriteNameWithSkin = "sprites/fight/characters/char_" + classeId + "/" + skinString + skinImage.sprite.name.Replace ("char_" + widgetNumber, "char_" + classeId);
		Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spriteNameWithSkin);
		if (sprite == null)
			Debug.LogError ("missing sprite : " + spriteNameWithSkin);
		skinImage.sprite = sprite;
		shadow.sprite = skinImage.sprite;
	}

	public string GetSkinString (int skin) {
		// Skin 0 is the classic look and lives directly in the class folder.
		if (skin == 0)
			return string.Empty;
		return "skin_" + skin + "/";
	}

	public string GetName () {
		// Skin 2 uses one shared name key for every class, while other skins use the upper-cased
		// class name, e.g. "<NAME>_SKIN_3".
		if (skin == 2)
			return "SKIN_2";

		return selectedWarrior.getClasse ().name.ToUpper () + "_SKIN_" + skin;
	}

	public string GetProductId () {
		// The lower-cased id is the unlock key, the purchase product id and the Steam DLC lookup
		// key.
		return selectedWarrior.getClasse ().name.ToLower () + "_skin_" + skin;
	}

	public void LoadSkin (Warrior warrior, int skinNumber) {
		selectedWarrior = warrior;
		skin = skinNumber;

		int theme = DRUtils.getThemeForSkin (warrior.getClasse ().classeId, skinNumber);
		string bgSpriteName = "sprites/fight/themes/theme_" + theme + "/theme_" + theme + "_background";
		background.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(bgSpriteName);

		if (skinNumber == 0)
			nameText.text = Strings.Get ("CLASSIC");
		else
			nameText.text = Strings.Get (GetName ());

		// Listeners are cleared because LoadSkin runs again after a purchase, and otherwise the
		// handlers would pile up.
		selectButton.onClick.RemoveAllListeners ();
		// Skin 0 is always selectable, and any other skin needs an unlock recorded under its
		// product id.
		if (!PlayerModel.Instance.player.GetSkinManager ().HasUnlockSkin (GetProductId ()) && skin > 0) {
			selectButton.onClick.AddListener (() => {
				BuySkin ();
			});
		} else {
			ChangeButtonToSelect ();
			lockContainer.SetActive (false);
		}

		nameText.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.NONE;
		// The warrior's current skin is highlighted in dark yellow.
		if (skinNumber == warrior.skin)
			nameText.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.DARK_YELLOW_TEXT;
	}

	public void ChangeButtonToSelect () {
		selectButton.onClick.AddListener (() => {
			SelectSkin ();
		});
	}

	public void ClickOnImage () {
		// A click on the image triggers whatever action the button currently holds.
		selectButton.onClick.Invoke ();
	}

	public void SelectSkin () {
		selectedWarrior.skin = skin;
		PlayerModel.Instance.equipmentMain.skinSelectorPanel.Hide ();
		PlayerModel.Instance.menusInstance.rightMenu.loadTeam ();
	}

	//-------------------------------------------------- In App --------------------------------------------------

	public void BuySkin () {
		// Steam builds open the store overlay, and the in-app purchase below is still attempted
		// after it.
		if (DevUtils.shouldUseSteam ())
			Steamworks.SteamFriends.ActivateGameOverlayToStore (new Steamworks.AppId_t(SkinManager.GetDLCIDOfSkin (GetProductId())), Steamworks.EOverlayToStoreFlag.k_EOverlayToStoreFlag_AddToCartAndShow );
		lockContainer.SetActive (true);

		try 
		{
			// Purchase exceptions are logged rather than passed to the caller.
			BuyProductID(GetProductId());
		}
		catch(Exception ex) 
		{
			Debug.LogError("Error to buy inApp : " + ex.ToString());
		}
	}

	void BuyProductID(string productId) 
	{
		// The editor unlocks the product at once, with no purchase flow or analytics.
		if (Application.isEditor) {
			Debug.Log ("BuyProductID : " + productId);
			PlayerModel.Instance.player.GetSkinManager ().UnlockSkin (productId);
		}
		else {
			// With no store connection, the call returns without any feedback.
			if(!UM_InAppPurchaseManager.Client.IsConnected) {
				return;
			}

			// The handler is attached before Purchase so the result reaches it, and it is detached
			// again in the callback.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			UM_InAppPurchaseManager.Client.Purchase(productId);

			string stepName = "IN_APP_FLOW";
			Dictionary<string,object> parameters0 = new Dictionary<string, object>();
			parameters0.Add("step", "BUY_CLICKED");
			DRAnalyticsUtils.SendAnalytics(stepName, parameters0);
		}
	}

	// When Purchase Flow finished
	void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) 
	{
		Debug.Log ("Purchase realized : " + JsonUtility.ToJson(result));

		try {
			// On success the select action is added, the skin is unlocked, and LoadSkin rebuilds
			// the card, clearing listeners and finding the skin unlocked; then a BUY_CONFIRMED
			// step and a platform-named sale event are sent.
			if(result != null && result.isSuccess) {
				Debug.Log("Product " +  result.product.id + " purchase Success");

				ChangeButtonToSelect ();
				PlayerModel.Instance.player.GetSkinManager ().UnlockSkin (result.product.id);
				LoadSkin (selectedWarrior, skin);

				string stepName = "IN_APP_FLOW";
				Dictionary<string,object> parameters0 = new Dictionary<string, object>();
				parameters0.Add("step", "BUY_CONFIRMED");
				parameters0.Add("product", result.product.id);
				DRAnalyticsUtils.SendAnalytics(stepName, parameters0);
				
				string type = "INAPP_SOLD_" + PlatformIntegrationManager.Instance.platformService.GetPlatformName();
				Dictionary<string,object> parameters = new Dictionary<string, object>();
				parameters.Add("product", result.product.id);
				DRAnalyticsUtils.SendAnalytics (type, parameters);
			} else {
				// A failed or cancelled purchase reports BUY_CANCEL_OR_ERROR along with the
				// product id.
				string stepName = "IN_APP_FLOW";
				Dictionary<string,object> parameters0 = new Dictionary<string, object>();
				parameters0.Add("step", "BUY_CANCEL_OR_ERROR");
				parameters0.Add("product", result.product.id);
				DRAnalyticsUtils.SendAnalytics(stepName, parameters0);
			}

			// Detaches the handler added in BuyProductID once the result has been handled.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
		}
		catch(Exception ex) {
			Debug.LogError("exception : " + ex.ToString());
		}

		Debug.Log ("OnPurchaseFlowFinishedAction end");
	}
}
