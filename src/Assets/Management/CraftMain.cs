/*
 * Drives the workshop crafting scene. A crafter tab, or a filter dropdown on mobile, decides which
 * recipes load in the left list. Selecting a recipe fills the detail and ingredient panels and
 * enables the craft button only when CraftService reports it can be crafted. craft() performs the
 * craft, refreshes the crafter XP bar and pushes platform stats. selectedJobId, crafter and
 * selectedRecipe are shared by these paths, and updateTitle recomputes level and slider state
 * whenever the crafter changes. Update steps the slider toward targetValue; LateUpdate maps the
 * bumpers to tab changes and the right stick to list scrolling.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using InControl;
using System.Linq;

public class CraftMain : SceneWithBack
{

    public SpriteImageCaching imageCaching;

    /* Title */
    public Text crafterTitle;

    /* XP */
    public Slider xpSlider;
    public Text xpText;

    /* Left recipe part */
    public RecipesContainer recipesContainer;

    /* Modal */
    public CraftSuccessModal craftSuccessModal;

    /* Button to craft the current selection */
    public Button craftButton;

    /* Right part */
    public ItemDetail craftItemDetail;
    public CraftItemsContainer craftItemsContainer;

    /* Icon */
    public List<Image> imageOfCrafterList;

    /* All Text */
    public Text allText;

    /* Filter */
    public GameObject dropdownContainer;
    public Dropdown filterDropdown;
    public CrafterFilter crafterFilter;

    /// <summary>
    /// While true, Update moves xpSlider one unit per frame toward targetValue; updateTitle and
    /// craft turn it on.
    /// </summary>
    public bool animSlider = false;
    /// <summary>
    /// Starts at -1 so the first loadLeftPartByJob(0, false) in Start is not skipped by its
    /// same-job check.
    /// </summary>
    private int selectedJobId = -1;
    public float targetValue = 0;
    /// <summary>
    /// Crafter level as last read by updateTitle; Update compares it with the workshop's level to
    /// detect a level-up.
    /// </summary>
    public int currentLvl = 0;

    public Crafter crafter;
    private Recipe selectedRecipe = null;


    /// <summary>
    /// Totals are read from platform stats in Start and incremented in craft. Each SetGameStat call
    /// sends the new absolute total, not a delta.
    /// </summary>
    public int craftAchievementCount = 0;
    public int craftPotionAchievementCount = 0;
    public SelectedRecipeContainer selectedRecipeContainer;
	public Text characterDialog;

    // Use this for initialization
    void Start()
    {
        PlayerModel.Instance.currentScene = "CraftScene";
        PlayerModel.Instance.craftMain = this;

        imageCaching = new SpriteImageCaching();

        // Loads the first crafter's recipes and sets crafter, which updateTitle needs before any
        // recipe is chosen.
        loadLeftPartByJob(0, false);

        craftItemDetail.clean();

		PlatformIntegrationManager.Instance.checkStatutIsUp ();
        PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut();

        // Stat reads are asynchronous: the callbacks fill in the counters, and failures are only
        // logged.
        PlatformIntegrationManager.Instance.platformService.GetGameStat("CRAFT", new GetGameStatCallback((int value) =>
        {
            craftAchievementCount = value;
        }, delegate (string msg)
        {
            Debug.Log("Error : " + msg);
        }));

        PlatformIntegrationManager.Instance.platformService.GetGameStat("CRAFT_POTION", new GetGameStatCallback((int value) =>
        {
            craftPotionAchievementCount = value;
        }, delegate (string msg)
        {
            Debug.Log("Error : " + msg);
        }));
		
		characterDialog.text = Strings.Get("CRAFT_TEXT_NO_RECIPE_SELECTED");


        // Only the mobile layout uses the filter dropdown; on desktop it is hidden and crafters
        // change through the bumpers.
        if (DevUtils.isMobile())
        {
            adaptCraftForMobile();
            dropdownContainer.SetActive(true);
            loadFilterList();
        }
        else
        {
            setCraftDefaultPosition();
            dropdownContainer.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the level is unchanged, the slider climbs by 1 per frame up to targetValue. If the
        // workshop reports a level other than currentLvl, the bar fills to its max first. Then the
        // max is reset for the new level, currentLvl is updated, and updateTitle recomputes value
        // and target.
        if (animSlider && crafter != null)
        {
            if (currentLvl == PlayerModel.Instance.workshop.getCrafterLevelForCrafterId(crafter.id).level)
            {
                if (xpSlider.value < targetValue) // Temp animation for xp
                {
                    xpSlider.value += 1;
                }
                else
                {
                    animSlider = false;
                }
            }
            else
            {
                if (xpSlider.value / xpSlider.maxValue < 1)
                {
                    xpSlider.value += 1;
                }
                else
                {
                    xpSlider.maxValue = ExpCalculator.getCrafterExpForLevel(PlayerModel.Instance.workshop.getCrafterLevelForCrafterId(crafter.id).level);
                    currentLvl = PlayerModel.Instance.workshop.getCrafterLevelForCrafterId(crafter.id).level;
                    updateTitle();
                }

            }

            xpText.text = xpSlider.value + " / " + xpSlider.maxValue;
        }

        if (Time.frameCount % 60 == 0)
        {
            GC.Collect();
        }

    }

    protected void LateUpdate()
    {
        // BaseLateUpdate
        base.LateUpdate();

        // While a focused popup is open, bumper and scroll input are ignored.
        if (RaycastDetector.isAnyPopupWithFocusOpened())
        {
            return;
        }

        if (PlayerBindings.Instance.bindings.leftBumper.WasPressed)
        {
            selectPreviousJob();
        }

        if (PlayerBindings.Instance.bindings.rightBumper.WasPressed)
        {
            selectNextJob();
        }

        if (PlayerBindings.Instance.bindings.rightMove.Up.IsPressed)
        {
            scrollUp();
           
        }

        if (PlayerBindings.Instance.bindings.rightMove.Down.IsPressed)
        {
            scrollDown();
       
        }

    }




    /// <summary>
    /// Moves the recipe list 10 units on y per call, clamped to [0, scrollMaxValue]; scrollDown
    /// mirrors it with a floor of 0. E.g. from scrollMaxValue - 4, scrollUp lands exactly on
    /// scrollMaxValue.
    /// </summary>
    public void scrollUp() {
        float newx = recipesContainer.GetComponent<RectTransform>().anchoredPosition.y;

        newx += 10;

        if (newx > recipesContainer.scrollMaxValue) newx = recipesContainer.scrollMaxValue;
        recipesContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(recipesContainer.GetComponent<RectTransform>().anchoredPosition.x, newx);
    }

    public void scrollDown()
    {
        float newx = recipesContainer.GetComponent<RectTransform>().anchoredPosition.y;

        newx -= 10;

        if (newx < 0) newx = 0;
        recipesContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(recipesContainer.GetComponent<RectTransform>().anchoredPosition.x, newx);
    }

    /// <summary>
    /// On mobile the success modal is scaled to 1.3x and centered; the default layout keeps 1x, 25
    /// units up.
    /// </summary>
    public void adaptCraftForMobile()
    {
        craftSuccessModal.GetComponent<RectTransform>().transform.localScale = new Vector2(1.3f, 1.3f);
        craftSuccessModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    public void setCraftDefaultPosition()
    {
        craftSuccessModal.GetComponent<RectTransform>().transform.localScale = new Vector2(1, 1);
        craftSuccessModal.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
    }

    /// <summary>
    /// Reloads the current job; forced bypasses the same-job skip in loadLeftPartByJob.
    /// </summary>
    public void reloadRecipes(bool forced)
    {
        loadLeftPartByJob(selectedJobId, forced);
    }

    /// <summary>
    /// Unforced overload, so choosing the job already shown does nothing.
    /// </summary>
    public void loadLeftPartByJob(int crafterId)
    {
        this.loadLeftPartByJob(crafterId, false);
    }

    /// <summary>
    /// Fills the dropdown with eight options: crafters 0 to 6, then ALL at 7, matching
    /// OnFilterChanged. The option text comes already localized from getCrafterFilterName.
    /// </summary>
    public void loadFilterList()
    {
        List<string> items = new List<string>();
        List<Dropdown.OptionData> listenerData = new List<Dropdown.OptionData>();
        for (int i = 0; i < 8; i++)
        {
            string string1 = getCrafterFilterName(i);
            items.Add(Strings.Get(string1));
            listenerData.Add(new Dropdown.OptionData(string1));
        }
        
        filterDropdown.options.Clear();

        foreach (Dropdown.OptionData option in listenerData)
        {
            filterDropdown.options.Add(option);
        }

        // The value is set to 1 before the listener is attached and back to 0 after it. Dropdown
        // then sees a real change and fires onValueChanged, which loads crafter 0 through
        // OnFilterChanged.
        filterDropdown.value = 1;

        filterDropdown.onValueChanged.AddListener(delegate {
            OnFilterChanged(filterDropdown.value);
        });

        filterDropdown.value = 0;

    }

    public void OnFilterChanged(int index)
    {
        // Indexes 0 to 6 are crafter ids that are loaded after the switch; 7 selects ALL and loads
        // job 99. Any other index changes nothing.
        switch(index)
        {
            case 0 :
                crafterFilter = CrafterFilter.BLACKSMITH;
                break;
            case 1 :
                crafterFilter = CrafterFilter.METALWORKER;
                break;
            case 2 :
                crafterFilter = CrafterFilter.SHOEMAKER;
                break;
            case 3 :
                crafterFilter = CrafterFilter.CARPENTER;
                break;
            case 4:
                crafterFilter = CrafterFilter.JEWELER;
                break;
            case 5:
                crafterFilter = CrafterFilter.ALCHEMIST;
                break;
            case 6:
                crafterFilter = CrafterFilter.ENCHANTER;
                break;
            case 7:
                crafterFilter = CrafterFilter.ALL;
                this.loadLeftPartByJob(99);
                break;
        }

        if(index <= 6)
        {
            this.loadLeftPartByJob(index);
        }
    }

    public string getCrafterFilterName(int code)
    {
        switch(code)
        {
            case 0:
                return Strings.Get("BLACKSMITH");
            case 1:
                return Strings.Get("METALWORKER");
            case 2:
                return Strings.Get("SHOEMAKER");
            case 3:
                return Strings.Get("CARPENTER");
            case 4:
                return Strings.Get("JEWELER");
            case 5:
                return Strings.Get("ALCHEMIST");
            case 6:
                return Strings.Get("ENCHANTER");
            case 7:
                return Strings.Get("ALL");
            // Unknown codes are logged and fall back to the BLACKSMITH label.
            default :
                Debug.Log("code not found : " + code);
                return Strings.Get("BLACKSMITH");
                
        }
    }

    /// <summary>
    /// Tab order is 0, 3, 1, 2, 4, 5, 6, 7 and then back to 0; e.g. from 7 the increment gives 8,
    /// which wraps to 0. Each move reloads with forced set, so the reload always runs.
    /// </summary>
    public void selectNextJob()
    {
        if (selectedJobId == 0)
        {
            selectedJobId = 3;
        }
        else if(selectedJobId == 3)
        {
            selectedJobId = 1;
        }
        else if(selectedJobId == 2)
        {
            selectedJobId = 4;
        }
        else
        {
            selectedJobId++;
        }

        if (selectedJobId > 7)
        {
            selectedJobId = 0;
        }

        loadLeftPartByJob(selectedJobId, true);
    }

    /// <summary>
    /// Walks the same cycle backward: 0 decrements to -1 and wraps to 7, 4 goes to 2, and 1 goes to
    /// 3.
    /// </summary>
    public void selectPreviousJob()
    {
        if (selectedJobId == 3)
        {
            selectedJobId = 0;
        }
        else if (selectedJobId == 1)
        {
            selectedJobId = 3;
        }
        else if(selectedJobId == 4)
        {
            selectedJobId = 2;
        }
        else
        {
            selectedJobId--;
        }
       
        if (selectedJobId < 0)
        {
            selectedJobId = 7;
        }

        loadLeftPartByJob(selectedJobId, true);
    }

    public void loadLeftPartByJob(int crafterId, bool forced)
    {
        // Reselecting the job already shown is ignored unless forced.
        if(selectedJobId == crafterId && !forced)
        {
            return;
        }

        selectedJobId = crafterId;

        // All crafter icons are dimmed to half alpha before the chosen one is brightened.
        foreach (Image img in imageOfCrafterList)
        {
            img.color = new Color(1f, 1f, 1f, 0.5f);
        }
        // Job 99, or an id equal to crafterList.Count, takes the ALL path. That path brightens the
        // ALL label and leaves crafter at its previous value, which updateTitle then shows.
        if (crafterId != 99 && crafterId != GameModel.Instance.crafterList.Count)
        {
            imageOfCrafterList.ElementAt(crafterId).color = new Color(1f, 1f, 1f, 1f);
            crafter = GameModel.Instance.crafterList[crafterId];
        }
        else
        {
            allText.color = new Color(1f, 1f, 1f, 1f);
        }
		
		
        // The craft button stays disabled until a recipe is selected and passes
        // CraftService.canCraft.
        craftButton.interactable = false;
        // Update Title
        updateTitle();

        // Load recipes
        recipesContainer.loadRecipesByJob(crafterId);
    }

    private void updateTitle()
    {
        CrafterLevel crafterLvl = PlayerModel.Instance.workshop.getCrafterLevelForCrafterId(crafter.id);

        // Temp
        currentLvl = crafterLvl.level;

        if (currentLvl == 1)
        {
            xpSlider.minValue = 0f;
        }
        else
        {
            xpSlider.minValue = xpSlider.minValue = crafterLvl.exp - ExpCalculator.getExpForLevel(currentLvl - 1);
        }

        // The slider shows XP within the current level: value is exp minus the previous level's
        // threshold, and max is the span between the two thresholds. E.g. with thresholds of 100
        // for level 2 and 200 for level 3, and exp 130 at level 3, value and targetValue are 30
        // out of a max of 100.
        int expLevelBefore = ExpCalculator.getCrafterExpForLevel(currentLvl - 1);
        int expBetweenLevel = crafterLvl.exp - expLevelBefore;

        xpSlider.minValue = 0;
        xpSlider.value = expBetweenLevel;
        xpSlider.maxValue = ExpCalculator.getCrafterExpForLevel(currentLvl) - expLevelBefore;
        targetValue = (int)expBetweenLevel;

        // Builds a title of the form "<crafter name> - <LEVEL> N", with the name and the LEVEL
        // label both localized.
        crafterTitle.text = Strings.Get(crafter.name) + " - " + Strings.Get("LEVEL") + " " + currentLvl;
        animSlider = true;
    }

    public void craft()
    {
        // Nothing happens until a recipe has been selected through selectForCrafting.
        if (selectedRecipe == null)
        {
            Debug.Log("no recipe found");
            return;
        }

        Recipe recette = selectedRecipe;

        CraftService.realiseCraft(recette);

        targetValue = PlayerModel.Instance.workshop.getCrafterLevelForCrafterId(crafter.id).exp;
        animSlider = true;


        // The success modal gets the crafted item and is flagged for refresh, and the button stays
        // off until resources are checked again.
        this.craftSuccessModal.gameObject.SetActive(true);
        this.craftSuccessModal.craftItem = GameModel.Instance.getItem((int)recette.craftResult.itemId);
        this.craftSuccessModal.refreshed = false;

        craftButton.interactable = false;

       
        SoundHelper.Instance.play("craft");
        // Rereads the workshop level and XP after the craft, which resets value and targetValue
        // within the current level.
        updateTitle();

        // Check for achievement BUILD_VAMPIRIC_DAGGER
        PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut();

        if ((int)recette.craftResult.itemId == 72) //BlackFang == Vampiric Dagger
        {
            PlatformIntegrationManager.Instance.platformService.SetGameStat("BUILD_VAMPIRIC_DAGGER", 1, new SetGameStatCallback((int stats) =>
            {
                Debug.Log("BUILD_VAMPIRIC_DAGGER : " + stats);
            }, delegate (string msg)
            {
                Debug.Log("Error : " + msg);
            }));

        }


        craftAchievementCount++;

        // The local counter is sent as the new CRAFT total; only failures are logged.
        PlatformIntegrationManager.Instance.platformService.SetGameStat("CRAFT", craftAchievementCount, new SetGameStatCallback((int stats) =>
        {
        }, delegate (string msg)
        {
            Debug.Log("Error : " + msg);
        }));

        // Check for CRAFT_POTION achievement
        Item craftedItem = GameModel.Instance.getItem((int)recette.craftResult.itemId);

        // Items of type 1 also advance the CRAFT_POTION counter and stat.
        if(craftedItem.type == 1)
        {
            craftPotionAchievementCount++;

            PlatformIntegrationManager.Instance.platformService.SetGameStat("CRAFT_POTION", craftPotionAchievementCount, new SetGameStatCallback((int stats) =>
            {
            }, delegate (string msg)
            {
                Debug.Log("Error : " + msg);
            }));

        }

            // Reselect for refresh information
            selectForCrafting(selectedRecipe);

            // Reselecting the recipe after the craft refreshes ingredient counts and the button
            // for the spent materials. The dialog text it sets is then replaced here with an
            // after-craft message chosen by whether another craft is possible.
            if (CraftService.canCraft(recette))
            {
                characterDialog.text = Strings.Get("CRAFT_ENOUGH_RESOURCES_AFTER_CRAFT");
            }
            else
            {
                characterDialog.text = Strings.Get("CRAFT_NOT_ENOUGH_RESOURCES_AFTER_CRAFT");
            }
    }

    public void selectForCrafting(Recipe recipe)
    {
        // A null recipe leaves selectedRecipe unchanged.
        if (recipe != null)
        {
            selectedRecipe = recipe;
        }

        selectedRecipeContainer.loadRecipe(recipe);
        // crafter is taken from the recipe, not the tab, so under ALL the title and XP bar follow
        // the recipe's own crafter.
        crafter = CraftService.getCrafterForRecipe(selectedRecipe);

        updateTitle();

        Item craftedItem = GameModel.Instance.getItem((int)recipe.craftResult.itemId);

        craftItemDetail.loadForItem(craftedItem, ItemInScene.CRAFT , null);

        craftItemsContainer.loadItemsByRecipe(recipe);

        // The button is reached through the instance Start registered in PlayerModel. Whether it
        // is enabled, and which dialog message shows, both follow CraftService.canCraft.
        if (PlayerModel.Instance.craftMain.craftButton != null )
        {
            // Check if we have enough material to make craft
            if (CraftService.canCraft(recipe))
            {
                PlayerModel.Instance.craftMain.craftButton.interactable = true;

                characterDialog.text = Strings.Get("CRAFT_TEXT_RECIPE_SELECTED_ENOUGH_RESOURCES");
            }
            else
            {
                PlayerModel.Instance.craftMain.craftButton.interactable = false;

                characterDialog.text = Strings.Get("CRAFT_TEXT_RECIPE_SELECTED_NOT_ENOUGH_RESOURCES");
            }
        }
    }
}
