/*
 * Runs one card in a skin chooser. LoadSkin stores the warrior and skin number, fills the name,
 * pack label, theme background and highlight, and wires the button to either buying or selecting.
 * LateUpdate then swaps the card's sprite each frame to the path for that class and skin. A
 * purchase goes from BuySkin to BuyProductID, which subscribes OnPurchaseFlowFinishedAction before
 * starting it; that handler unlocks the skin, reloads the card, sends analytics and unsubscribes.
 * GetName and GetProductId read selectedWarrior, so LoadSkin has to run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SkinSceneSelector : MonoBehaviour {

    public Text nameText;
    public Image skinImage;
    public Image background;
    public GameObject lockContainer;
    public GameObject borderSelected;
    public Button selectButton;
    public GameObject pack;
    public GameObject packBorderSelected;
    public Text packText;
    /// <summary>
    /// Set together with skin only in LoadSkin; read by GetName, GetProductId, LateUpdate and the
    /// purchase handler.
    /// </summary>
    public Warrior selectedWarrior;
    public int skin;

    public void Start () {
    }
    
    // Update is called once per frame
    public void LateUpdate () {
        
        // Nothing is swapped until LoadSkin has assigned a warrior.
        if(selectedWarrior == null)
        {
            return;
        }
        
        int classeId = selectedWarrior.classeId;
        string fileNameClassId = skinImage.sprite.name;
        // For a sprite named char_1_face, classeId 3 and skin 2, charIndex points past "char_" and
        // the path becomes sprites/fight/characters/char_3/skin_2/char_3_face.
        int charIndex = fileNameClassId.IndexOf("char_") + "char_".Length;
        // Takes exactly one character after "char_", so the class digit in the sprite name is read
        // as a single digit.
        string baseClassId = fileNameClassId.Substring(charIndex, 1);

        string skinNameFinal = GetSkinString(skin);
        string pathToSpriteWarriorSkin = "sprites/fight/characters/char_" + classeId + "/"+skinNameFinal+"" +
                                         skinImage.sprite.name.Replace("char_" + baseClassId, "char_" + classeId);

        var warriorImage = SpriteCacheGetter.GetSpriteCache().GetSprite(pathToSpriteWarriorSkin);

        // A missing sprite is logged, and the null result is still assigned below.
        if (warriorImage == null)
        {
            Debug.LogError("missing sprite : "+pathToSpriteWarriorSkin);
        }

        skinImage.sprite = warriorImage;
    }

    public string GetSkinString(int skin)
    {
        if (skin == 0)
        {
            // Skin 0 adds no folder, so the classic sprite sits directly under char_<classeId>/.
            return string.Empty;
        }

        return "skin_"+skin+"/";
    }

    public string GetName()
    {
        if (skin == 0)
        {
            return "CLASSIC";
        }

        if (skin == 2)
        {
            return "SKIN_2";
        }

        if (skin == 3)
        {
            return "SKIN_3";
        }

        // Skins 0, 2 and 3 use fixed keys; any other number, such as 1 for a class named foo,
        // gives FOO_SKIN_1. The result is passed to Strings.Get as a key.
        return selectedWarrior.getClasse().name.ToUpper()+"_SKIN_"+skin;
    }
    
    public string GetProductId()
    {
        // This lower-case id serves as the unlock key for SkinManager, the purchase product id and
        // the input to the Steam DLC lookup.
        return selectedWarrior.getClasse().name.ToLower()+"_skin_"+skin;
    }
    
    public void LoadSkin(Warrior warrior, int skinNumber)
    {
        selectedWarrior = warrior;
        skin = skinNumber;
        
        int themeId = DRUtils.getThemeForSkin(warrior.getClasse().classeId, skinNumber);
        string bgPath = "sprites/fight/themes/theme_"+themeId+"/theme_"+themeId+"_background";
        background.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(bgPath);

        // Skins 0 and 3 hide the pack badge; any other number shows the localized "PACK" text
        // followed by the number.
        if (skinNumber == 0 || skinNumber == 3)
        {
            nameText.text = Strings.Get(GetName());
            pack.SetActive(false);
        }
        else
        {
            nameText.text = Strings.Get(GetName());
            pack.SetActive(true);
            packText.text = Strings.Get("PACK")+" "+skinNumber;
        }
        
        selectButton.onClick.RemoveAllListeners();
        // Skin 0 is always selectable; any higher skin shows the buy flow until SkinManager
        // reports its product id as unlocked.
        if (PlayerModel.Instance.player.GetSkinManager().HasUnlockSkin(GetProductId()) == false && skin>0)
        {
            ChangeButtonToBuy();
        }
        else
        {
            ChangeButtonToSelect();
        }

        // Highlights the card and lightens the button when this card shows the skin the warrior
        // currently wears.
        if (skinNumber == warrior.skin)
        {
            borderSelected.SetActive(true);
            packBorderSelected.SetActive(true);
            selectButton.image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/generic_button_blue_light");
        }
        else
        {
            borderSelected.SetActive(false);
            packBorderSelected.SetActive(false);
            selectButton.image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/generic_button_blue");
        }

        // Lets Unity release assets, such as sprites just replaced, that nothing references any
        // more.
        Resources.UnloadUnusedAssets();
    }

    public void ChangeButtonToSelect()
    {
        selectButton.onClick.RemoveAllListeners();
        selectButton.onClick.AddListener(()=>
        {

            SelectSkin();
        });
        lockContainer.SetActive(false);
    }

    public void ChangeButtonToBuy()
    {
        selectButton.onClick.RemoveAllListeners();
        selectButton.onClick.AddListener(()=>
        {
            Debug.Log("buy skin");
            BuySkin();
        });
        lockContainer.SetActive(true);
    }

    public void ClickOnImage()
    {
        Debug.Log("ClickOnImage");
        // Makes a tap on the image do whatever the button is currently wired to, buying or
        // selecting.
        selectButton.onClick.Invoke();
    }

    public void SelectSkin()
    {
        // Checks the unlock again instead of trusting the current listener, so a locked skin still
        // goes to purchase.
        if (PlayerModel.Instance.player.GetSkinManager().HasUnlockSkin(GetProductId()) == false && skin > 0)
        {
            Debug.Log("InAppPurchase: buy skin");
            BuySkin();
        }
        else
        {
            // Applies the skin to the shared Warrior object, then refreshes whichever of the two
            // hosting screens exists.
            selectedWarrior.skin = skin;
            if (PlayerModel.Instance.equipmentMain != null && PlayerModel.Instance.equipmentMain.skinSelectorPanel != null)
            {
                PlayerModel.Instance.equipmentMain.skinSelectorPanel.Hide();
            }

            if (PlayerModel.Instance.skinScene != null)
            {
                PlayerModel.Instance.skinScene.RefreshCharFace();
                PlayerModel.Instance.skinScene.RefreshCurrentWarriorSkins();
            }
        }
    }

    public void BuySkin()
    {
        Debug.LogError("InAppPurchase: BUYYY");
        if (DevUtils.shouldUseSteam())
        {
            // On Steam, opens the store overlay with the skin's DLC id cast to uint, then still
            // continues to the in-app purchase path below.
            Steamworks.SteamFriends.ActivateGameOverlayToStore(new Steamworks.AppId_t((uint) SkinManager.GetDLCIDOfSkin(GetProductId())),
                Steamworks.EOverlayToStoreFlag.k_EOverlayToStoreFlag_AddToCartAndShow);
        }
        
        // The lock stays visible while the purchase is pending; ChangeButtonToSelect hides it on
        // success.
        lockContainer.SetActive(true);
        try
        {
            BuyProductID(GetProductId());
        }
        catch(Exception e)
        {
            Debug.LogError("InAppPurchase: Error to buy inApp : "+e.ToString());
        }
    }
    
    void BuyProductID(string productId)
    { 
        Debug.LogError("InAppPurchase: BuyProductID : "+productId);
        //we have to wait till connection is completed before we can puchase anithing
        if(!UM_InAppPurchaseManager.Client.IsConnected) {
            return;
        }
        
        //Subscribing for purchase events
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        
        UM_InAppPurchaseManager.Client.Purchase(productId);

        string eventName = "IN_APP_FLOW";
        Dictionary<string, object> eventProperties = new Dictionary<string, object> ();
        eventProperties.Add ("step", "BUY_CLICKED");
        DRAnalyticsUtils.SendAnalytics (eventName, eventProperties);
        
        if (PlayerModel.Instance.skinScene != null)
        {
            PlayerModel.Instance.skinScene.RefreshCurrentWarriorSkins();
        }
    }
    
    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        Debug.Log("InAppPurchase: Purchase realized : "+JsonUtility.ToJson(result));
        try
        {
            if(result != null && result.isSuccess) {
                Debug.Log("InAppPurchase: Product " + result.product.id + " purchase Success");
                // Unlock
                if (GetProductId().Equals(result.product.id))
                {
                    ChangeButtonToSelect();
                }

                // Unlocks the product id from the result, then reloads this card so its button,
                // lock and highlight reflect the new state.
                PlayerModel.Instance.player.GetSkinManager().UnlockSkin(result.product.id);
                LoadSkin(selectedWarrior, skin);

                string eventName = "IN_APP_FLOW";
                Dictionary<string, object> eventProperties = new Dictionary<string, object> ();
                eventProperties.Add ("step", "BUY_CONFIRMED");
                eventProperties.Add ("product", result.product.id);
                DRAnalyticsUtils.SendAnalytics (eventName, eventProperties);
            
                string eventNameSold = "INAPP_SOLD_"+PlatformIntegrationManager.Instance.platformService.GetPlatformName();
                eventProperties = new Dictionary<string, object> ();
                eventProperties.Add ("product", result.product.id);
                DRAnalyticsUtils.SendAnalytics(eventNameSold, eventProperties);
            }
            else
            {
                string eventName = "IN_APP_FLOW";
                Dictionary<string, object> eventProperties = new Dictionary<string, object> ();
                eventProperties.Add ("step", "BUY_CANCEL_OR_ERROR");
                eventProperties.Add ("product", result.product.id);
                DRAnalyticsUtils.SendAnalytics (eventName, eventProperties);
            }
            
            if (PlayerModel.Instance.skinScene != null)
            {
                PlayerModel.Instance.skinScene.RefreshCharFace();
                PlayerModel.Instance.skinScene.RefreshCurrentWarriorSkins();
            }

            //Unsubscribing
            UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
        }
        catch (Exception e)
        {
            Debug.LogError("exception : "+e.ToString());
        }

        Debug.Log("OnPurchaseFlowFinishedAction end");
    }
}
