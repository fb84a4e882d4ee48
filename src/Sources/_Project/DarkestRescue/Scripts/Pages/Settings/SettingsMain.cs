/*
 * Drives the settings screen: a menu list whose buttons open one of several panels, plus the
 * shortcut list, a code-entry popup and a set of debug actions. Start sizes the layout for mobile
 * or desktop, shows or hides containers by platform flags and builds the shortcut rows. Navigation
 * has two levels, tracked by isMenuSelection. changePanelTo moves focus into a panel and remembers
 * the menu button, and Back either returns to that button or leaves the scene. Entered codes and
 * profile deletion go through services polled in Update. Their callbacks either apply unlocks or
 * erase local data and restart at the splash scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SA.Common.Pattern;

public class SettingsMain : SceneWithBack
{
    public List<MenuWithSelectableElements> panelList;
    public MenuWithSelectableElements selectableList;

    public I18NText title;

    public InfoContainer infoContainer;
    public InfoContainer PGWContainer;

    public GameObject shortcutListContainer;
    public GameObject resolutionContainer;
    public GameObject devOnlyContainer;
    public GameObject achievementsContainer;
    public GameObject creditsContainer;

    public InfoContainer codeContainer;
    public InputField codeField;
    public Button enterCodeButton;
    public Button cloudButton;

    public GameObject globalContainer;

    public GameObject loader;

    /// <summary>
    /// Index into panelList of the panel opened last.
    /// </summary>
    private int selectedPanelType = 0;
    /// <summary>
    /// Index in selectableList.childrenList of the menu button that was selected before a panel
    /// opened; Back reselects it.
    /// </summary>
    private int lastSelectedButton = 0;

    private DeleteProfileService deleteRequest;

    public GameObject failedResetGameInfo;

    public InputField switchToQuestField;

    private ConsumeSpecialKeyService specialKeyService;

    /// <summary>
    /// True while the gamepad moves through the menu list, false while a panel has focus.
    /// LateUpdate and Back both branch on it.
    /// </summary>
    private bool isMenuSelection = true;
    void Start()
    {
        // The base scene's back handling stays off until Back decides to leave the scene, which
        // sets this true just before base.Back.
        isBackEnabled = false;
        PlayerModel.Instance.settingsMain = this;
        refreshShortcuts();
        if (DevUtils.isMobile())
        {
            adaptSettingsForMobile();
        }
        else
        {
            setSettingsDefaultPosition();
        }
        // Resolution options appear only on builds that are neither mobile nor console.
        // Achievements and credits appear only on mobile.
        resolutionContainer.SetActive(!DevUtils.isMobile() && !DevUtils.isConsole());
        achievementsContainer.SetActive(DevUtils.isMobile());
        creditsContainer.SetActive(DevUtils.isMobile());
        
        devOnlyContainer.SetActive(DevUtils.IS_DEBUG || Application.isEditor || DevUtils.IS_SCREENSHOT);
        // Shown when the build is not iOS and not network-restricted, and is either the editor or
        // a non-demo, non-console build. Separately, the button is locked on console or
        // network-restricted builds.
        enterCodeButton.gameObject.SetActive(((!DevUtils.IS_DEMO && !DevUtils.isConsole()) || Application.isEditor) && !DevUtils.isIOS() && !DevUtils.IS_NETWORK_RESTRICTED);
        enterCodeButton.GetComponent<CustomButton>().isLocked = DevUtils.isConsole() || DevUtils.IS_NETWORK_RESTRICTED;
        cloudButton.gameObject.SetActive(DevUtils.isMobile() && DevUtils.SHOW_CLOUD_IN_SETTINGS && !DevUtils.IS_NETWORK_RESTRICTED);
        // Runs after the buttons above are shown or hidden, so the list works on the final set of
        // elements.
        selectableList.ReloadNumberOfElements();
        selectableList.refreshSelectedElement();

    }

    void Update()
    {
        if (specialKeyService != null)
        {
            // Both services are polled each frame until their Update reports done. The callbacks
            // read specialKeyService.response, so the field must still be set when they run.
            if (specialKeyService.Update())
            {
                specialKeyService = null;

            }
        }

        // Holding Ctrl, Shift and S and then pressing C opens the code popup from the keyboard.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.S) && Input.GetKeyDown(KeyCode.C))
        {
            showCodePopup();

        }
        if (deleteRequest != null)
        {
            if (deleteRequest.Update())
            {
                deleteRequest = null;
            }
        }
    }

    public void LateUpdate()
    {
        base.LateUpdate();
        // The B button acts as Back only while no popup with focus is open.
        if (!RaycastDetector.isAnyPopupWithFocusOpened() && PlayerBindings.Instance.bindings.B.WasPressed)
        {
            Back();
        }
        // The menu list takes gamepad input only when a gamepad is connected and no panel has
        // focus.
        selectableList.isActive = DevUtils.hasAGamePad() && isMenuSelection;

    }

    public void openSuccess()
    {
        Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
    }

    public void loadCredits()
    {
        SceneTransition.LoadScene("CreditsScene");
    }

    public void changePanelTo(int panelIndex)
    {
        selectedPanelType = panelIndex;
        // Without a gamepad the screen stays in menu mode and no button index is saved.
        if (DevUtils.hasAGamePad())
        {
            isMenuSelection = false;
            for (int i = 0; i < selectableList.childrenList.Count; i++)
            {
                ButtonMenuSelectable button = selectableList.childrenList[i].GetComponent<ButtonMenuSelectable>();
                if (button != null && button.isSelected)
                {
                    // If several buttons report being selected, the last one in list order is
                    // remembered.
                    lastSelectedButton = i;
                    button.isSelected = false;
                }
            }
        }
        // All panels are hidden first, so exactly one is active afterwards. panelIndex must be a
        // valid index in panelList, or ElementAt throws.
        unselectAllPanel();
        panelList.ElementAt(selectedPanelType).gameObject.SetActive(true);
        panelList.ElementAt(selectedPanelType).isActive = true;
        panelList.ElementAt(selectedPanelType).refreshSelectedElement();
    }

    public void unselectAllPanel()
    {
        foreach (MenuWithSelectableElements currentPanel in panelList)
        {
            currentPanel.gameObject.SetActive(false);
            currentPanel.isActive = false;
        }
    }
    public void refreshAllTexts()
    {
        // Walks up to four levels below the menu list and reloads every I18NText found. A direct
        // child that has its own I18NText is reloaded, but its children are not visited.
        foreach (Transform currentChild in selectableList.transform)
        {
            if (currentChild.GetComponent<I18NText>() != null)
            {
                currentChild.GetComponent<I18NText>().reloadText();
            }
            else
            {
                foreach (Transform currentSubChild in currentChild.transform)
                {
                    if (currentSubChild.GetComponent<I18NText>() != null)
                    {
                        currentSubChild.GetComponent<I18NText>().reloadText();
                    }
                    foreach (Transform currentChildOfSubchild in currentSubChild.transform)
                    {
                        if (currentChildOfSubchild.GetComponent<I18NText>() != null)
                        {
                            currentChildOfSubchild.GetComponent<I18NText>().reloadText();
                        }
                        foreach (Transform currentSubChildOfSubchild in currentChildOfSubchild.transform)
                        {
                            if (currentSubChildOfSubchild.GetComponent<I18NText>() != null)
                            {
                                currentSubChildOfSubchild.GetComponent<I18NText>().reloadText();
                            }
                        }
                    }
                }

            }
        }
        title.reloadText();


    }

    public void adaptSettingsForMobile()
    {
        // Mobile scales the whole screen to 1.3 and centres both popups; the desktop layout uses
        // 0.9 and raises them by 25 units.
        globalContainer.GetComponent<RectTransform>().localScale = new Vector3(1.3f, 1.3f, 1f);
        infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        codeContainer.GetComponent<RectTransform>().localScale = new Vector2(1.3f, 1.3f);
        codeContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    public void setSettingsDefaultPosition()
    {
        globalContainer.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1f);

        infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
        codeContainer.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
        codeContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
    }

    public void Back()
    {
        // Inside a panel, Back only returns focus to the menu and reselects the remembered button,
        // without leaving the scene.
        if (!isMenuSelection)
        {
            unselectAllPanel();
            isMenuSelection = true;
            // If no panel was opened with a gamepad, lastSelectedButton is still 0, so the first
            // menu button is reselected.
            selectableList.childrenList[lastSelectedButton].GetComponent<ButtonMenuSelectable>().isSelected = true;
        }
        else
        {
            if (null != PlayerModel.Instance.viewToReachAfterConfiguration)
            {
                // A pending target scene takes priority over the normal back and is cleared once
                // used. If it names the current scene, it is left set and the normal back runs.
                if (!PlayerModel.Instance.viewToReachAfterConfiguration.Equals(SceneManager.GetActiveScene().name))
                {
                    Debug.Log("we need back to : " + PlayerModel.Instance.viewToReachAfterConfiguration);
                    SceneTransition.LoadScene(PlayerModel.Instance.viewToReachAfterConfiguration);
                    PlayerModel.Instance.viewToReachAfterConfiguration = null;
                    return;
                }
            }
            isBackEnabled = true;
            base.Back();
        }
    }
    public void refreshShortcuts()
    {
        // Removes every object tagged shortcutPrefab in the loaded scenes before rebuilding, so
        // calling this again does not duplicate rows.
        GameObject[] currentShortcutList = GameObject.FindGameObjectsWithTag("shortcutPrefab");
        foreach (GameObject currentShortcut in currentShortcutList)
        {
            Destroy(currentShortcut);
        }
        // Creates one row per ShortcutAction value, with the label's localization key equal to the
        // enum name.
        foreach (ShortcutAction shortcutAction in Enum.GetValues(typeof(ShortcutAction)))
        {
            GameObject shortcutPrefab = (GameObject)Instantiate(Resources.Load("prefabs/settings/shortcutPrefab"));
            Shortcut theShortcut = shortcutPrefab.GetComponent<Shortcut>();
            theShortcut.action = shortcutAction;
            theShortcut.labelShortcutText.key = shortcutAction.ToString();
            theShortcut.labelShortcutText.reloadText();
            PlayerShortcut playerShortcut = ShortcutsService.Get(shortcutAction);
            if (null != playerShortcut)
            {
                string playerShortcutString = playerShortcut.key1.ToString();
                // The second key is appended only when set: LeftControl with S gives "LeftControl
                // + S". With no stored shortcut, the row keeps the prefab's defaults.
                if (playerShortcut.key2 != KeyCode.None)
                {
                    playerShortcutString += " + " + playerShortcut.key2.ToString();
                }
                theShortcut.shortcutText.text = playerShortcutString;
                theShortcut.playerShortcut.key1 = playerShortcut.key1;
                theShortcut.playerShortcut.key2 = playerShortcut.key2;
            }
            shortcutPrefab.transform.SetParent(shortcutListContainer.transform);
            shortcutPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            shortcutPrefab.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Debug setup that fills the team, inventory, quests and builder data and sets the crafters
    /// with ids 0 to 5 to level 5. It then saves everything before loading the menu scene.
    /// </summary>
    public void fillTeamWith5Characters()
    {
        LevelDesignTestHelper.fullTeamDemoDungeonBuilder();
        HelpService.setHelpAsRead(OutOfExplorationDialogs.getDialogForRose().getDialogId());
        InventoryService.fakeInventory();
        PlayerModel.Instance.builderInformations.loadForDemo();
        InventoryService.AddNumberOfItem(1058, 1500);
        PlayerModel.Instance.player.preloadWithQuests();
        for (int i = 0; i < 6; i++)
        {
            CrafterLevel crafterLevel = PlayerModel.Instance.workshop.getCrafterLevelForCrafterId(i);
            crafterLevel.level = 5;
        }
        PlayerModel.Instance.saveAll();
        SceneManager.LoadScene("MenuScene");
    }

    private void eraseAllDatas()
    {
        PlayerService.eraseAllDatas();
    }

    public void resetTheGame()
    {
        if (DevUtils.IS_DEBUG || DevUtils.IS_DEMO || DevUtils.IS_NETWORK_RESTRICTED)
        { // we don't need to delete on the server the profile, so the process is exactly the same as a success call
            successReset();
        }
        else
        {
            // The server profile is deleted first. The loader stays visible until one of the two
            // callbacks hides it.
            deleteRequest = new DeleteProfileService(successReset, failedReset);
            deleteRequest.Start();
            loader.SetActive(true);

        }
    }

    public void successReset()
    {
        loader.SetActive(false);
        eraseAllDatas();
        SceneTransition.LoadScene("SplashScene");
    }

    /// <summary>
    /// Local data is erased and the splash scene loaded even when the server deletion fails,
    /// following the same path as successReset.
    /// </summary>
    public void failedReset()
    {
        loader.SetActive(false);
        eraseAllDatas();
        SceneTransition.LoadScene("SplashScene");
    }

    public void closeResetInfo()
    {
        failedResetGameInfo.SetActive(false);
    }

    public void replayQuest()
    {
        // The field holds a one-based quest number that is stored zero-based, so "12" becomes 11.
        // A non-numeric entry makes Int32.Parse throw before anything is changed.
        PlayerModel.Instance.player.currentQuestNumber = Int32.Parse(switchToQuestField.text) - 1;
        infoContainer.showInfo("Vous venez d'être téléporté à la quête " + switchToQuestField.text);
        // The target quest's completion is set back to 0.
        PlayerService.getQuestFinishedInformation(PlayerModel.Instance.player.currentQuestNumber).pourcentAchieved = 0;
        // The thresholds are not exclusive: each one that is met runs in turn, and a later team
        // assignment replaces an earlier one. For example, 25 meets 6, 12 and 21 and ends with
        // fakeTeamAct2_Trashkarog.
        if (Int32.Parse(switchToQuestField.text) >= 6)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamMiddleAct1();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 12)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamAct2();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 21)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamAct2_Trashkarog();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 28)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamAct3();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 30)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamAct3();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 38)
        {
            LevelDesignTestHelper.fakeTeamMidAct3();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 48)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamEndAct3();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 60)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamMidAct4();
            LevelDesignTestHelper.unlockAllSpells();
        }
        if (Int32.Parse(switchToQuestField.text) >= 67)
        {
            PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamEndAct4();
            LevelDesignTestHelper.unlockAllSpells();
        }
        PlayerModel.Instance.player.Save();
    }

    public void showCodePopup()
    {
        codeContainer.gameObject.SetActive(true);
        // validateACode runs when the popup is hidden and sends whatever codeField holds at that
        // moment.
        codeContainer.actionAfterHide = this.validateACode;
    }

    public void validateACode()
    {
        specialKeyService = new ConsumeSpecialKeyService(this.activateKeySuccess, this.activateKeyFailed, codeField.text);
        specialKeyService.Start();
    }

    public void changeCurrentQuestTo(int currentQuest)
    {
        PlayerModel.Instance.player.currentQuestNumber = currentQuest;
        // Appends one QuestFinished entry for each quest from 0 to currentQuest inclusive, so 11
        // adds twelve entries.
        for (int i = 0; i <= currentQuest; i++)
        {
            PlayerModel.Instance.player.questFinishedList.Add(new QuestFinished(i, 0));
        }
    }

    public void activateKeySuccess()
    {
        // The service response names which unlock the entered code grants.
        SpecialKeyValidation validation = JsonMapper.ToObject<SpecialKeyValidation>(specialKeyService.response);
        // Cases ending in break, along with any unlisted type, fall through to the generic
        // "SUCCESS" message. The act jumps and the level-8 upgrade are among them. The icon, event
        // and skin cases show their own message and return.
        switch (validation.specialKeyType)
        {
            case SpecialKeyType.GO_TO_END_ACT_1:
                setTutorialAsRead();
                changeCurrentQuestTo(11);
                PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamAct2();
                break;
            case SpecialKeyType.GO_TO_END_ACT_2:
                setTutorialAsRead();
                changeCurrentQuestTo(29);
                PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamAct3();
                break;
            case SpecialKeyType.GO_TO_END_ACT_3:
                setTutorialAsRead();
                HelpService.setHelpAsRead(OutOfExplorationDialogs.getDialogForRose().getDialogId());
                changeCurrentQuestTo(48);
                PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamAct3();
                break;
            case SpecialKeyType.GO_TO_END_ACT_4:
                setTutorialAsRead();
                HelpService.setHelpAsRead(OutOfExplorationDialogs.getDialogForRose().getDialogId());
                changeCurrentQuestTo(68);
                PlayerModel.Instance.team = LevelDesignTestHelper.fakeTeamEndAct4();
                break;
            case SpecialKeyType.GET_ICON_BONUS_EVENT:
                PlayerService.unlockIcon(4);
                InventoryService.AddItem(106);
                infoContainer.showInfo("New icon unlock !", "sprites/icons/icon4");
                return;
            case SpecialKeyType.UP_ROSE_LEVEL_8:
                foreach (Warrior warrior in PlayerModel.Instance.team.warriorList)
                {
                    if (warrior.getClasse().classeId == 9)
                    {
                        warrior.level = 8;
                        // Experience is set to the level-7 threshold plus 50 (a threshold of 1000
                        // gives 1050), and talent levels are reinitialized for the new level.
                        warrior.exp = ExpCalculator.getExpForLevel(7) + 50;
                        warrior.reinitializeTalentLevels();
                    }
                }
                // The same upgrade is applied to bench warriors of that class, so the change holds
                // wherever the character sits.
                foreach (Warrior warrior in PlayerModel.Instance.bench.warriorList)
                {
                    if (warrior.getClasse().classeId == 9)
                    {
                        warrior.level = 8;
                        warrior.exp = ExpCalculator.getExpForLevel(7) + 50;
                        warrior.reinitializeTalentLevels();
                    }
                }
                break;
            case SpecialKeyType.PGW_SPECIAL_EVENT:
                Debug.Log("### PGW ###");
                PlayerService.unlockIcon(6);
                InventoryService.AddNumberOfItem(10006,3);
                InventoryService.AddItem(10007);
                InventoryService.AddItem(10008);
                // This case shows its own popup instead of the info message.
                PGWContainer.gameObject.SetActive(true);

                return;
            case SpecialKeyType.SKIN_ELIAN_1:
                Debug.Log("### BETA MOBILE SKIN ###");
                PlayerModel.Instance.player.GetSkinManager().UnlockSkin("elian_skin_1");
                infoContainer.showInfo("New skin unlock!","sprites/fight/characters/faces/char_0_face_skin_1");
                return;
            case SpecialKeyType.SKIN_THORGRIM_1:
                Debug.Log("### SKIN THORGRIM ###");
                PlayerModel.Instance.player.GetSkinManager().UnlockSkin("thorgrim_skin_1");
                infoContainer.showInfo("New skin unlock!", "sprites/fight/characters/faces/char_1_face_skin_1");
                return;
            case SpecialKeyType.SKIN_POD_1:
                Debug.Log("### SKIN POD ###");
                PlayerModel.Instance.player.GetSkinManager().UnlockSkin("pod_skin_1");
                infoContainer.showInfo("New skin unlock!", "sprites/fight/characters/faces/char_2_face_skin_1");
                return;
            case SpecialKeyType.SKIN_MELINDA_1:
                Debug.Log("### SKIN MELINDA ###");
                PlayerModel.Instance.player.GetSkinManager().UnlockSkin("melinda_skin_1");
                infoContainer.showInfo("New skin unlock!", "sprites/fight/characters/faces/char_3_face_skin_1");
                return;
            case SpecialKeyType.SKIN_TRASHKAROG_1:
                Debug.Log("### SKIN TRASH ###");
                PlayerModel.Instance.player.GetSkinManager().UnlockSkin("trashkarog_skin_1");
                infoContainer.showInfo("New skin unlock!", "sprites/fight/characters/faces/char_4_face_skin_1");
                return;
        }
        infoContainer.showInfo("SUCCESS");
    }

    public void activateKeyFailed()
    {
        // Any service failure shows only the generic "ERROR" message, with no detail.
        infoContainer.showInfo("ERROR");
    }
    /// <summary>
    /// Marks a fixed set of tutorial and help ids as read; every act-jump case calls it before
    /// changing the quest.
    /// </summary>
    public void setTutorialAsRead()
    {

        HelpService.setHelpAsRead("ELIAN_POISON_ATTACK");
        HelpService.setHelpAsRead("ELIAN_UNLOCK_BOWSHOOT");
        HelpService.setHelpAsRead("THORGRIM_THOR_ATTACK");
        HelpService.setHelpAsRead("THORGRIM_TROMBE_ATTACK");
        HelpService.setHelpAsRead("manage1");
        HelpService.setHelpAsRead("fight");
        HelpService.setHelpAsRead("tutoPotionInFight");
        HelpService.setHelpAsRead("tutoSwitchInFight");
        HelpService.setHelpAsRead("tutoSwitchInFight");
    }
}
