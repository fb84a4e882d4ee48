/*
 * Fills a grid with one selector per skin index for a given warrior and handles buying or
 * restoring the all-skins product through an in-app purchase client. Start subscribes a one-shot
 * handler and connects the billing client. The purchase buttons are shown only on mobile.
 * Successful purchase or restore results arrive in OnPurchaseFlowFinishedAction, which unlocks the
 * reported product id in the player's skin manager. It then rebuilds the grid through
 * LoadSkinPanelForWarrior, using the warrior stored by the last load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utils;

public class SkinSelectorPanel : MonoBehaviourAdaptedOnMobile
{
    public GameObject skinSelectorGrid;

    public Button unlockAllSkinButton;
    public Button restorePurchase;

    private Warrior warrior;
    private int numberOfSkinAvailable;

    public InfoContainer infoContainer;

    bool isConnected;

    // Use this for initialization
    public void Start()
    {
        // Kept as a field but the grid loop below reads DevUtils.numberOfDLCReleased directly.
        numberOfSkinAvailable = DevUtils.numberOfDLCReleased;

        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
        UM_InAppPurchaseManager.Client.Connect();

        unlockAllSkinButton.gameObject.SetActive(DevUtils.isMobile());
        restorePurchase.gameObject.SetActive(DevUtils.isMobile());
    }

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
            DebugUtils.displayMessage("Failed to connect", result.ToString());
        }

        // The handler removes itself, so it runs once per connection attempt started in Start.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
    }

    /// <summary>
    /// Rebuilds the grid from scratch: the old selectors are destroyed first, so repeated calls do
    /// not stack entries. The warrior is stored so purchase callbacks can reload the same view
    /// later.
    /// </summary>
    public void LoadSkinPanelForWarrior(Warrior warrior)
    {
        this.warrior = warrior;

        foreach (Transform child in skinSelectorGrid.transform)
        {
            Destroy(child.gameObject);
        }
        // List prefab because skin is a multiskin
        int notBoughtSkins = 0;
        // The bound is inclusive, so N released DLCs give N + 1 selectors (indices 0 to N),
        // presumably index 0 being the base skin.
        for (int i = 0; i <= DevUtils.numberOfDLCReleased; i++)
        {
            GameObject skinSelectorObject = (GameObject)Instantiate(Resources.Load("prefabs/equipment/skin/skinSelector"));
            skinSelectorObject.GetComponent<SkinSelector>().LoadSkin(warrior, i);
            // Counts selectors whose product id the skin manager does not report as unlocked.
            if (!PlayerModel.Instance.player.GetSkinManager().HasUnlockSkin(skinSelectorObject.GetComponent<SkinSelector>().GetProductId()))
            {
                notBoughtSkins++;
            }
            skinSelectorObject.transform.SetParent(skinSelectorGrid.transform); //setting parent
            // Each selector is scaled to 0.9 after being parented into the grid.
            skinSelectorObject.GetComponent<RectTransform>().localScale = new Vector2(0.9f, 0.9f);
        }

        if (notBoughtSkins > 0)
        {

        }

        // Once the all-skins unlock is recorded, the button stays visible but cannot be pressed.
        unlockAllSkinButton.interactable = !PlayerModel.Instance.player.GetSkinManager().hasUnlockAllSkin;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void UnlockAllSkins()
    {
        Debug.Log("### Unlock all skins ###");

        // Start by unlock all skins in pre release
        string fixedDatetime = "2017-02-26 01:00";
        // A fixed cut-off time is parsed from the constant above and compared with the local
        // clock.
        DateTime dateTime = DateTime.ParseExact(fixedDatetime, "yyyy-MM-dd hh:mm", null);
        Debug.Log("oDate = " + dateTime.ToString() + " vs now = " + DateTime.Now.ToString());
        if (DevUtils.isAndroid())
        {
            // On Android before the cut-off, the unlock is granted locally, cloud saving is turned
            // on and the grid is rebuilt. The method returns without starting a purchase.
            if (dateTime.Ticks > DateTime.Now.Ticks)
            {
                Debug.Log("We are before 2017-02-26 00:00, unlock now !");
                PlayerModel.Instance.player.GetSkinManager().UnlockSkin("unlock_all_skins");
                PlayerModel.Instance.settings.isCloudEnableOnMobile = true;
                LoadSkinPanelForWarrior(this.warrior);
                return;
            }
        }

        // The result comes back asynchronously in OnPurchaseFlowFinishedAction; this subscription
        // is made each time the button is used.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        UM_InAppPurchaseManager.Client.Purchase("unlock_all_skins");
    }

    public void RestorePurchases()
    {
        Debug.Log("### Skin: Restore purchase ###");
        // Android restores through the skin manager and refreshes synchronously. Other platforms
        // ask the purchase client and get results through OnPurchaseFlowFinishedAction.
        if (DevUtils.isAndroid())
        {
            PlayerModel.Instance.player.GetSkinManager().RestorePurchaseAndroid();
            LoadSkinPanelForWarrior(warrior);

            infoContainer.showInfo(Strings.Get("PURCHASES_RESTORED")); ;
        }
        else
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            UM_InAppPurchaseManager.Client.RestorePurchases();

            // The confirmation is shown right after the request is sent, before any restore result
            // has arrived.
            infoContainer.showInfo(Strings.Get("PURCHASES_RESTORED"));
        }
    }

    /// <summary>
    /// Shared by purchase and restore: a success unlocks whatever product id the result carries, so
    /// a restore reporting several products unlocks each as its result arrives.
    /// </summary>
    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        Debug.Log("Buy success");
        //if the request is successful
        if (result.isSuccess)
        {
            Debug.Log("Product restored / buy " + result.product.id);
            PlayerModel.Instance.player.GetSkinManager().UnlockSkin(result.product.id);
            LoadSkinPanelForWarrior(warrior);
        }
        //if the request is failed
        else
        {
            // The full result object is serialized to JSON for the error log.
            Debug.LogError("purchase Failed : " + LitJson.JsonMapper.ToJson(result));
        }

    }
}
