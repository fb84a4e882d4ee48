/*
 * Tests the character window, the team bar and the skin screens. Each test runs the host with a
 * command script against a data directory, then checks the printed texts, the host's Errors log
 * and the rewritten JSON saves. Save and AddHero prepare that directory before the run. Save runs
 * the host once to get the default files, then replaces the inventory and sets the talent points.
 * AddHero copies the first team hero into team.json or bench.json with a given class and skin. The
 * two skin tests skip both helpers and start from an empty data directory.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

// The character window from the menu's team bar: heroes, equipment, talents; skins stay locked when a purchase fails.
public class TeamTests
{
    /// <summary>
    /// inventory is raw JSON for the items inside the list; an empty string gives an empty
    /// inventory. talentPoints is inserted as raw text.
    /// </summary>
    static string Save(string inventory, string talentPoints = "0")
    {
        string dir = HostRun.NewDataDir();
        // A quit-only run writes the default team.json and player.json that the next lines edit.
        HostRun.Run(dir, "quit\n");
        File.WriteAllText(Path.Combine(dir, "inventory.json"), "{\"STORAGE_FILE\":\"inventory.json\",\"itemInventoryList\":[" + inventory + "]}");
        string team = Path.Combine(dir, "team.json");
        // The Replace needs "talentPoints":0 in the default save; with the default "0", the file
        // is left as it is.
        File.WriteAllText(team, File.ReadAllText(team).Replace("\"talentPoints\":0", "\"talentPoints\":" + talentPoints));
        return dir;
    }

    static void AddHero(string dir, string file, int classeId = 1, int skin = 0)
    {
        // The new hero is a deep copy of the first team hero. The target file must already contain
        // a warriorList.
        JsonNode hero = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "team.json")))["warriorList"][0].DeepClone(), list = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, file)));
        hero["classeId"] = classeId;
        // Position 0 is forced, whatever position the copied hero had.
        hero["position"] = 0;
        hero["skin"] = skin;
        list["warriorList"].AsArray().Add(hero);
        File.WriteAllText(Path.Combine(dir, file), list.ToJsonString());
    }

    [Fact]
    public void TwoHeroesDraggedOntoEachOtherSwitchPlacesAndTheOrderIsSaved()
    {
        string dir = Save("");
        AddHero(dir, "team.json");
        // Dragging slot #2 onto slot #0 swaps the two heroes in the window.
        string output = HostRun.Run(dir, "click RightMenu.manageTeam\nclick TrapResultOnChar#2.OnBeginDrag\nclick TrapResultOnChar#0.OnDrop\ntexts\nquit\n");
        // Elian must now be listed before Thorgrim.
        Assert.True(output.IndexOf("TrapResultOnChar(Clone)/charName: Elian") < output.IndexOf("TrapResultOnChar(Clone)/charName: Thorgrim"));
        // Elian, class 0, is saved at position 0 with his level and exp unchanged.
        Assert.Contains("\"classeId\":0,\"level\":1,\"exp\":0,\"position\":0", File.ReadAllText(Path.Combine(dir, "team.json")));
    }

    [Fact]
    public void AHeroFromTheBenchTakesTheTeamHerosPlace()
    {
        string dir = Save("");
        // Elian starts with 60 exp, which shows on his slider as 60 out of level 1's 150.
        File.WriteAllText(Path.Combine(dir, "team.json"), File.ReadAllText(Path.Combine(dir, "team.json")).Replace("\"exp\":0", "\"exp\":60"));
        AddHero(dir, "bench.json");
        // Two drags are made onto slot #0, the first from slot #2 and the second from slot #5.
        // Texts are printed before and after them.
        string output = HostRun.Run(dir, "click RightMenu.manageTeam\ntexts\nclick TrapResultOnChar#2.OnBeginDrag\nclick TrapResultOnChar#0.OnDrop\n"
            + "click TrapResultOnChar#5.OnBeginDrag\nclick TrapResultOnChar#0.OnDrop\ntexts\nquit\n");
        Assert.Contains("characterListContainer/TrapResultOnChar(Clone)/expSlider/hoverText: 60 / 150", output);
        Assert.Contains("benchListContainer/TrapResultOnChar(Clone)/charName: Thorgrim", output);
        Assert.Contains("benchListContainer/TrapResultOnChar(Clone)/charName: Elian", output);
        // The team file holds class 1 and the bench file holds class 0, so the swap is saved as
        // well as shown.
        Assert.Contains("\"classeId\":1", File.ReadAllText(Path.Combine(dir, "team.json")));
        Assert.Contains("\"classeId\":0", File.ReadAllText(Path.Combine(dir, "bench.json")));
    }

    [Fact]
    public void PodInASkinHasHisWindowSkinsAndTalentTreeAndFights()
    {
        string dir = Save("");
        // The added hero is class 2 with skin 1.
        AddHero(dir, "team.json", 2, 1);
        // The window is opened on the second team bar slot. The script shows the skin panel and
        // then tab 2, the talents, before playing quest 0 up to the fight.
        string output = HostRun.Run(dir, "click CharMenuInfo#1.OnMouseUp\nclick EquipmentMain.OpenSkinPanel\nframes 2\nclick EquipmentMain.selectTab 2\nframes 2\ntexts\n"
            + ExplorationTests.Quest0ToTheFight.Replace("quit\n", "texts\nquit\n"));
        Assert.Contains("characterInformationWindow/charName: Pod", output);
        Assert.Contains("skinSelector(Clone)/nameText: Pod, skin 1", output);
        Assert.Contains("Talents_Pod(Clone)/talents/talent201/talentPrefab(Clone)/talentPointsText: 0/3", output);
        // The fight scene's fighter info appearing shows that the game reached the fight with this
        // hero.
        Assert.Contains("FightScene/infoFighter/nameText: ", output);
        Assert.DoesNotContain("missing sprite", HostRun.Errors);
        Assert.DoesNotContain("Exception: System", HostRun.Errors);
    }

    [Fact]
    public void TheForgetfulnessPotionResetsTheTalentsOnceConfirmed()
    {
        string dir = Save("{\"itemId\":10006,\"number\":3}");
        string team = Path.Combine(dir, "team.json");
        // Talent 1 at level 1 goes with crit 12, against the default 10, so the reset can be seen
        // in both the save and the stats.
        File.WriteAllText(team, File.ReadAllText(team).Replace("\"talentLevelList\":[]", "\"talentLevelList\":[{\"talentId\":1,\"level\":1}]").Replace("\"crit\":10", "\"crit\":12"));
        // The two OnMouseUp clicks on the same item, passed true, use the potion. Nothing changes
        // until ConfirmDialog.confirm.
        string output = HostRun.Run(dir, "click CharMenuInfo#0.OnMouseUp\nclick ItemObject#0.OnMouseUp true\nclick ItemObject#0.OnMouseUp true\ntexts\nclick ConfirmDialog.confirm\ntexts\nquit\n");
        Assert.Contains("ConfirmDialog(Clone)/contentText: Are you sure you want to reset the talents?", output);
        // the talent's crit leaves the stats, and the items tab (the window's one inventory) counts the potion drunk
        Assert.Contains("stat-crit/valueText: 10", output);
        // Three potions less the one drunk leaves 2.
        Assert.Contains("tabList0/itemsContainer/ItemObject(Clone)/numberContainer/numberLabel: 2", output);
        Assert.Contains("\"talentLevelList\":[]", File.ReadAllText(team));
        Assert.Contains("\"crit\":10", File.ReadAllText(team));
        Assert.Contains("{\"itemId\":10006,\"number\":2}", File.ReadAllText(Path.Combine(dir, "inventory.json")));
    }

    [Fact]
    public void TheTeamBarOpensTheWindowOnTheHeroWithItsStatsAndTabs()
    {
        // The window opens on the items tab, and selectTab 1 then shows the skills.
        string output = HostRun.Run(Save(""), "click CharMenuInfo#0.OnMouseUp\ntexts\nclick EquipmentMain.selectTab 1\ntexts\nquit\n");
        // the items tab, where the window opens, shows neither the talents nor the skills
        string items = output.Substring(0, output.IndexOf("skillList0/title"));
        Assert.DoesNotContain("talentPanel/", items);
        Assert.DoesNotContain("skillList", items);
        Assert.Contains("characterInformationWindow/charName: Elian", output);
        Assert.Contains("characterInformationWindow/stat-str/valueText: 11", output);
        Assert.Contains("characterInformationWindow/stat-mag/valueText: 2", output);
        Assert.Contains("characterInformationWindow/stat-mr/valueText: 6%", output);
        Assert.Contains("characterInformationWindow/stat-speed/valueText: 12", output);
        Assert.Contains("characterInformationWindow/stat-crit/valueText: 10", output);
        Assert.Contains("characterInformationWindow/stat-parade/valueText: 5", output);
        Assert.Contains("skillList0/title: Scout", output);
    }

    [Fact]
    public void AFilterWithoutItemsEmptiesTheInventoryPage()
    {
        // Filter 3 has none of the items in this inventory, which holds only potions, so the page
        // count reads 1 / 0.
        string output = HostRun.Run(Save("{\"itemId\":10000,\"number\":3}"), "click CharMenuInfo#0.OnMouseUp\nclick InventoryContainer#0.OnFilterChanged 3\ntexts\nquit\n");
        Assert.Contains("tabList0/paginator: 1 / 0", output);
        Assert.DoesNotContain("itemsContainer/ItemObject(Clone)", output);
    }

    [Fact]
    public void AnItemIsEquippedByDoubleClickOrDropAndComparedWithTheOneWorn()
    {
        // The inventory holds items 22 and 13, one of each.
        string dir = Save("{\"itemId\":22,\"number\":1},{\"itemId\":13,\"number\":1}");
        // The pointer over the first item with LeftShift pressed shows its detail next to the worn
        // item's. The item is then double-clicked, the second item is dropped on equipment slot
        // #1, and equipment slot #0 is clicked twice.
        string output = HostRun.Run(dir, "click CharMenuInfo#0.OnMouseUp\nclick ItemObject#0.OnPointerEnter\nkey LeftShift\ntexts\n"
            + "click ItemObject#0.OnMouseUp true\nclick ItemObject#0.OnMouseUp true\nclick ItemObject#1.OnBeginDrag\nclick ItemObjectOnChar#1.OnDrop\n"
            + "click ItemObjectOnChar#0.OnMouseUp\nclick ItemObjectOnChar#0.OnMouseUp\ntexts\nquit\n");
        Assert.Contains("itemDetail/content/itemName: Iron sword", output);
        Assert.Contains("itemDetail/content/itemName: Wooden sword", output);
        Assert.Contains("infoContainer/infoText: Level too low", output);
        Assert.Contains("stat-armor/valueText: 6%", output);
        // Armor rising from 6% to 16% shows that an equipped item adds its stats.
        Assert.Contains("stat-armor/valueText: 16%", output);
        string team = File.ReadAllText(Path.Combine(dir, "team.json"));
        // Item 13 ends up saved at place 2, and no item is left saved at place 1.
        Assert.Contains("{\"itemId\":13,\"place\":2}", team);
        Assert.DoesNotContain("\"place\":1}", team);
    }

    [Fact]
    public void ATalentIsUpgradedWithAPointAndResetGivesThePointsBack()
    {
        // The hero starts with 2 talent points to spend.
        string dir = Save("", "2");
        string output = HostRun.Run(dir, "click CharMenuInfo#0.OnMouseUp\nclick EquipmentMain.selectTab 2\nframes 2\nclick TalentDisplayer#0.openTalentLevelDetail\n"
            + "click TalentLevelDetail.Upgrade\nframes 1\ntexts\nclick TalentPanel.resetAllPoints\nframes 1\ntexts\nquit\n");
        // after the upgrade, then after the reset: the points, the tree and the talent's crit
        string upgraded = output.Substring(0, output.IndexOf("talentPanel/pointNumberText: 0")), reset = output.Substring(upgraded.Length);
        Assert.Contains("talentPanel/pointNumberText: 1", upgraded);
        Assert.Contains("talent1/talentPrefab(Clone)/talentPointsText: 1/3", upgraded);
        // One level of talent 1 raises crit from 10 to 12.
        Assert.Contains("stat-crit/valueText: 12", upgraded);
        Assert.Contains("talent1/talentPrefab(Clone)/talentPointsText: 0/3", reset);
        Assert.Contains("stat-crit/valueText: 10", reset);
        // After the reset, the saved team shows 0 talent points and no talent levels.
        Assert.Contains("\"talentPoints\":0", File.ReadAllText(Path.Combine(dir, "team.json")));
        Assert.Contains("\"talentLevelList\":[]", File.ReadAllText(Path.Combine(dir, "team.json")));
    }

    [Fact]
    public void SkinPurchasesFailAndTheSkinStaysLocked()
    {
        string dir = HostRun.NewDataDir();
        // No default run is made first; the skin scene is opened straight away on the new
        // directory.
        string output = HostRun.Run(dir, "click Menus.OnButtonClick SkinScene\nclick SkinMain.UnlockAllSkins\nclick SkinMain.RestorePurchases\ntexts\nquit\n");
        // The failed purchase appears in Errors with its product id.
        Assert.Contains("purchase Failed : {\"isSuccess\":false,\"product\":{\"id\":\"unlock_all_skins\"}}", HostRun.Errors);
        Assert.Contains("infoText: Purchases restored", output);
        // No skin is unlocked after the failed buy and the restore.
        Assert.Contains("\"unlockedSkinList\":[]", File.ReadAllText(Path.Combine(dir, "player.json")));
    }

    [Fact]
    public void SkinSceneShowsTheNextHerosSkinsAndABuyThereOrInTheWindowFails()
    {
        string dir = HostRun.NewDataDir();
        // Skin 1 of the next hero is chosen in the skin scene, then skin 1 of the first hero is
        // chosen from the window's skin panel.
        string output = HostRun.Run(dir, "click Menus.OnButtonClick SkinScene\nclick SkinMain.SelectNextCharacter\nclick SkinSceneSelector#1.SelectSkin\ntexts\n"
            + "scene MenuScene\nclick CharMenuInfo#0.OnMouseUp\nclick EquipmentMain.OpenSkinPanel\nclick SkinSelector#1.ClickOnImage\nquit\n");
        Assert.Contains("skinSelectorGrid/skinSceneSelector(Clone)/nameText: Thorgrim, skin 1", output);
        // Both purchase flows end in BUY_CANCEL_OR_ERROR, one for each product.
        Assert.Contains("IN_APP_FLOW {step=BUY_CANCEL_OR_ERROR, product=thorgrim_skin_1}", HostRun.Errors);
        Assert.Contains("IN_APP_FLOW {step=BUY_CANCEL_OR_ERROR, product=elian_skin_1}", HostRun.Errors);
        Assert.Contains("\"unlockedSkinList\":[]", File.ReadAllText(Path.Combine(dir, "player.json")));
    }
}
