// The campaign map and dungeon exploration, played through the host from the start.
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test starts from HostRun.NewDataDir, often after a quit-only run whose save is then edited,
/// drives the host with a script, and checks the printed texts and the save files, dip.json holding
/// the dungeon in progress.
/// </summary>
public class ExplorationTests
{
    /// <summary>
    /// Opens the map, hides the introduction, steps through the dialogs with Return, moves up into
    /// quest 0's first monster room, dumps the texts showing its monster modal and launches the
    /// fight; FightTests removes the final quit to keep playing it.
    /// </summary>
    internal const string Quest0ToTheFight = "click Menus.OnButtonClick CampaignScene\nframes 15\nclick ExplorationMain.hideIntroductionText\nframes 40\n"
        + "key Return\nkey Return\nframes 10\nkey Return\nkey Return\nwait 0.4\nkey UpArrow\nframes 60\ntexts\nclick MonsterModal.launchFight\nframes 90\nquit\n";

    /// <summary>
    /// Regex.Replace changes every match; with no match the file is written back unchanged.
    /// Returning dir lets AtQuest and the tests chain edits.
    /// </summary>
    static string Edit(string dir, string file, string pattern, string replacement)
    {
        string path = Path.Combine(dir, file);
        File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), pattern, replacement));
        return dir;
    }

    [Fact]
    public void Quest0FromANewGameMeetsItsMonstersAndSavesTheDungeonBeforeTheFight()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(dir, Quest0ToTheFight);
        Assert.Contains("monsterModal/monsterDetailPanel2/monsterName: Giant rat", output);
        Assert.DoesNotContain("fightEventImage/eventName", output);
        Assert.Contains("scene FightScene", output);
        // currentRoomIndex 1 is already in dip.json when the fight starts, so the dungeon is saved
        // on entering the monster's room.
        Assert.Contains("\"currentRoomIndex\":1", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    [Fact]
    public void ADungeonLeftMidWayResumesAtStartAndQuest0EndsWithItsTreasureAndQuest1Open()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, Quest0ToTheFight);
        // A second run on the same directory resumes the saved dungeon without a menu click: it
        // moves up again, confirms the treasure and returns to the map.
        string output = HostRun.Run(dir, "frames 15\nwait 0.4\nkey UpArrow\nframes 60\nclick ConfirmDialog.confirm\nframes 200\ntexts\n"
            + "click TreasureWindow.continueAfterSave\nframes 10\ntexts\nquit\n");
        Assert.DoesNotContain("scene MenuScene", output);
        Assert.Contains("treasureWindow/dungeonName: The rat cellar", output);
        Assert.Contains("scene CampaignScene", output);
        Assert.Contains("questDetail/dungeonNameText: The spider den", output);
        string player = File.ReadAllText(Path.Combine(dir, "player.json"));
        Assert.Contains("\"currentQuestNumber\":1", player);
        Assert.Contains("bonusChallengeContainer/resumeText: Bonus challenges (3 / 3)", output);
        Assert.Contains("{\"questId\":0,\"pourcentAchieved\":100}", player);
        Assert.Contains("\"gold\":110", player);
        Assert.Contains("\"itemId\":10000", File.ReadAllText(Path.Combine(dir, "inventory.json")));
        // Finishing the quest clears the dungeon from dip.json.
        Assert.Contains("\"dungeon\":null", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    [Fact]
    public void TheMapShowsTheQuestsReachedLaunchesOneAfterItsDialogAndLeavingGoesBackToTheMap()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        // Reaching quest 1 gives the map a second flag; showPrevious then selects quest 0's, whose
        // detail names The rat cellar.
        Edit(dir, "player.json", "\"currentQuestNumber\":0", "\"currentQuestNumber\":1");
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nclick FlagManager.showPrevious\ntexts\nclick FlagObject#1.OnMouseDown\n"
            + "click FlagManager.zoomMore\nclick QuestDetailWindow.launchQuestHeroic\nclick QuestDetailWindow.launchQuest\ntexts\n"
            + "key Return\nkey Return\nkey Return\nkey Return\nframes 30\nclick ExplorationMain.showConfirmDialog\nclick ConfirmDialog.confirm\nframes 10\nquit\n");
        Assert.Contains("questDetail/dungeonNameText: The rat cellar", output);
        Assert.Contains("dialogModal/dialogStep1/nameText: Thorgrim", output);
        // Carriage returns are removed so the two scene lines match as adjacent lines: leaving
        // through the confirm dialog goes straight back to the map.
        Assert.Contains("scene ExplorationScene\nscene CampaignScene", output.Replace("\r", ""));
        Assert.Contains("\"dungeon\":null", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    // A new game's save moved on to a shipped quest, launched from the map.
    static string AtQuest(int number, string finished = "")
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        // The lazy group keeps everything from after currentQuestNumber up to the first empty
        // array, which receives the finished entries; with the default empty string that array
        // stays empty.
        return Edit(dir, "player.json", "\"currentQuestNumber\":0,(.*?)\\[\\]", "\"currentQuestNumber\":" + number + ",$1[" + finished + "]");
    }

    /// <summary>
    /// Opens the map and launches the quest the save points at, with frames for each scene to load.
    /// </summary>
    const string Launch = "click Menus.OnButtonClick CampaignScene\nframes 10\nclick QuestDetailWindow.launchQuest\nframes 15\n";
    /// <summary>
    /// Moves up, triggers the trap modal and hides its result, with waits for the animations;
    /// quests 3 and 5 both meet a trap on this first move.
    /// </summary>
    const string Trap = "wait 0.4\nkey UpArrow\nframes 60\nclick TrapModal.triggerTrap\nframes 150\nclick ExplorationMain.hideTrapResult\nframes 200\nwait 1.2\n";

    [Fact]
    public void Quest3PodJoinsTheHelpClosesAndTheDeadEndBeyondTheTrapHoldsAnEventToInspect()
    {
        string dir = Edit(AtQuest(3), "player.json", "\"firstMobKilled\":false", "\"firstMobKilled\":true");
        string output = HostRun.Run(dir, Launch + "key Return\nkey Return\nkey Return\nkey Return\nframes 30\nclick InfoContainer.hide\nclick HelpWindow.close\n"
            + Trap + "key LeftArrow\nframes 100\ntexts\nclick SecondaryEventModal.inspectEvent\nframes 200\ntexts\nquit\n");
        // (.|\n)* lets the match span lines: the event's button reads Leave it before the inspect
        // and Continue after it.
        Assert.Matches("continueText: Leave it(.|\n)*continueText: Continue", output);
        Assert.Contains("\"helpReadList\":[\"helpWindowEquipment\"]", File.ReadAllText(Path.Combine(dir, "player.json")));
        JsonNode save = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "dip.json")));
        // Rooms 1 and 2 are cleaned, and the team holds two warriors once Pod has joined.
        Assert.Equal("[1,2]", save["cleanedRoomIndex"].ToJsonString());
        Assert.Equal(2, save["team"]["warriorList"].AsArray().Count);
    }

    [Fact]
    public void Quest5MagicDoorRefusesAWrongPasswordOpensOnEchoAndItsPortalCarriesTheHeroToTheIsland()
    {
        string dir = AtQuest(5);
        string output = HostRun.Run(dir, Launch + Trap + "key UpArrow\nframes 40\ntype PasswordModal.passwordField RAT\nclick PasswordModal.openButton\n"
            + "type PasswordModal.passwordField ECHO\nclick PasswordModal.openButton\nframes 90\n"
            + "wait 0.6\nkey DownArrow\nframes 60\nwait 0.6\nkey RightArrow\nframes 150\nquit\n");
        JsonNode save = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "dip.json")));
        // One of the two openButton clicks is reported as not interactable, while the echo
        // password still lets the hero reach room 7 by way of rooms 5 and 2.
        Assert.Contains("error: PasswordModal.openButton is not interactable", output);
        Assert.Equal("[0,1,5,2,7]", save["visitedRoomIndex"].ToJsonString());
        Assert.Equal(7, (int)save["currentRoomIndex"]);
    }

    [Fact]
    public void AQuestAt100PercentLaunchesItsHeroicDungeonWhoseKeyGroupsFightGivesTheKeyThatOpensTheTreasure()
    {
        // a stronger team (the hero at level 99), so that the heroic fights are won in a few rounds
        string dir = Edit(AtQuest(5, "{\"questId\":4,\"pourcentAchieved\":100}"), "team.json", "\"level\":1,", "\"level\":99,");
        // The first fight gets a texts dump spliced in before its win window is closed, so the
        // heroic key shown there is printed.
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nframes 10\nkey Return\nkey Return\nkey Return\nkey Return\nframes 10\n"
            + "click FlagManager.showPrevious\nclick QuestDetailWindow.launchQuestHeroic\nframes 30\ntexts\nkey Return\nkey Return\nkey Return\nkey Return\nframes 20\n"
            + Go("Up") + Fight(6).Replace("click WinWindow", "texts\nclick WinWindow") + "click HelpWindow.close\n" + Go("Up") + "click SignModal.Hide\nframes 30\n" + Go("Up") + Fight(6)
            + Go("Up") + "click ConfirmDialog.confirm\nframes 200\ntexts\nclick TreasureWindow.continueAfterSave\nframes 10\nquit\n");
        Assert.Contains("ExplorationScene/gameModeText: Heroic mode", output);
        // the one group far enough from the treasure (3 monsters, the first on the way) holds the key
        Assert.Contains("groupSelectedForHeroicKey : Group with 3 monsters", HostRun.Errors);
        Assert.Contains("FightScene/winWindow/heroicKey: Key", output);
        Assert.DoesNotContain("You need the heroic key", output);
        Assert.Contains("treasureWindow/dungeonType: Heroic mode", output);
        Assert.Contains("scene CampaignScene", output);
        // A heroic finish raises quest 4 from 100 to 200 percent.
        Assert.Contains("{\"questId\":4,\"pourcentAchieved\":200}", File.ReadAllText(Path.Combine(dir, "player.json")));
    }

    [Fact]
    public void ATrapThatKillsTheLastHeroEndsTheDungeonOnGameOverAndGoesBackToTheMap()
    {
        string dir = AtQuest(2);
        // A launch-only run creates the dungeon in dip.json so its heroes' life can be edited
        // before the next run; 66 becomes 5, little enough for the trap to kill.
        HostRun.Run(dir, Launch + "quit\n");
        Edit(dir, "dip.json", "\"life\":66", "\"life\":5");
        string output = HostRun.Run(dir, "frames 15\nwait 0.4\nkey UpArrow\nframes 60\nwait 1.2\nkey RightArrow\nframes 60\nclick TrapModal.triggerTrap\nframes 150\n"
            + "click ExplorationMain.hideTrapResult\nframes 200\ntexts\nclick GameOverWindow.ExitDungeon\nframes 20\nquit\n");
        // The exploration game-over window appears instead of the treasure, and its exit returns
        // to the map with the dungeon cleared.
        Assert.Contains("GAME_OVER_EXPLO(Clone)/continueText", output);
        Assert.Contains("scene CampaignScene", output);
        Assert.Contains("\"dungeon\":null", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    // A fight won with the first spell on the first monster standing (a fighter's dialog closed), a move and its frames.
    static string Fight(int rounds) { return "click MonsterModal.launchFight\nframes 90\n" + string.Concat(System.Linq.Enumerable.Repeat("click FightDialogBoxRaycast.Click\nframes 20\nclick SpellBehaviour#0.select\nclick MonsterInFight#0.PointerDown\nclick MonsterInFight#1.PointerDown\nclick MonsterInFight#2.PointerDown\nframes 300\n", rounds)) + "click WinWindow.finishFight\nframes 30\n"; }
    /// <summary>
    /// Waits 1.2 seconds before the arrow key, then runs the given frames; longer moves pass 150.
    /// </summary>
    static string Go(string key, int frames = 60) { return "wait 1.2\nkey " + key + "Arrow\nframes " + frames + "\n"; }

    [Fact]
    public void Quest1FromTheMapIsPlayedThroughItsTrapSpidersKeyDoorAndGolemToItsTreasure()
    {
        string dir = AtQuest(1);
        // Fight(10) allows ten rounds for each of the two fights on the way to the treasure.
        string output = HostRun.Run(dir, Launch + "key Return\nkey Return\nkey Return\nkey Return\nframes 15\nclick ExplorationMain.hideIntroductionText\nframes 40\n"
            + "key Return\nkey Return\nframes 10\nkey Return\nkey Return\nframes 20\nclick InfoContainer.hide\n" + Go("Up") + "click TrapModal.triggerTrap\nframes 150\nclick ExplorationMain.hideTrapResult\nframes 200\n"
            + Go("Right") + "texts\n" + Fight(10) + "click HelpWindow.close\n" + Go("Right") + "texts\nclick InfoContainer.hide\n" + Go("Left") + Go("Left") + Go("Up", 150) + Go("Up") + "texts\n"
            + Fight(10) + Go("Up") + "click ConfirmDialog.confirm\nframes 200\ntexts\nclick TreasureWindow.continueAfterSave\nframes 10\nquit\n");
        Assert.Contains("monsterDetailPanel3/monsterName: Cave spider", output);
        Assert.Contains("infoContainer/infoText: You found a key", output);
        Assert.Contains("monsterDetailPanel0/monsterName: Thunder golem", output);
        Assert.Contains("treasureWindow/dungeonType: Normal mode", output);
        Assert.Contains("scene CampaignScene", output);
        JsonNode save = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "dip.json")));
        // Rooms are listed in visit order; numberOfKey 0 after the key was found shows it was used
        // on the door.
        Assert.Equal("[0,1,2,5,3,4,6]", save["visitedRoomIndex"].ToJsonString());
        Assert.Equal(0, (int)save["numberOfKey"]);
        Assert.Contains("{\"questId\":1,\"pourcentAchieved\":100}", File.ReadAllText(Path.Combine(dir, "player.json")));
    }

    [Fact]
    public void Quest4HiddenRoomOpensOnlyOnceTheLeverIsPulledPastTheSignAndTheVaseBeyondBreaks()
    {
        string dir = AtQuest(4);
        string output = HostRun.Run(dir, Launch + "key Return\nkey Return\nkey Return\nkey Return\nframes 15\n" + Go("Up") + Fight(8) + "click HelpWindow.close\n" + Go("Left")
            + Go("Up") + "texts\nclick SignModal.Hide\nframes 30\n" + Go("Down") + Go("Right", 150) + Go("Right") + Go("Left") + Go("Left") + Go("Left") + "quit\n");
        Assert.Contains("signModal/signText: A lever opens a hidden passage.", output);
        JsonNode save = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "dip.json")));
        // roomList[4] flagged isRevealedByToggle marks the hidden room opened by the lever;
        // vaseDiscoveredList [1] records the broken vase.
        Assert.True((bool)save["dungeon"]["roomList"][4]["isRevealedByToggle"]);
        Assert.Equal("[0,1,6,2,4,3]", save["visitedRoomIndex"].ToJsonString());
        Assert.Equal(4, (int)save["currentRoomIndex"]);
        Assert.Equal("[1]", save["vaseDiscoveredList"].ToJsonString());
        // resumed in the hidden room, the hero walks back through the passage opened by the lever
        HostRun.Run(dir, "frames 15\n" + Go("Right") + "quit\n");
        // One move right from room 4 reaches room 1, so the passage stays open after a reload.
        Assert.Equal(1, (int)JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "dip.json")))["currentRoomIndex"]);
    }

    [Fact]
    public void AnOutOfFightSkillFromTheSkillsBarSpendsItsCost()
    {
        // A new game walked to the first stop; the skill is used from the bar before any fight,
        // and the stamina line is read 120 frames later.
        string output = HostRun.Run(HostRun.NewDataDir(), "click Menus.OnButtonClick CampaignScene\nframes 15\nclick ExplorationMain.hideIntroductionText\nframes 40\n"
            + "key Return\nkey Return\nframes 10\nkey Return\nkey Return\nwait 0.6\nclick SkillOutFight#0.useSkill\nclick CharSkillToUse.useSkillOutFight\nframes 120\ntexts\nquit\n");
        Assert.Contains("skillOutFightModal/charSkillToUse/staminaLeave: 38 / 43", output);
    }
}
