/*
 * Sets up the campaign map scene. On Start it registers itself with PlayerModel and saves, then
 * raises the player's current quest to the highest finished quest. It then places the flag map
 * over that progress point, lays out the quest and dialog panels for mobile or desktop, and opens
 * at most one story dialog. Each LateUpdate reads controller bindings: B returns to the menu, and
 * the right stick pans the flag map within fixed bounds. Flag selection and quest details go to
 * FlagManager and QuestDetailWindow through unselectAllFlag and loadQuestInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using System;
using System.Linq;
using System.Xml.Serialization;

[ExecuteInEditMode]
public class CampaignMain : SceneWithBack{

    public QuestDetailWindow questDetail;
    public SpriteImageCaching imageCaching;

    /* Loading */
	public GameObject loadingMask;

    /* Flag */
    public FlagManager flagManager;

    /* Dialog Modal */
    public GameObject dialogModal;

    /// <summary>
    /// Number of the quest last opened through loadQuestInfo.
    /// </summary>
    public int questSelected;

    public InfoContainer infoContainer;

    public EndOfTheGame endOfTheGameContainer;

    public ScrollRect mapScroll;

    public GameObject pirateShip;

    public ConfirmDialog doYouWantToBuyExtension;

    // Use this for initialization
    private void Start () {
        PlayerModel.Instance.currentScene = "CampaignScene";
        // Other code can reach this scene through PlayerModel once this reference is set.
        PlayerModel.Instance.campaignMain = this;

        // Only the dungeon object of an in-progress run is cleared, not the run record, and this
        // happens before the saveAll that follows.
        if(PlayerModel.Instance.dungeonInProgress != null)
        {
            PlayerModel.Instance.dungeonInProgress.dungeon = null;
        }

        PlayerModel.Instance.saveAll();

        imageCaching = new SpriteImageCaching();

        isBackEnabled = false;
        PlayerModel.Instance.shouldBackToCampaign = true;

        // Pass to last quest finished
        for (int i = 0; i < PlayerModel.Instance.player.questFinishedList.Count; i++)
        {
            // Raises currentQuestNumber to the largest finished questId and never lowers it; e.g.
            // a current value of 10 with finished ids 3, 12 and 7 ends at 12. An empty list leaves
            // it unchanged.
            if (PlayerModel.Instance.player.questFinishedList[i].questId > PlayerModel.Instance.player.currentQuestNumber)
            {
                PlayerModel.Instance.player.currentQuestNumber = PlayerModel.Instance.player.questFinishedList[i].questId;
            }
        }

        // Flags load before the camera move, which uses the flag map's RectTransform and the quest
        // number just updated.
        flagManager.loadFlags();
        flagManager.customMapForChinese();
        moveCameraToSelectedQuest();

        // Menu music starts looping only when the current track isn't already menu music, so an
        // existing menu track keeps playing. Nothing plays if MusicHelper has no instance.
        if (!MusicManager.doesCurrentMusicIsType(MusicType.MENU))
        {
            if (MusicHelper.Instance != null)
            {
                MusicHelper.Instance.playWithLoop(MusicManager.generateMusic(MusicType.MENU));
            }
        }

        dialogModal.SetActive(false);

        if (DevUtils.isMobile())
        {
            this.adaptCampaignForMobile();
        }
        else
        {
            this.setCampaignDefaultPosition();
        }

        // The pirate ship shows only when the pirate flag is on and the current quest id is past
        // the number of quests in theme 1.
        pirateShip.SetActive(DevUtils.isPirateEnabled && PlayerService.getCurrentQuestId() > DRUtils.getNumberOfQuestPerTheme(1));

        // The dialogs below form a priority chain, and at most one opens per visit. The order is:
        // the epilogue at quest number 69, then nothing in editor or screenshot mode, then the
        // shop, workshop and dungeon-building dialogs, then Rose. Each is skipped once its id is
        // in dialogAlreadyViewed.
        if (PlayerModel.Instance.player.currentQuestNumber == 69 && !PlayerModel.Instance.player.dialogAlreadyViewed.Contains("EPILOGUE_DIALOG"))
        {
            Dialog diag = OutOfExplorationDialogs.getDialogForEpilogue();

            dialogModal.GetComponent<DialogModal>().loadDialog(diag, infoContainer);
            // The epilogue id is added right after it opens, so the epilogue branch is skipped on
            // the next visit.
            PlayerModel.Instance.player.dialogAlreadyViewed.Add("EPILOGUE_DIALOG");
        }
        else if (Application.isEditor || DevUtils.IS_SCREENSHOT)
        {
            Debug.Log("in editor, don't run dialog in campaign");
        }
        else
        {
            Dialog currentDialog = OutOfExplorationDialogs.getDialogForWitch();
            if (MenuService.canAccessShop() && !PlayerModel.Instance.player.dialogAlreadyViewed.Contains(currentDialog.getDialogId()))
            {
                dialogModal.GetComponent<DialogModal>().loadDialog(currentDialog);
            }
            else
            {
                currentDialog = OutOfExplorationDialogs.getDialogForCrafting();
                if (MenuService.canAccessWorkshop() && !PlayerModel.Instance.player.dialogAlreadyViewed.Contains(currentDialog.getDialogId()))
                {
                    dialogModal.GetComponent<DialogModal>().loadDialog(currentDialog);
                    
                }
                else
                {
                    currentDialog = OutOfExplorationDialogs.getDialogForDungeonBuilding();
                    // Besides the viewed check, the dungeon-building dialog is withheld in demo
                    // builds and on consoles.
                    if (MenuService.canAccessMyDungeons() && !PlayerModel.Instance.player.dialogAlreadyViewed.Contains(currentDialog.getDialogId()) && !DevUtils.IS_DEMO && ! DevUtils.isConsole())
                    {
                        dialogModal.GetComponent<DialogModal>().loadDialog(currentDialog);
                    }
                    else
                    {
                        currentDialog = OutOfExplorationDialogs.getDialogForRose();
                        // Rose's dialog also needs currentQuestNumber of at least 25 and the
                        // player not having character 9.
                        if (!PlayerModel.Instance.player.dialogAlreadyViewed.Contains(currentDialog.getDialogId()) && PlayerModel.Instance.player.currentQuestNumber >= 25 && ! PlayerService.hasCharacter(9) )
                        {
                            dialogModal.GetComponent<DialogModal>().loadDialog(currentDialog, infoContainer);
                        }
						else {
							// When no dialog opens, spell unlocks are checked and unused assets
							// and managed memory are released.
							EarlyAccessFixShortcut.checkUnlockedSpells();

                            Resources.UnloadUnusedAssets();
                            System.GC.Collect();
                        }
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
	}

    void LateUpdate()
    {
        // BaseLateUpdate
        base.LateUpdate();

        // While a focused popup is open, both the B binding and map panning are ignored;
        // base.LateUpdate has already run by then.
        if (RaycastDetector.isAnyPopupWithFocusOpened())
        {
            return;
        }

        if (PlayerBindings.Instance.bindings.B.WasPressed)
        {
            this.Back();
        }

        // Camera movement
        RectTransform rt = flagManager.GetComponent<RectTransform>();

        Vector2 pos = rt.anchoredPosition;

        // Each held direction moves the flag map 4 units per frame and clamps it, keeping y in
        // [-477, -197] and x in [417, 650]. Up and Down change y; Left raises x and Right lowers
        // it. E.g. y at -199 with Up held becomes -195, then is clamped to -197.
        float speed = 4;

        if (PlayerBindings.Instance.bindings.rightMove.Up.IsPressed)
        {
            float newx = pos.y + speed;
            if (newx > -197) newx = -197;
            rt.anchoredPosition = new Vector2(pos.x, newx);
        }
        if (PlayerBindings.Instance.bindings.rightMove.Down.IsPressed)
        {
            float newx = pos.y - speed;
            if (newx < -477) newx = -477;
            rt.anchoredPosition = new Vector2(pos.x, newx);
        }
        if (PlayerBindings.Instance.bindings.rightMove.Left.IsPressed)
        {
            float newy = pos.x + speed;
            if (newy > 650) newy = 650;
            rt.anchoredPosition = new Vector2(newy, pos.y);
        }
        if (PlayerBindings.Instance.bindings.rightMove.Right.IsPressed)
        {
            float newy = pos.x - speed;
            if (newy < 417) newy = 417;
            rt.anchoredPosition = new Vector2(newy, pos.y);
        }

    }

    public void Back()
    {
        SceneTransition.LoadScene("MenuScene");
    }

    /// <summary>
    /// Thresholds are tested from highest to lowest and the first one met sets the position. E.g.
    /// quest 40 fails 61, 56, 53, 47 and 42, then lands on (382, -260) at the 37 threshold. Quests
    /// below 5 take the last branch.
    /// </summary>
    private void moveCameraToSelectedQuest()
    {
        int currentQuest = PlayerModel.Instance.player.currentQuestNumber;

        RectTransform rt = flagManager.GetComponent<RectTransform>();
        if (currentQuest >= 61) // K4
        {
            rt.anchoredPosition = new Vector2(630, -255);
        }
        else if (currentQuest >= 56) // J5
        {
            rt.anchoredPosition = new Vector2(510, -247);
        }
        else if (currentQuest >= 53) // L5 
        {
            rt.anchoredPosition = new Vector2(425, -440);
        }
        else if (currentQuest >= 47) // H5
        {
            rt.anchoredPosition = new Vector2(417, -416);
        }
        else if (currentQuest >= 42) // H5 Partie 1
        {
            rt.anchoredPosition = new Vector2(417, -150);
        }
        else if (currentQuest >= 37) // G5
        {
            rt.anchoredPosition = new Vector2(382, -260);
        }
        else if (currentQuest >= 35) // H2
        {
            rt.anchoredPosition = new Vector2(417, -150);
        }
        else if (currentQuest >= 31) // F5
        {
            rt.anchoredPosition = new Vector2(417, -300);
        }
        else if (currentQuest >= 26) // E5
        {
            rt.anchoredPosition = new Vector2(417, -410);
        }
        else if (currentQuest >= 11) // C5
        {
            rt.anchoredPosition = new Vector2(475, -480);
        }
        else if (currentQuest >= 5) // B6
        {
            rt.anchoredPosition = new Vector2(565, -480);
        }
        else // B7
        {
            rt.anchoredPosition = new Vector2(720, -480);
        }


    }

    public void unselectAllFlag()
    {
        flagManager.unselectAll();
    }

    /// <summary>
    /// Stores the quest number in questSelected before the detail window fills itself for that
    /// quest.
    /// </summary>
    public void loadQuestInfo(Quest quest)
    {
        QuestDetailWindow q = questDetail;
        q.gameObject.SetActive(true);
        q.gameObject.SetActive(true);
        this.questSelected = quest.number;
        q.loadForQuest(quest);
    }

    public void launchIndividualEpilogues()
    {
        // Showing the end-of-game container is all this method does.
        endOfTheGameContainer.gameObject.SetActive(true);
    }

    /// <summary>
    /// The mobile layout enlarges the quest detail window and dialog modal to 1.2x and shifts them.
    /// setCampaignDefaultPosition sets 0.9x and 1x with the desktop offsets, and Start calls
    /// exactly one of the two.
    /// </summary>
    public void adaptCampaignForMobile()
    {
        questDetail.GetComponent<RectTransform>().transform.localScale = new Vector2(1.2f, 1.2f);
        questDetail.GetComponent<RectTransform>().anchoredPosition = new Vector2(180, 20);

        dialogModal.GetComponent<RectTransform>().transform.localScale = new Vector2(1.2f, 1.2f);
        dialogModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 61);
    }

    public void setCampaignDefaultPosition()
    {
        questDetail.GetComponent<RectTransform>().transform.localScale = new Vector2(0.9f, 0.9f);
        questDetail.GetComponent<RectTransform>().anchoredPosition = new Vector2(150, 20);

        dialogModal.GetComponent<RectTransform>().transform.localScale = new Vector2(1f, 1f);
        dialogModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 51);
    }
}
