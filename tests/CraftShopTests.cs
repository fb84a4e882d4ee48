// Craft, shop and roulette, each played through the host on a save past quest 4.
using System.IO;
using Xunit;

/// <summary>
/// Each test seeds a save with Save, plays it through HostRun with a script of newline-separated
/// commands, then checks the text the run printed and the JSON files it left in the data directory.
/// </summary>
public class CraftShopTests
{
    /// <summary>
    /// Builds a save by string replacement on the default files: gold, quest number, quests 2 and 4
    /// finished, and a fixed shop of items 15, 1 and 10000 with needRefreshShop false so the shop
    /// keeps that list. Each Replace needs the exact default text; if the text differs, nothing
    /// changes and the test runs on the default value.
    /// </summary>
    static string Save(int gold = 5000, string inventory = "{\"itemId\":3,\"number\":4},{\"itemId\":1,\"number\":1},{\"itemId\":14,\"number\":3},{\"itemId\":1058,\"number\":12}", int quest = 5)
    {
        string dir = HostRun.NewDataDir();
        // A run with only quit writes the default save files that the replacements below edit.
        HostRun.Run(dir, "quit\n");
        string player = Path.Combine(dir, "player.json"), stock = Path.Combine(dir, "inventory.json");
        File.WriteAllText(player, File.ReadAllText(player).Replace("\"gold\":100", "\"gold\":" + gold).Replace("\"currentQuestNumber\":0", "\"currentQuestNumber\":" + quest)
            .Replace("\"questFinishedList\":[]", "\"questFinishedList\":[{\"questId\":2},{\"questId\":4}]")
            .Replace("\"itemsInShopList\":[],\"needRefreshShop\":true", "\"itemsInShopList\":[{\"item_id\":15},{\"item_id\":1},{\"item_id\":10000}],\"needRefreshShop\":false"));
        // Every "[]" in inventory.json is replaced, not only the item list's.
        File.WriteAllText(stock, File.ReadAllText(stock).Replace("[]", "[" + inventory + "]"));
        return dir;
    }

    static string Saved(string dir, string file) { return File.ReadAllText(Path.Combine(dir, file)); }

