/*
 * Drives the dungeon builder through host runs that start from a player file edited to unlock it,
 * then reads the saved builder.json, player.json and workshop files. The two validator tests
 * instead call DungeonValidator in process on dungeons parsed from JSON strings.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using Xunit;

// The dungeon builder: from the menu (quest 5 done, online profile saved) to the builder, the map, the share, the arena's check.
public class BuilderTests
{
    const string ToBuilder = "click Menus.OnButtonClick BuilderScene\n";
    /// <summary>
    /// Creates a dungeon, picks tool #1 and clicks cells 301 and 302, which the later Room lookups
    /// find as the rooms at posX 6, posY 10 and 11.
    /// </summary>
    const string NewDungeonWithTwoRooms = ToBuilder + "click BuilderMain.createNewDungeon\nclick ToolButton#1.SelectTool\nclick CellCreation#301.OnMouseDown\nclick CellCreation#302.OnMouseDown\n";

    /// <summary>
    /// Runs the host once to get a default player.json, then edits its JSON text: quest 5 is
    /// finished, the current quest is 6, and the player gets a name, an online save and the device
    /// id that the server and vote checks look up. Each Replace needs the exact default text, and a
    /// Replace that matches nothing changes nothing.
    /// </summary>
    static string Architect(string dungeon = null)
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        string playerFile = Path.Combine(dir, "player.json");
        string player = File.ReadAllText(playerFile).Replace("\"currentQuestNumber\":0", "\"currentQuestNumber\":6")
            .Replace("\"questFinishedList\":[]", "\"questFinishedList\":[{\"questId\":5}]").Replace("\"playerName\":\"\"", "\"playerName\":\"Tester\"")
            .Replace("\"savedOnline\":false", "\"savedOnline\":true").Replace("\"deviceId\":null", "\"deviceId\":\"76561197960265729\"");
        // Given a dungeon string, the player also gets created set to 1 and that dungeon.
        File.WriteAllText(playerFile, dungeon == null ? player : player.Replace("\"created\":0", "\"created\":1").Replace("\"dungeon\":null", "\"dungeon\":" + dungeon));
        return dir;
    }

    [Fact]
    public void ADungeonBuiltAndSavedIsListedInTheBuilder()
    {
        string dir = Architect();
        string output = HostRun.Run(dir, NewDungeonWithTwoRooms + "texts\nclick DungeonCreationMain.save\nclick DungeonCreationMain.leave\ntexts\nclick ConfirmDialog.confirm\nquit\n");
        Assert.Contains("confirmDialog/contentText: Leave the dungeon editor?\nDungeonCreationScene/confirmDialog/cancelButton/text: Cancel\nDungeonCreationScene/confirmDialog/confirmButton/text: Confirm\n", output);
        // the dialog's three lines, once: hidden at the first texts, before leave
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(output, "confirmDialog/").Count);
        Assert.Contains("\"posX\":6,\"posY\":10", File.ReadAllText(Path.Combine(dir, "builder.json")));
        // A second run on the same directory reads builder.json back and lists the saved dungeon.
        Assert.Contains("myDungeonList0/roomText: 7", HostRun.Run(dir, ToBuilder + "texts\nquit\n"));
    }

    /// <summary>
    /// Makes three arrow-key moves (up, right, up), each after wait 0.4 and followed by 60 frames,
    /// then confirms the dialog and runs 200 more frames.
    /// </summary>
    const string ToTheTreasure = "frames 15\nwait 0.4\nkey UpArrow\nframes 60\nwait 0.4\nkey RightArrow\nframes 60\nwait 0.4\nkey UpArrow\nframes 60\nclick ConfirmDialog.confirm\nframes 200\n";

    [Fact]
    public void TheListTurnsItsPagesBothWaysAndADungeonOfPageTwoIsActivatedOnTheServer()
    {
        // The server lives until the end of the test, so the closing Post can read what the run
        // stored.
        using var server = new GameServerRun();
        string dir = Architect();
        // Writes four dungeons, D1 to D4, with ids u1 to u4 and no rooms. The checked indexes show
        // three per page, so page 1 holds D1 to D3 and page 2 holds D4.
        string dungeons = string.Join(",", Enumerable.Range(1, 4).Select(i => "{\"dungeonName\":\"D" + i + "\",\"dungeon\":{\"dungeonUniqueId\":\"u" + i + "\",\"roomList\":[]}}"));
        File.WriteAllText(Path.Combine(dir, "builder.json"), "{\"listDungeonCreated\":[" + dungeons + "]}");
        // previousPage on page 1 wraps to page 2, where #0 is D4 and is activated; nextPage on
        // page 2 wraps back to page 1.
        string output = HostRun.Run(dir, ToBuilder + "click BuilderMain.previousPage\nframes 1\ntexts\nclick MyDungeonPrefab#0.activate\nframes 3\nclick BuilderMain.nextPage\nframes 1\ntexts\nquit\n", server: server.Url);
        Assert.Matches("myDungeonList0/nameText: D4\n(.|\n)*pageText: 2/2\n(.|\n)*myDungeonList2/nameText: D3\n(.|\n)*pageText: 1/2\n", output);
        // The server's record for the Architect device id must hold u4, the dungeon activated on
        // page two.
        Assert.Contains("\"dungeonUniqueId\":\"u4\"", server.Post("/get", "{\"deviceId\":\"76561197960265729\",\"secretKey\":null,\"platform\":0}").body);
    }

    [Fact]
    public void ADungeonTestedIsPlayedToItsTreasureWithoutGoldAndLeadsBackToTheBuilder()
    {
        string dir = Architect();
        string output = HostRun.Run(dir, ToBuilder + "click BuilderMain.createNewDungeon\nclick DungeonCreationMain.testIt\n" + ToTheTreasure + "texts\nclick TreasureWindow.continueAfterSave\nframes 10\nquit\n");
        Assert.Contains("ExplorationScene/treasureWindow/dungeonName: TEST_DUNGEON", output);
        Assert.EndsWith("scene DungeonCreationScene\n", output);
        // The test run's treasure adds no gold, so gold reads 100.
        Assert.Contains("\"gold\":100,", File.ReadAllText(Path.Combine(dir, "player.json")));
    }

    [Fact]
    public void ADungeonSharedOnTheWorkshopIsWrittenWithItsPreview()
    {
        string dir = Architect();
        string output = HostRun.Run(dir, NewDungeonWithTwoRooms + "click DungeonCreationMain.save\ntype DungeonShareWindow.titleInput My crypt\nclick DungeonShareWindow.Share\nframes 3\ntexts\nquit\n");
        Assert.Contains("infoContainer/infoText: Your dungeon is shared", output);
        // The shared dungeon and the theme's intro image, used as its preview, land in the
        // workshop folder.
        Assert.True(File.Exists(Path.Combine(dir, "workshop", "1", "dungeon.json")));
        Assert.True(File.Exists(Path.Combine(dir, "workshop", "images", "THEME_1_INTRO.jpg")));
    }

    [Fact]
    public void SharedDungeonsAreListedByVotesAndOneIsPlayedVotedAndLeadsBackToTheTavern()
    {
        string dir = Architect(), published = Path.Combine(dir, "workshop", "published");
        HostRun.Run(dir, ToBuilder + "click BuilderMain.createNewDungeon\nclick DungeonCreationMain.save\ntype DungeonShareWindow.titleInput My crypt\nclick DungeonShareWindow.Share\nframes 3\nquit\n");
        Directory.CreateDirectory(Path.Combine(published, "2", "content"));
        // Copies item 1 as item 2, renamed Top crypt and given one vote from id 7, so it ranks
        // above My crypt, which has none.
        File.WriteAllText(Path.Combine(published, "2", "item.json"), File.ReadAllText(Path.Combine(published, "1", "item.json")).Replace("My crypt", "Top crypt").Replace("\"Votes\":{}", "\"Votes\":{\"7\":true}"));
        string output = HostRun.Run(dir, "click Menus.OnButtonClick FriendsScene\nclick FriendsMain.ShowPopularDungeons\nframes 3\ntexts\nclick PopularDungeonPrefab#1.play\n" + ToTheTreasure
            + "texts\nclick VoteContainer.voteUp\nclick TreasureWindow.continueAfterSave\nframes 10\nquit\n");
        // Top crypt is listed first, so PopularDungeonPrefab#1 is My crypt, and the treasure
        // window must name it.
        Assert.Matches("titleText: Top crypt\n.*titleText: My crypt\n(.|\n)*treasureWindow/dungeonName: My crypt\n", output);
        Assert.EndsWith("scene FriendsScene\n", output);
        // The up vote is stored in item 1 under the device id that Architect set.
        Assert.Contains("\"Votes\":{\"76561197960265729\":true}", File.ReadAllText(Path.Combine(published, "1", "item.json")));
    }

    [Fact]
    public void AnArenaDungeonWithoutAWayToTheTreasureIsEditedFromTheMenuAndRefused()
    {
        // Places an entrance at 6,5 and a treasure room at 12,12 with no rooms between them, so no
        // way exists.
        string dungeon = "{\"theme\":1,\"roomList\":[{\"posX\":6,\"posY\":5,\"roomType\":12,\"isEntrance\":true},{\"posX\":12,\"posY\":12,\"roomType\":11,\"hasTreasure\":true}]}";
        // There is no click to the builder: with a created dungeon in player.json, the run reaches
        // the editor by itself, as the mode text shows.
        string output = HostRun.Run(Architect(dungeon), "texts\nclick InfoContainer.hide\nclick DungeonCreationMain.save\nframes 10\ntexts\nquit\n");
        Assert.Contains("infoText: You need to modify your dungeon", output);
        Assert.Contains("DungeonCreationScene/dungeonCreationModeText: Arena dungeon", output);
        Assert.Contains("validityDungeonWindow/confirmButtonText: Leave without saving?", output);
        Assert.DoesNotContain("set dungeon as created", HostRun.Errors);
    }

    [Fact]
    public void TheValidatorWalksFromTheEntranceSpendingAKeyAtEachDoor()
    {
        // Points GAME_DATA_DIR at a fresh data directory before DungeonValidator runs in process.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", HostRun.NewDataDir());
        // The rooms string continues the entrance object, either adding keys to it or starting
        // with a closing brace.
        Func<string, Dungeon> dungeon = rooms => JsonMapper.ToObject<Dungeon>("{\"roomList\":[{\"posX\":6,\"posY\":5,\"roomType\":12,\"isEntrance\":true" + rooms + "]}");
        // The {0} and {1} markers are filled by Replace, because string.Format would throw on the
        // JSON braces. The rooms run from 6,5 to 6,6 (door {0}), then to 7,6, then to 7,7 (the
        // treasure, door {1}).
        string path = "},{\"posX\":6,\"posY\":6,\"roomType\":9,\"hasDoor\":{0}},{\"posX\":7,\"posY\":6,\"roomType\":5},{\"posX\":7,\"posY\":7,\"roomType\":11,\"hasTreasure\":true,\"hasDoor\":{1}}";
        // One key at the entrance opens the door at 6,6, and the treasure room has no door, so a
        // way exists.
        Assert.True(DungeonValidator.hasWayBetweenEntranceAndTreasure(dungeon(",\"hasKey\":true" + path.Replace("{0}", "true").Replace("{1}", "false"))));
        // With two doors and one key, the key is spent at 6,6 and the treasure room's door stays
        // shut.
        Assert.False(DungeonValidator.hasWayBetweenEntranceAndTreasure(dungeon(",\"hasKey\":true" + path.Replace("{0}", "true").Replace("{1}", "true"))));
        Assert.False(DungeonValidator.hasWayBetweenEntranceAndTreasure(dungeon("},{\"posX\":12,\"posY\":12,\"roomType\":11,\"hasTreasure\":true}")));
    }

    [Fact]
    public void TheValidatorRefusesTwoBossesInTheDungeon()
    {
        InProcess.FreshPlayer();
        Monster monster = GameModel.Instance.monsterList.ElementAt(1);
        Func<string, Dungeon> dungeon = rooms => JsonMapper.ToObject<Dungeon>("{\"roomList\":[{\"posX\":6,\"posY\":5,\"group\":{\"monsterInPositionList\":[{\"monsterId\":1}]}}" + rooms + "]}");
        string secondBoss = ",{\"posX\":6,\"posY\":6,\"group\":{\"monsterInPositionList\":[{\"monsterId\":1}]}}";
        // GameModel.Instance is shared with other tests, so finally resets this boss flag.
        monster.isABoss = true;
        try
        {
            Assert.True(DungeonValidator.hasOnlyOneBoss(dungeon("")));
            Assert.False(DungeonValidator.hasOnlyOneBoss(dungeon(secondBoss)));
        }
        finally { monster.isABoss = false; }
    }

    /// <summary>
    /// Picks tool #0 and releases the mouse on cell 301; the steps that follow then act on
    /// CellEdition.
    /// </summary>
    const string EditRoom301 = "click ToolButton#0.SelectTool\nclick CellCreation#301.OnMouseUp\n";
    static System.Text.Json.Nodes.JsonNode Saved(string dir) => System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "builder.json")))["listDungeonCreated"][0]["dungeon"];
    /// <summary>
    /// Finds the room at posX 6 and the given posY; First throws if that room was not saved, which
    /// fails the test.
    /// </summary>
    static System.Text.Json.Nodes.JsonNode Room(string dir, int y) => Saved(dir)["roomList"].AsArray().First(r => (int)r["posX"] == 6 && (int)r["posY"] == y);

    [Fact]
    public void AMonsterGroupATrapAndADoorNeedingTwoKeysArePlacedAndSaved()
    {
        string dir = Architect();
        // Cell 303 adds a room at posY 12. Monster #0 is dropped on slot #2, trap #0 goes into
        // 302's trap container, and mechanism row #4 is switched on in 303's tab 2.
        string output = HostRun.Run(dir, NewDungeonWithTwoRooms + "click CellCreation#303.OnMouseDown\n" + EditRoom301 + "click MonsterToPlace#0.OnBeginDrag\nclick MonsterInFightCreation#2.OnDrop\nclick MonsterToPlace#0.OnEndDrag\n"
            + "click CellEdition.closeEdition\nclick CellCreation#302.OnMouseUp\nclick CellEdition.selectTab 1\nclick TrapToPlace#0.OnBeginDrag\nclick TrapContainer.OnDrop\nclick TrapToPlace#0.OnEndDrag\n"
            + "click CellEdition.closeEdition\nclick CellCreation#303.OnMouseUp\nclick CellEdition.selectTab 2\ntexts\nclick MechanismRow#4.changeValue true\nclick CellEdition.closeEdition\nclick DungeonCreationMain.save\nquit\n");
        Assert.DoesNotContain("error:", output);
        Assert.Contains("doorRow2keys/label: Needs 2 keys", output);
        Assert.Equal(2, (int)Room(dir, 10)["group"]["monsterInPositionList"][0]["pos"]);
        Assert.Equal(1, (int)Room(dir, 11)["trapId"]);
        // Row #4 makes 303 a door that needs two keys, matching the label read by texts.
        Assert.True((bool)Room(dir, 12)["hasDoor"] && (int)Room(dir, 12)["numberOfKeyRequired"] == 2);
    }

    [Fact]
    public void ADialogSentenceIsListedAndTheTreasureMovedOnConfirm()
    {
        string dir = Architect();
        // the dialog in the new dungeon's centre cell, 7/7 (its treasure room), then the treasure moved from it
        string output = HostRun.Run(dir, NewDungeonWithTwoRooms + "click ToolButton#0.SelectTool\nclick CellCreation#324.OnMouseDown\nclick CellCreation#324.OnMouseUp\nclick CellEdition.selectTab 4\ntype dialogEditionPanel.textKey Beware of the rats\nclick dialogEditionPanel.addStep\ntexts\n"
            + "click CellEdition.closeEdition\nclick CellCreation#301.OnMouseUp\nclick CellEdition.selectTab 2\nclick MechanismRow#1.changeValue true\ntexts\nclick ConfirmDialog.confirm\nclick CellEdition.closeEdition\nclick DungeonCreationMain.save\nquit\n");
        Assert.Contains("DialogViewer(Clone)/dialogStep2/dialogText: Beware of the rats", output);
        // Switching on row #1 of cell 301 opens this dialog because the treasure is already
        // placed.
        Assert.Contains("confirmDialog/contentText: The dungeon already has one. Move it here?\nDungeonCreationScene/confirmDialog/cancelButton/text: Cancel\nDungeonCreationScene/confirmDialog/confirmButton/text: Confirm", output);
        // After the confirm, the treasure sits in cell 301's room, while the dialog stays at 7,7.
        Assert.True((bool)Room(dir, 10)["hasTreasure"]);
        Assert.Equal("Beware of the rats", (string)Saved(dir)["roomList"].AsArray().First(r => (int)r["posX"] == 7 && (int)r["posY"] == 7)["dialog"]["dialogSentenceList"][0]["text"]);
    }

    [Fact]
    public void ARoomDeletedThenTheThemeChangedAndTheRoomTabOpenedKeepTheNewTheme()
    {
        string dir = Architect(), player = Path.Combine(dir, "player.json");
        // the architect office's second level, which the second theme needs
        File.WriteAllText(player, File.ReadAllText(player).Replace("\"currentQuestNumber\":6", "\"currentQuestNumber\":10"));
        // Tool #3 on cell 302 removes that room before the theme changes, and tool #2 is picked
        // before cell 301 is edited.
        string output = HostRun.Run(dir, NewDungeonWithTwoRooms + "click ToolButton#3.SelectTool\nclick CellCreation#302.OnMouseDown\nclick DungeonCreationMain.OnThemeChanged 1\nclick ToolButton#2.SelectTool\n"
            + EditRoom301 + "click CellEdition.selectTab 3\ntexts\nclick CellEdition.closeEdition\nclick DungeonCreationMain.save\nquit\n");
        Assert.DoesNotContain("error:", output);
        Assert.Contains("themeListBox/title: Burning sands", output);
        // The theme index 1 passed to OnThemeChanged is saved as theme 2.
        Assert.Equal(2, (int)Saved(dir)["theme"]);
        Assert.DoesNotContain(Saved(dir)["roomList"].AsArray(), r => (int)r["posX"] == 6 && (int)r["posY"] == 11);
    }
}
