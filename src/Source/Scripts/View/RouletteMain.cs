/*
 * Runs the gambling roulette scene. Start registers the scene on PlayerModel, derives from the
 * player's current theme how many bet levels are open, and unlocks that many buttons with their
 * prices. Bet deducts the price, rolls against the rate table for the chosen level, stores the
 * outcome and starts the spin animation. ShowResult then turns the stored outcome and the static
 * selectedBetLevel into a reward: gold, blueprints, resources, an item, a pirate item, a skin, or
 * a generated pirate dungeon that loads the exploration scene. Bet must run before ShowResult,
 * because ShowResult reads only what Bet stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RouletteMain : SceneWithBack
{

    #region attributes

    /// <summary>
    /// Price per bet level, indexed by level; it needs at least as many entries as
    /// numberOfAvailableBetLevel.
    /// </summary>
    public List<int> betPriceList;

    public RouletteAnimation rouletteAnimation;

    public GameObject infoContainer;

    public List<RouletteButton> rouletteButtonList;

    public RouletteResultModal rouletteResultModal;

    public GameObject nothingResultModal;

    /// <summary>
    /// Outcome of the last roll, set in Bet and read by ShowResult.
    /// </summary>
    private RouletteResultType selectedType;

    /// <summary>
    /// Static, so it keeps the last bet level chosen even after the scene object is gone;
    /// ShowResult and ThemeCorrespondingToSelectedBetLevel read it.
    /// </summary>
    public static int selectedBetLevel;

    // available bet level depends on theme
    private int numberOfAvailableBetLevel = 3;


    #endregion

    #region public methods

    // Use this for initialization
    void Start()
    {
		PlayerModel.Instance.currentScene = "RouletteScene";
		PlayerModel.Instance.rouletteScene = this;

		if(!MusicManager.doesCurrentMusicIsType(MusicType.MENU) && MusicHelper.Instance != null){
			MusicHelper.Instance.playWithLoop(MusicManager.generateMusic(MusicType.MENU));
		}


		// at the beginning there is only one type of bet (stable and beggar)
		// at the end of karyn content, there's 2 bets (craftsman)
		// at the end of orrin content, there's 3 fold
		switch (PlayerModel.Instance.player.getCurrentTheme()) {
			// Themes 1 and 2 open one level, theme 3 opens two and theme 4 opens three; any other
			// theme keeps the field's initial value of 3.
			case 1:
				numberOfAvailableBetLevel = 1;
				break;
			case 2:
				numberOfAvailableBetLevel = 1;
				break;
			case 3:
				numberOfAvailableBetLevel = 2;
				break;
			case 4:
				numberOfAvailableBetLevel = 3;
				break;
			default:
				break;
		}

        // Only logs; RefreshGamblingButtons and GetBetPrice still index betPriceList up to
        // numberOfAvailableBetLevel - 1.
        if (betPriceList.Count < numberOfAvailableBetLevel)
        {
            Debug.LogError("Incorrect betPriceList value");
        }

        RefreshGamblingButtons();

    }

    /// <summary>
    /// Unlocks the first numberOfAvailableBetLevel buttons and gives each its price and level
    /// index; buttons past that count are left as they are.
    /// </summary>
    public void RefreshGamblingButtons()
    {
        for(int i = 0; i < numberOfAvailableBetLevel; i++)
        {
            rouletteButtonList.ElementAt(i).isLocked = false;
            rouletteButtonList.ElementAt(i).LoadButtonForPrice(GetBetPrice(i), i);
        }


    }
   
	
	// Update is called once per frame
	void Update () {
	
	}


    public void DisplayInformation(string information, float delay)
    {
        infoContainer.GetComponent<InfoContainer>().showInfoDuring(information, delay);
    }

    /// <summary>
    /// Returns the price for a bet level that is open under the current theme, or 9999 with a
    /// logged error otherwise. Example: with theme 3 (two levels) betLevel 2 matches no loop index,
    /// price stays -1 and 9999 is returned.
    /// </summary>
    public int GetBetPrice(int betLevel)
    {
        int price = -1;

        for(int i = 0; i < numberOfAvailableBetLevel; i++)
        {
            if(betLevel == i)
            {
                price = betPriceList[i];
            }
        }


        if (price == -1)
        {
            Debug.LogError("Bet level not supported");
            return 9999;
        }
        else
        {
            return price;
        }

    }

    /// <summary>
    /// Takes the price from the player's gold before the roll; it does not compare the price with
    /// GetBetPrice.
    /// </summary>
    public void Bet(int price, int betLevel = 0)
    {
        Debug.Log("price : " + price + " / betLevel : " + betLevel);

		PlayerModel.Instance.player.gold -= price;

        List<RouletteRate> rouletteRateList = RouletteLD.getRouletteRateFor(betLevel);
        selectedBetLevel = betLevel;

        // The integer overload of Random.Range excludes its maximum, so the roll is 0 to 100
        // inclusive.
        int randomDiceValue = UnityEngine.Random.Range(0, 101);

        // Walks the rates as cumulative bands. Example: rates 50, 30, 20 give bands up to 50, 80
        // and 100; a roll of 65 passes 50 and stops at 80, picking the second type. A roll of
        // exactly 50 picks the first, because the test is <=.
        int accumulatedRate = 0;

        foreach (RouletteRate rouletteRate in rouletteRateList)
        {
            accumulatedRate += rouletteRate.rate;
            // If the rates add up to less than the roll, no band matches and selectedType keeps
            // the value it had before this call.
            if (randomDiceValue <= accumulatedRate)
            {
                Debug.Log("Type selected : " + rouletteRate.type + " with a chance of " + rouletteRate.rate + "% dice value = " +randomDiceValue);
                selectedType = rouletteRate.type;
                break;
            }
        }

        

        rouletteAnimation.Spin(selectedType);

    }

    /// <summary>
    /// Turns selectedType and selectedBetLevel into a reward, first showing it in the result modal
    /// and then granting it. A bet level other than 0, 1 or 2 leaves every amount at 0.
    /// </summary>
    public void ShowResult()
    {
        switch (selectedType)
        {
            // NOTHING still pays a small amount of gold per level: 10, 150 or 1000.
            case RouletteResultType.NOTHING :

                int gold = 0;

                switch (RouletteMain.selectedBetLevel)
                {
                    case 0:
                        gold = 10;
                        break;

                    case 1:
                        gold = 150;
                        break;

                    case 2:
                        gold = 1000;
                        break;
                }

                this.ShowGoldResult(gold);

				PlayerService.addGold(gold);

                break;

            case RouletteResultType.GOLD:
                int gold2 = 0;

                switch (RouletteMain.selectedBetLevel)
                {
                    case 0:
                        gold2 = 150;
                        break;

                    case 1:
                        gold2 = 600;  
                        break;

                    case 2:
                        gold2 = 2200;
                        break;
                }

                this.ShowGoldResult(gold2);

				PlayerService.addGold(gold2);

                break;

            // 1058 is the item id passed to ShowBlueprintResult's drop, so the amount shown and
            // the amount added refer to the same item.
            case RouletteResultType.BLUEPRINTS:
                int blueprintNumber = 0;
                switch (RouletteMain.selectedBetLevel)
                {
                    case 0:
                        blueprintNumber = 5;
                        break;

                    case 1:
                        blueprintNumber = 15;
                        break;

                    case 2:
                        blueprintNumber = 30;
                        break;
                }

                this.ShowBlueprintResult(blueprintNumber);

				InventoryService.AddNumberOfItem(1058, blueprintNumber);

                break;

            // Each level has an item-level range. The lower bound is the minimum for the level's
            // theme, and the upper bound is the item level at the last quest of that theme, or at
            // the current quest when the player is still inside that theme (level 1) or at level
            // 2.
            case RouletteResultType.RESOURCES:

                int resourceNumber = 0;
                int minLevel = 0;
                int maxLevel = 0;

                switch (selectedBetLevel)
                {
                    case 0:
                        resourceNumber = 2;
                        minLevel = GamblingUtils.getLevelMinForTheme(1); 
                        maxLevel = PlayerModel.Instance.player.getItemLevel(DRUtils.getNumberOfQuestPerTheme(1) + DRUtils.getNumberOfQuestPerTheme(2));
                        break;

                    case 1:
                        resourceNumber = 5;
                        minLevel = GamblingUtils.getLevelMinForTheme(3);
                        // Only while the player is in theme 3 is the cap taken from the current
                        // quest; in any other theme it falls back to the quest count at the end of
                        // theme 3.
                        if (PlayerModel.Instance.player.getCurrentTheme() == 3)
                        {
                            maxLevel = PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber);
                        }
                        else
                        {
                            maxLevel = PlayerModel.Instance.player.getItemLevel(DRUtils.getNumberOfQuestPerTheme(1) + DRUtils.getNumberOfQuestPerTheme(2) + DRUtils.getNumberOfQuestPerTheme(3));
                        }
                        break;

                    case 2:
                        resourceNumber = 5;

                        minLevel = GamblingUtils.getLevelMinForTheme(4);
                  
                        maxLevel = PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber);
                        break;
                }

                this.ShowAndAddResourcesResult(resourceNumber, minLevel, maxLevel);
                break;

            // Uses the same level ranges as RESOURCES but grants a single non-heroic item.
            case RouletteResultType.ITEM:
                int minLevel2 = 0;
                int maxLevel2 = 0;

                switch (selectedBetLevel)
                {
                    case 0:
                        minLevel2 = GamblingUtils.getLevelMinForTheme(1);
                        maxLevel2 = PlayerModel.Instance.player.getItemLevel(DRUtils.getNumberOfQuestPerTheme(1) + DRUtils.getNumberOfQuestPerTheme(2));
                        break;

                    case 1:
                        minLevel2 = GamblingUtils.getLevelMinForTheme(3);
                        if (PlayerModel.Instance.player.getCurrentTheme() == 3)
                        {
                            maxLevel2 = PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber);
                        }
                        else
                        {
                            maxLevel2 = PlayerModel.Instance.player.getItemLevel(DRUtils.getNumberOfQuestPerTheme(1) + DRUtils.getNumberOfQuestPerTheme(2) + DRUtils.getNumberOfQuestPerTheme(3));
                        }
                        break;

                    case 2:
                        minLevel2 = GamblingUtils.getLevelMinForTheme(4);
                        maxLevel2 = PlayerModel.Instance.player.getItemLevel(PlayerModel.Instance.player.currentQuestNumber);
                        break;
                }

                this.ShowAndAddItemResult(minLevel2, maxLevel2);
                break;

            case RouletteResultType.PIRATE_ITEM:
                this.ShowAndAddPirateItemResult();
                break;

            // Picks the monster theme value handed to the dungeon generator and a threat cap of
            // twice a quest count. Example: if themes 1 and 2 had 10 and 12 quests and the player
            // were past theme 2, a level-0 fight would cap threat at (10 + 12) * 2 = 44; a player
            // still inside those themes uses twice the current quest id.
            case RouletteResultType.FIGHT:

                int selectedMonsterTheme = 0;
                int maxThreat = 0;

                switch (selectedBetLevel)
                {
                    case 0:
                        selectedMonsterTheme = -2;
                        if (PlayerModel.Instance.player.getCurrentTheme() > 2)
                        {
                            maxThreat = (DRUtils.getNumberOfQuestPerTheme(1) + DRUtils.getNumberOfQuestPerTheme(2)) * 2;
                        }
                        else
                        {
                            maxThreat = PlayerService.getCurrentQuestId() * 2;
                        }
                        break;

                    case 1:
                        selectedMonsterTheme = -3;
                        if (PlayerModel.Instance.player.getCurrentTheme() > 3)
                        {
                            maxThreat = (DRUtils.getNumberOfQuestPerTheme(1) + DRUtils.getNumberOfQuestPerTheme(2) + DRUtils.getNumberOfQuestPerTheme(3)) * 2;
                        }
                        else
                        {
                            maxThreat = PlayerService.getCurrentQuestId() * 2;
                        }
                        break;

                    case 2:

                        
						selectedMonsterTheme = -4;
                        maxThreat = PlayerService.getCurrentQuestId() * 2;
                        break;
                }
 
				SetUpAndLaunchPirateDungeon(selectedMonsterTheme, maxThreat);
                break;

            // Each bet level maps to a fixed character class id, 0, 2 or 4, whose third skin is
            // the prize.
            case RouletteResultType.SKIN:

                int character = 0;

                switch (selectedBetLevel)
                {
                    case 0:
                        character = 0;
                        break;

                    case 1:
                        character = 2;
                        break;

                    case 2:
                        character = 4;
                        break;
                }

                this.UnlockAndShowSkinResult(character);
                break;


        }

        
    }


    /// <summary>
    /// Fills the modal with the amount before activating it, so it opens already showing the value.
    /// </summary>
    public void ShowGoldResult(int goldValue)
    {
        rouletteResultModal.ShowGold(goldValue);
        rouletteResultModal.gameObject.SetActive(true);
    }

    public void ShowBlueprintResult(int BlueprintNumber)
    {
        Drop blueprintDrop = new Drop(1058, BlueprintNumber);

        List<Drop> dropList = new List<Drop>();
        dropList.Add(blueprintDrop);

        rouletteResultModal.ShowDrops(dropList);
        rouletteResultModal.gameObject.SetActive(true);
    }

    /// <summary>
    /// Chooses a resource within the level range, shows it, then adds the same id and count to the
    /// inventory.
    /// </summary>
    public void ShowAndAddResourcesResult(int resourceNumber, int minLevel, int maxLevel)
    {
        int selectedItemId = GamblingUtils.selectResource(minLevel, maxLevel);

        Drop resourceDrop = new Drop(selectedItemId, resourceNumber);

        List<Drop> dropList = new List<Drop>();
        dropList.Add(resourceDrop);

        rouletteResultModal.ShowDrops(dropList);
        rouletteResultModal.gameObject.SetActive(true);

        InventoryService.AddNumberOfItem(selectedItemId, resourceNumber);
    }

    /// <summary>
    /// Shows and grants exactly one item picked within the level range.
    /// </summary>
    public void ShowAndAddItemResult(int minLevel, int maxLevel)
    {
        int selectedItemId = GamblingUtils.selectNonHeroicItem(minLevel, maxLevel);

        Drop itemDrop = new Drop(selectedItemId, 1);

        List<Drop> dropList = new List<Drop>();
        dropList.Add(itemDrop);

        rouletteResultModal.ShowDrops(dropList);
        rouletteResultModal.gameObject.SetActive(true);

        InventoryService.AddItem(selectedItemId);
    }

    public void ShowAndAddPirateItemResult()
    {
        int selectedItemId = GamblingUtils.selectPirateItem();

        Drop itemDrop = new Drop(selectedItemId, 1);

        List<Drop> dropList = new List<Drop>();
        dropList.Add(itemDrop);

        rouletteResultModal.ShowDrops(dropList);
        rouletteResultModal.gameObject.SetActive(true);

        InventoryService.AddItem(selectedItemId);
    }

	/// <summary>
	/// Builds a small dungeon with at most five rooms and one trap, regenerating while the
	/// validator rejects it, up to MAX_DUNGEON_CREATION_TRIES extra attempts. The loop can stop on
	/// the try limit, so validity is checked again before launching; an invalid dungeon shows a
	/// technical-error message and the scene does not change.
	/// </summary>
	public void SetUpAndLaunchPirateDungeon(int selectedMonsterTheme, int maxThreat)
    {
        Debug.Log("Set up pirate dungeon with selectedMonsterTheme : " + selectedMonsterTheme + " and maxThreat : " + maxThreat);

		DungeonGenerator generator = new DungeonGenerator(new ManorLevel{
			buildingLevel = 1,
			maxRooms = 5,
            maxThreat = maxThreat,		
			maxTrap = 1
		}, selectedMonsterTheme, 1);


        Dungeon dungeon = generator.GeneratePirateDungeon();
        dungeon.trapLevel = 1;

        int dungeonCreationTries = 0;
        while (!DungeonValidator.isDungeonValid(dungeon, false) && dungeonCreationTries < MAX_DUNGEON_CREATION_TRIES)
        {
            dungeon = generator.GeneratePirateDungeon();

            dungeonCreationTries++;
        }

        Debug.Log("Dungeon valid in " + dungeonCreationTries + " tries");

        // The theme is set after generation and validation, so every candidate is validated before
        // theme 5 is applied.
        dungeon.theme = 5;
        Debug.Log("launch with theme : " + dungeon.theme);

        if (DungeonValidator.isDungeonValid(dungeon, false))
        {
            // The instance is created before the type is set to PIRATE, and both happen before the
            // scene load.
            DungeonModel.Instance.createDungeonInstance(dungeon);
            DungeonModel.Instance.dungeonType = DungeonType.PIRATE;

            SceneTransition.LoadScene("ExplorationScene");
        }
        else
        {
            Debug.LogError("Can't create it");
            DisplayInformation(Strings.Get("TECHNICAL_ERROR"), 0.1f);
        }

    }

    /// <summary>
    /// Three cases: a skin not yet owned is unlocked and shown as new; an owned skin with the
    /// pirate theme already unlocked shows the theme panel instead and returns early; an owned skin
    /// without it is shown flagged as already unlocked.
    /// </summary>
    public void UnlockAndShowSkinResult(int character)
    {
        string productId = GetProductId(character);

        Debug.Log("productID : " + productId);

        bool alreadyUnlockedSkin = PlayerModel.Instance.player.GetSkinManager().HasUnlockSkin(productId);
        Debug.Log("alreadyUnlockedSkin : " + alreadyUnlockedSkin);

        if (!alreadyUnlockedSkin)
        {
            PlayerModel.Instance.player.GetSkinManager().UnlockSkin(productId);
        }
        else if (PlayerModel.Instance.player.pirateThemeUnlocked)
        {
            rouletteResultModal.ShowTheme();
            rouletteResultModal.gameObject.SetActive(true);
            return;
        }

        rouletteResultModal.ShowSkin(character, alreadyUnlockedSkin);
        rouletteResultModal.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the skin product id from a throwaway Warrior given the class id: the lowercased class
    /// name plus "_skin_3", so a class named "Rogue" would give "rogue_skin_3".
    /// </summary>
    public string GetProductId(int character)
    {
        Warrior warrior = new Warrior();
        warrior.classeId = character;

        return warrior.getClasse().name.ToLower() + "_skin_" + 3;
    }

    /// <summary>
    /// Level 0 maps to theme 1 while the current quest id is below theme 1's quest count, otherwise
    /// to theme 2; levels 1 and 2 map to themes 3 and 4; any other level logs an error and returns
    /// -1.
    /// </summary>
    public int ThemeCorrespondingToSelectedBetLevel()
    {
        switch(RouletteMain.selectedBetLevel)
        {
            case 0:
                if(PlayerService.getCurrentQuestId() < DRUtils.getNumberOfQuestPerTheme(1))
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
   
            case 1:
                return 3;

            case 2:
                return 4;
        }

        Debug.LogError("BET LEVEL NOT SUPPORTED");
        return -1;
    }

    #endregion

    /// <summary>
    /// Number of extra generation attempts after the first, so a pirate dungeon gets at most four
    /// tries.
    /// </summary>
    static int MAX_DUNGEON_CREATION_TRIES = 3;
}