    [Fact]
    public void ACrafterIsChosenAndARecipeCraftedFromTheInventory()
    {
        string dir = Save();
        // Two texts dumps bracket selectNextJob, giving the Alchemist then the Enchanter title;
        // the filter and the first recipe are then chosen and crafted.
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CraftScene\nclick CraftMain.loadLeftPartByJob 5\ntexts\nclick CraftMain.selectNextJob\ntexts\n" +
            "click CraftMain.OnFilterChanged 0\nclick RecipeObject#0.OnMouseUp\ntexts\nclick CraftMain.craft\ntexts\nclick CraftSuccessModal.dismissModal\nquit\n");
        Assert.Contains("crafterTitle: Alchemist - Level 1", output);
        Assert.Contains("crafterTitle: Enchanter - Level 1", output);
        // 4/3 reads as 4 of item 3 held against 3 needed; after crafting, item 3 falls from 4 to 1
        // and item 1 from 1 to 0, and one item 22 appears.
        Assert.Contains("craftItemObjectList0/text: 4/3", output);
        Assert.Contains("characterDialog: You can craft this item", output);
        Assert.Contains("craftSuccessModal/craftItemName: Iron sword", output);
        Assert.Contains("{\"itemId\":3,\"number\":1},{\"itemId\":1,\"number\":0}", Saved(dir, "inventory.json"));
        Assert.Contains("{\"itemId\":22,\"number\":1}", Saved(dir, "inventory.json"));
        Assert.Contains("{\"crafterId\":0,\"level\":1,\"exp\":16}", Saved(dir, "workshop.json"));
    }

    [Fact]
    public void ARecipeWhoseResourcesAreLackingIsRefused()
    {
        // Only 2 of item 3 against the recipe's 3, so the craft is refused and no item 22 is
        // written.
        string dir = Save(inventory: "{\"itemId\":3,\"number\":2}");
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CraftScene\nclick RecipeObject#0.OnMouseUp\ntexts\nclick CraftMain.craft\nquit\n");
        Assert.Contains("craftItemObjectList0/text: 2/3", output);
        Assert.Contains("characterDialog: Not enough resources", output);
        Assert.DoesNotContain("\"itemId\":22", Saved(dir, "inventory.json"));
    }

    [Fact]
    public void AnItemIsBoughtAndOthersSoldAtHalfTheirPrice()
    {
        string dir = Save(inventory: "{\"itemId\":14,\"number\":3}");
        string output = HostRun.Run(dir, "click Menus.OnButtonClick ShopScene\nclick ItemObject#1.OnMouseUp true\nclick ItemObject#1.OnMouseUp true\ntexts\n" +
            "click ItemObject#2.OnMouseUp true\nclick ItemObject#2.OnMouseUp true\nclick SellMultipleItemModal.SliderValueChangeCheck 2\nclick SellMultipleItemModal.SellMultipleItemConfirmed\ntexts\n" +
            "click ItemObject#2.OnMouseUp true\nclick ItemObject#2.OnMouseUp true\nquit\n");
        // Worked gold: 5000 − 2 for the item bought = 4998; two of item 14 sold through the slider
        // add 14 = 5012; one more sold adds 7 = 5019, and item 14 goes from 3 to 0.
        Assert.Contains("goldText: 4998", output);
        Assert.Contains("goldText: 5012", output);
        Assert.Contains("\"gold\":5019", Saved(dir, "player.json"));
        Assert.Contains("{\"itemId\":14,\"number\":0},{\"itemId\":1,\"number\":1}", Saved(dir, "inventory.json"));
    }

    [Fact]
    public void AnItemForSaleShowsItsDetailWhenHovered()
    {
        // The hover detail is read from the itemDetailContainer panel; the mobile panel's text
        // never appears in this run.
        string output = HostRun.Run(Save(), "click Menus.OnButtonClick ShopScene\nclick ItemObject#0.OnPointerEnter\ntexts\nquit\n");
        Assert.Contains("itemDetailContainer/itemDetail/content/itemName: Leather armor", output);
        Assert.DoesNotContain("mobileGlobalItemDetail", output);
    }

    [Fact]
    public void WithoutEnoughGoldNeitherABuyNorAGambleIsMade()
    {
        // 10 gold is below the 40 that the first gamble costs.
        string dir = Save(gold: 10);
        string output = HostRun.Run(dir, "click Menus.OnButtonClick ShopScene\nclick ItemObject#0.OnMouseUp true\nclick ItemObject#0.OnMouseUp true\ntexts\n" +
            "click ShopMain.showGambling\nclick GamblingButton#0.bet\ntexts\nquit\n");
        Assert.Contains("infoContainer/infoText: Not enough gold", output);
        Assert.DoesNotContain("gamblingResultModal/itemName", output);
        // The trailing comma keeps "gold":100 or any longer number from matching, so the gold must
        // be exactly 10.
        Assert.Contains("\"gold\":10,", Saved(dir, "player.json"));
    }

    [Fact]
    public void AGambleCostsGoldOrBlueprintsForARandomItem()
    {
        string dir = Save();
        string output = HostRun.Run(dir, "click Menus.OnButtonClick ShopScene\nclick ShopMain.showGambling\ntexts\nclick GamblingButton#0.bet\ntexts\n" +
            "click GamblingResultModal.dismissModal\nclick GamblingButtonBlueprint#0.betBlueprint\ntexts\nquit\n");
        // Gamble 0 costs 40 gold, so 5000 falls to 4960; the blueprint gamble costs 3 blueprints.
        Assert.Contains("gamblingButtonList0/priceText: 40", output);
        Assert.Contains("gamblingButtonBlueprintList0/priceText: 3", output);
        Assert.Contains("goldText: 4960", output);
        Assert.Contains("gamblingResultModal/itemName: ", output);
        Assert.Contains("blueprintsText: 9", output);
    }

    [Fact]
    public void EachBetLevelHasItsPriceAndTheWheelGivesAPrize()
    {
        // Quest 50 opens the higher bet levels: the third level's bet takes 5000 to 3500, a price
        // of 1500.
        string output = HostRun.Run(Save(quest: 50), "click Menus.OnButtonClick RouletteScene\nclick RouletteButton#2.LaunchBet\ntexts\nquit\n");
        Assert.Contains("rouletteButtonList1/priceText: 300", output);
        Assert.Contains("goldText: 3500", output);
        // at quest 5 only the first level is open: the second's button is locked and refuses the bet
        output = HostRun.Run(Save(), "click Menus.OnButtonClick RouletteScene\nclick RouletteButton#1.LaunchBet\nclick RouletteButton#0.LaunchBet\nframes 110\ntexts\nclick RouletteResultModal.dismissModal\nquit\n");
        Assert.Contains("error: RouletteButton#1.LaunchBet is not interactable", output);
        // The locked level prints no text of its own in the dump.
        Assert.DoesNotContain("rouletteButtonList1", output);
        // The wheel's result after 110 frames is either a won prize modal or a move to
        // ExplorationScene, so either passes; the output is the failure message.
        Assert.True(output.Contains("rouletteResultModal/title: You won") || output.Contains("scene ExplorationScene"), output);
    }

    [Fact]
    public void EveryGambleAndEveryInspectedElementFindAnItemAtEveryQuest()
    {
        // the roulette's resource and item prizes draw in the gamble's ranges for the theme
        InProcess.FreshPlayer();
        // One SecondaryEvent is reused, its type changed for each of the three kinds checked.
        SecondaryEvent inspected = new SecondaryEvent();
        for (int quest = 0; quest < GameModel.Instance.GetQuestList().Count; quest++)
        {
            // The quest number is set directly for each index of the quest list, with no dungeon
            // played.
            PlayerModel.Instance.player.currentQuestNumber = quest;
            foreach (GamblingType type in System.Enum.GetValues(typeof(GamblingType)))
                Assert.NotNull(GameModel.Instance.getItem(GamblingUtils.getItemForGamblingType(type, PlayerModel.Instance.player.getCurrentTheme())));
            foreach (SecondaryEventType type in new[] { SecondaryEventType.RESOURCE, SecondaryEventType.POTION, SecondaryEventType.ITEM })
            {
                inspected.secondaryEventType = type;
                Assert.NotNull(inspected.getItemForSecondaryEvent(PlayerModel.Instance.player.getItemLevel(quest)));
            }
        }
    }
}
