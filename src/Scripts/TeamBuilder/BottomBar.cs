/*
 * Drives a bottom bar UI: the gold, friend and blueprint counters, the profile panel animation,
 * and the shop, workshop, arena and my-dungeon buttons. Start sets which buttons exist for the
 * current scene and build and then fills the counters. When no cached friend list exists, it
 * fetches one through FriendListService and polls it in Update. In the campaign scene, LateUpdate
 * lets a gamepad focus the bar with a trigger, move a highlight across buttonSelectorList and
 * press the highlighted button. focus and unfocus switch the overlay and the button hints
 * together.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using LitJson;
using InControl;
using System.Collections.Generic;

public class BottomBar : TeamLoader {

    public bool isCampaignScene = false;

    public Text goldText;
    public Text friendText;
    public Text blueprintsText;
    public GameObject profileContainer;

    public Button shopButton;
    public Button workshopButton;
    public Button arenaButton;
    public Button mydungeonButton;

    public GameObject shopRefreshed;

    public GameObject blur;
    public GameObject buttonLT;
    public GameObject buttonRT;
    public GameObject AToConfirm;
    public GameObject BToLeave;

    /// <summary>
    /// Highlight objects in the order activateSelection uses: workshop, shop, my dungeons, arena.
    /// </summary>
    public List<GameObject> buttonSelectorList;
    private bool isFocused;
    /// <summary>
    /// Index into buttonSelectorList, or -1 while the bar is not focused.
    /// </summary>
    private int selectedIndex;

    protected FriendListService friendListService;

    void Start () {
        loadTeam ();
        bool isCampaign = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "CampaignScene";
        bool isMenu = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MenuScene";
        // The profile panel is shown open only in MenuScene.
        profileContainer.GetComponent<Animator>().SetBool("isClosed", !isMenu);
        shopButton.gameObject.SetActive(isCampaign && !DevUtils.isMobile());
        workshopButton.gameObject.SetActive(isCampaign && !DevUtils.isMobile());
        // The arena and my-dungeon buttons are also hidden on consoles.
        arenaButton.gameObject.SetActive(isCampaign && !DevUtils.isMobile() && !DevUtils.isConsole());
        mydungeonButton.gameObject.SetActive(isCampaign && !DevUtils.isMobile() && !DevUtils.isConsole());
        buttonLT.SetActive(isCampaign && !DevUtils.isMobile());
        buttonRT.SetActive(isCampaign && !DevUtils.isMobile());

        if (DevUtils.IS_NETWORK_RESTRICTED)
        {
            arenaButton.gameObject.GetComponent<MenuButton>().isLocked = true;
            mydungeonButton.gameObject.GetComponent<MenuButton>().isLocked = true;
            // Removes indices 2 and 3, the my-dungeon and arena highlights, so gamepad navigation
            // only reaches workshop and shop.
            buttonSelectorList.RemoveRange(2, 2);
        }
        else
        {
            arenaButton.gameObject.GetComponent<MenuButton>().isLocked = false;
            mydungeonButton.gameObject.GetComponent<MenuButton>().isLocked = false;
        }

        // The shop-refreshed marker shows only in the campaign scene, when the player's shop needs
        // a refresh and the shop is unlocked.
        if (isCampaign && PlayerModel.Instance.player.needRefreshShop)
        {
            shopRefreshed.gameObject.SetActive(MenuService.canAccessShop());
            shopRefreshed.GetComponent<Image>().enabled = true;
        }else
        {
            shopRefreshed.gameObject.SetActive(false);
            shopRefreshed.GetComponent<Image>().enabled = false;
        }
        loadBlueprints();
        unfocus();
        // Demo and screenshot builds stop here, leaving the friend counter untouched.
        if (DevUtils.IS_DEMO || DevUtils.IS_SCREENSHOT)
        {
            return;
        }
        if (OnlineModel.Instance.GetFriendListInCache() != null)
        {
            friendText.text = OnlineModel.Instance.GetNumberOfFriends().ToString();
        }
        else
        {
            friendListService = new FriendListService(new Action(loadFriendListSuccess), new Action(loadFriendListFail), OnlineModel.Instance.GetPlatformIdList());
            friendListService.Start();
        }
    }

    void Update()
    {
        // Once Update returns true, the service reference is dropped so it is polled no further.
        if (friendListService != null && friendListService.Update())
        {
            friendListService = null;
        }
    }

    void LateUpdate()
    {
        // Gold is rewritten every frame; the gamepad handling below runs only in CampaignScene and
        // only while RaycastDetector reports no popup with focus.
        goldText.text = string.Empty+PlayerModel.Instance.player.gold;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "CampaignScene")
        {
            return;
        }
        if (RaycastDetector.isAnyPopupWithFocusOpened(this.gameObject))
        {
            return;
        }
        if (DevUtils.hasAGamePad())
        {
            if (!isFocused)
            {
                if (PlayerBindings.Instance.bindings.leftTrigger.WasPressed)
                {
                    // LT focuses the first highlight and RT focuses the last one.
                    focus(0);
                }else if (PlayerBindings.Instance.bindings.rightTrigger.WasPressed)
                {
                    focus(buttonSelectorList.Count-1);
                }
            }
            else
            {
                if (PlayerBindings.Instance.bindings.B.WasPressed)
                {
                    // B adds 0.2 seconds to RaycastDetector's timer before leaving focus. B is
                    // checked first, so pressing B and A together activates nothing, since unfocus
                    // has already set the index to -1.
                    RaycastDetector.addSecInTimer(0.2);
                    unfocus();
                }
                if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
                {
                    selectNext();
                }
                if (PlayerBindings.Instance.bindings.move.Left.WasPressed)
                {
                    selectPrevious();
                }
                if (PlayerBindings.Instance.bindings.A.WasPressed)
                {
                    activateSelection();
                }
            }
        }
    }

    public void loadBlueprints()
    {
        // The counter shows the held count of item id 1058, which is 0 when none is held.
        blueprintsText.text = string.Empty+InventoryService.GetNumberOfItem(1058);
    }

    public void load(bool isCampaignScene)
    {
        this.isCampaignScene = isCampaignScene;
        profileContainer.gameObject.SetActive(true);
        // Reopens the profile panel and restores its collapsed state from
        // PlayerModel.menuCollapse.
        profileContainer.GetComponent<Animator>().SetBool("isClosed", PlayerModel.Instance.menuCollapse);
    }

    public void collapse()
    {
        profileContainer.GetComponent<Animator>().SetTrigger("close");
    }

    public void extend()
    {
        profileContainer.GetComponent<Animator>().SetTrigger("open");
    }

    public void loadFriendListSuccess()
    {
        // Parses the service's JSON response into FriendListObjects and caches it, so later Start
        // calls read the count from the cache instead of fetching again.
        FriendListObjects friendListObjects = JsonMapper.ToObject<FriendListObjects>(friendListService.response);
        OnlineModel.Instance.SaveFriendListInCache(friendListObjects);
        friendText.text = OnlineModel.Instance.GetNumberOfFriends().ToString();
    }

    public void loadFriendListFail()
    {
        friendText.text = "0";
    }

    public void focus(int index)
    {
        isFocused = true;
        selectedIndex = index;
        // While focused, the bar is tagged PopupWindowWithFocus; unfocus sets it back to Untagged.
        gameObject.tag =  "PopupWindowWithFocus";
        blur.SetActive(true);
        AToConfirm.SetActive(true);
        BToLeave.SetActive(true);
        buttonLT.SetActive(false);
        buttonRT.SetActive(false);
        refreshSelection();
    }

    public void unfocus()
    {
        isFocused = false;
        // -1 matches no index, so refreshSelection hides every highlight.
        selectedIndex = -1;
        gameObject.tag = "Untagged";
        blur.SetActive(false);
        AToConfirm.SetActive(false);
        BToLeave.SetActive(false);
        buttonLT.SetActive(true);
        buttonRT.SetActive(true);
        refreshSelection();
    }

    public void refreshSelection()
    {
        for (int i = 0; i < buttonSelectorList.Count; i++)
        {
            if(i==selectedIndex)
            {
                buttonSelectorList[i].SetActive(true);
            }else
            {
                buttonSelectorList[i].SetActive(false);
            }
        }
    }

    public void selectPrevious()
    {
        selectedIndex--;
        if (selectedIndex < 0)
        {
            // Wraps around: with four highlights, moving left from 0 lands on 3.
            selectedIndex = buttonSelectorList.Count-1;
        }
        refreshSelection();
    }

    public void selectNext()
    {
        selectedIndex++;
        if (selectedIndex > buttonSelectorList.Count-1)
        {
            // Moving right past the last highlight wraps back to 0.
            selectedIndex = 0;
        }
        refreshSelection();
    }

    public void activateSelection()
    {
        // Indices 2 and 3 can only be reached when Start did not shorten the list.
        if(selectedIndex == 0)
        {
            workshopButton.onClick.Invoke();
        }else if (selectedIndex == 1)
        {
            shopButton.onClick.Invoke();
        }else if (selectedIndex == 2)
        {
            mydungeonButton.onClick.Invoke();
        }else if (selectedIndex == 3)
        {
            arenaButton.onClick.Invoke();
        }
    }
}
