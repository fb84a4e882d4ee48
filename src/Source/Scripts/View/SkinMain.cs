/*
 * Runs the skin shop scene. Start registers the scene, connects to the in-app purchase service,
 * shows the unlock-button set that matches the number of released DLCs, and loads the character
 * faces. Picking a character with LoadSkinPanelForWarrior fills a grid with one reused or newly
 * created selector per released skin and enables the pack buttons the player does not own yet.
 * Purchases and restores report back through OnPurchaseFlowFinishedAction, which unlocks the
 * product's skin, sends analytics and reloads the grid for the stored warrior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using LitJson;





public class SkinMain : SceneWithBack
{
    public SkinSelectorPanel mySkinSelectorPanel;
    public int selectedCharacter;
    public SpriteImageCaching imageCaching;

    public List<CharacterFace> characterFaceList;
    public Text characterName;
    public List<GameObject> characterBackgroundList;
    public GameObject skinSelectorGrid;

    public GameObject unlockButtonsContainer1Skin;
    public GameObject unlockButtonsContainer2Skins;

    public Button unlockAllSkinButton;
    public Button unlockPack1Button;
    public Button unlockPack2Button;
    public Button restorePurchase;

    public InfoContainer infoContainer;

    /// <summary>
    /// Warrior whose skins are in the grid; LoadSkinPanelForWarrior sets it, and the refresh and
    /// purchase callbacks reload it.
    /// </summary>
    private Warrior warrior;
    private bool isConnected;

    public int currentCharSelected;


    // Use this for initialization
    void Start()
    {
        PlayerModel.Instance.currentScene = "SkinScene";
        PlayerModel.Instance.skinScene = this;

        imageCaching = new SpriteImageCaching();

        // The handler is added before Connect is called so that the connection result is not
        // missed; the handler then removes itself.
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
        UM_InAppPurchaseManager.Client.Connect();
        // With zero DLCs released neither container is touched and both keep their scene state.
        if (DevUtils.numberOfDLCReleased == 1)
        {
            unlockButtonsContainer1Skin.SetActive(true);
            unlockButtonsContainer2Skins.SetActive(false);
        }
        else if (DevUtils.numberOfDLCReleased >= 2)
        {
            unlockButtonsContainer1Skin.SetActive(false);
            unlockButtonsContainer2Skins.SetActive(true);
        }
        
        // restore purchase only on mobile
        restorePurchase.gameObject.SetActive(DevUtils.isMobile());
        

        RefreshCharFace();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reloads every face with its list index, then selects the face at currentCharSelected, which
    /// must be a valid index.
    /// </summary>
    public void RefreshCharFace()
    {

        Debug.Log("currentCharSelected = " + currentCharSelected);
        for (int i = 0; i < characterFaceList.Count; i++)
        {
          
            characterFaceList[i].characterIndex = i;
            characterFaceList[i].Load();
        }

      

        characterFaceList[currentCharSelected].Select();
    }

    /// <summary>
    /// Searches forward from selectedCharacter for an unlocked face, wrapping to the start; only
    /// currentCharSelected changes. If every other face is locked, nothing happens.
    /// </summary>
    public void SelectNextCharacter()
    {
        for (int i = this.selectedCharacter + 1; i < characterFaceList.Count; i++)
        {
            if (!characterFaceList[i].locked)
            {
                this.currentCharSelected = i;
                this.RefreshCharFace();
                return;
            }
        }

        for (int j = 0; j < this.selectedCharacter; j++)
        {
            if (!characterFaceList[j].locked)
            {
                this.currentCharSelected = j;
                this.RefreshCharFace();
                return;
            }
        }
    }

    /// <summary>
    /// Same search as SelectNextCharacter, but it runs backwards and wraps to the end of the list.
    /// </summary>
    public void SelectPreviousCharacter()
    {
        for (int i = this.selectedCharacter - 1; i > -1; i--)
        {
            if (!characterFaceList[i].locked)
            {
                this.currentCharSelected = i;
                this.RefreshCharFace();
                return;
            }
        }

        for (int j = characterFaceList.Count - 1; j > this.selectedCharacter; j--)
        {
            if (!characterFaceList[j].locked)
            {
                this.currentCharSelected = j;
                this.RefreshCharFace();
                return;
            }
        }
    }


    /// <summary>
    /// Runs once per connection attempt: it records success in isConnected, shows a message on
    /// failure and then unsubscribes itself.
    /// </summary>
    private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("Connected, number of inApp : " + UM_InAppPurchaseManager.InAppProducts.Count);

            isConnected = true;
        }
        else
        {
            Debug.Log("Failed to connect");

            utils.DebugUtils.displayMessage("Failed to connect", result.ToString());
        }



        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
    }

    public void RefreshCurrentWarriorSkins()
    {
        this.LoadSkinPanelForWarrior(this.warrior);
    }

    /// <summary>
    /// Shows numberOfDLCReleased + 1 + lastIndex skin slots. Example: with 3 DLCs, character 1 gets
    /// lastIndex -1 and slots 0 to 2, while character 0 gets slots 0 to 3. Existing grid children
    /// are reused and extra ones are hidden, so the grid never holds more active slots than the
    /// current character needs.
    /// </summary>
    public void LoadSkinPanelForWarrior(Warrior warrior)
    {
        this.warrior = warrior;

        int numberOfNotUnlockedSkin = 0;

        // decrease lastIndex if pack2Skins are not released yet and softcoded skins doesn't exist
        int lastIndex = 0;
        if (DevUtils.numberOfDLCReleased >= 3)
        {
            // if the character doesn't have specific l&f for pack2Skins -> lates index is then base skin only
            if (!(selectedCharacter == 0 || selectedCharacter == 2 || selectedCharacter == 4))
            {
                lastIndex = -1;
            }
        }

        for (int j = 0; j <= DevUtils.numberOfDLCReleased + lastIndex; j++)
        {

            // create a new gameobject on recycle it
            GameObject instance = null;
            // Child j exists only if the grid has at least j + 1 children; otherwise a new
            // selector is created from the prefab.
            if (skinSelectorGrid.transform.childCount >= j + 1)
            {
                instance = skinSelectorGrid.transform.GetChild(j).gameObject;
                instance.SetActive(true);
            }
            else
            {
                instance = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/skin/skinSceneSelector"));
            }

            SkinSceneSelector skinSceneSelector = instance.GetComponent<SkinSceneSelector>();
            skinSceneSelector.LoadSkin(warrior, (int)j);

            if (!PlayerModel.Instance.player.GetSkinManager().HasUnlockSkin(skinSceneSelector.GetProductId()))
            {
                numberOfNotUnlockedSkin++;
            }

            instance.transform.SetParent(skinSelectorGrid.transform);

            // must reset scales
            instance.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        }

        for (int k = DevUtils.numberOfDLCReleased + lastIndex + 1; k < skinSelectorGrid.transform.childCount; k++)
        {
            skinSelectorGrid.transform.GetChild(k).gameObject.SetActive(false);
        }

        // Sends the on-page analytics event once per load, and only when at least one shown skin
        // is still locked.
        if (numberOfNotUnlockedSkin > 0)
        {
            string stepName = "IN_APP_PROCESS";

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("step", "ON_PAGE");

            DRAnalyticsUtils.SendAnalytics(stepName, parameters);
        }


        // "Unlock all skin" must not be displayed if already bought 
        if (DevUtils.numberOfDLCReleased == 1)
        {
            unlockAllSkinButton.interactable = !PlayerModel.Instance.player.GetSkinManager().hasUnlockAllSkin;
        }
        else if (DevUtils.numberOfDLCReleased == 2)
        {
            unlockPack1Button.interactable = !PlayerModel.Instance.player.GetSkinManager().hasUnlockAllSkin;
            unlockPack2Button.interactable = !PlayerModel.Instance.player.GetSkinManager().hasUnlockedPack2;
        }
    }


    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The callback is subscribed before Purchase, and the product id string must match the store's
    /// product id.
    /// </summary>
    public void UnlockAllSkins()
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        UM_InAppPurchaseManager.Client.Purchase("unlock_all_skins");
    }


    public void UnlockPack2Skins()
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;

        UM_InAppPurchaseManager.Client.Purchase("unlock_pack_2_skins");
    }

    public void RestorePurchases()
    {
        Debug.Log("InAppPurchase: Restore purchase ###");

        // Android restores through the skin manager and reloads the grid right away; other
        // platforms ask the purchase client to restore and receive each result through
        // OnPurchaseFlowFinishedAction.
        if (DevUtils.isAndroid())
        {
            PlayerModel.Instance.player.GetSkinManager().RestorePurchaseAndroid();
            infoContainer.showInfo(Strings.Get("PURCHASES_RESTORED"));
            RefreshCurrentWarriorSkins();
            LoadSkinPanelForWarrior(this.warrior);
        }
        else
        {

            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;

            UM_InAppPurchaseManager.Client.RestorePurchases();
            infoContainer.showInfo(Strings.Get("PURCHASES_RESTORED"));
            RefreshCurrentWarriorSkins();
        }
    }

    /// <summary>
    /// Handles both new purchases and restores: each successful product id is unlocked as a skin,
    /// reported under an event name built from the platform name, and followed by a grid reload. A
    /// failure only logs the result as JSON.
    /// </summary>
    private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        Debug.Log("Buy success");

        if (result.isSuccess)
        {
            Debug.Log("Product restored / buy " + result.product.id);

             PlayerModel.Instance.player.GetSkinManager().UnlockSkin(result.product.id);

            string platformName = "INAPP_SOLD_" + PlatformIntegrationManager.Instance.platformService.GetPlatformName();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("product", result.product.id);

            DRAnalyticsUtils.SendAnalytics(platformName, parameters);

            LoadSkinPanelForWarrior(this.warrior);
        }
        else
        {
            Debug.LogError("purchase Failed : " + JsonMapper.ToJson(result));
        }
    }
}
