// The campaign map and dungeon exploration, played through the host from the start.
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class ExplorationTests
{
    internal const string Quest0ToTheFight = "click Menus.OnButtonClick CampaignScene\nframes 15\nclick ExplorationMain.hideIntroductionText\nframes 40\n"
        + "key Return\nkey Return\nframes 10\nkey Return\nkey Return\nwait 0.4\nkey UpArrow\nframes 60\ntexts\nclick MonsterModal.launchFight\nframes 90\nquit\n";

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
        Assert.Contains("\"currentRoomIndex\":1", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    [Fact]
    public void ADungeonLeftMidWayResumesAtStartAndQuest0EndsWithItsTreasureAndQuest1Open()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, Quest0ToTheFight);
        Edit(dir, "dip.json", "\"cleanedRoomIndex\":\\[\\]", "\"cleanedRoomIndex\":[1]");
        string output = HostRun.Run(dir, "frames 15\nwait 0.4\nkey UpArrow\nframes 60\nclick ConfirmDialog.confirm\nframes 200\ntexts\n"
            + "click TreasureWindow.continueAfterSave\nframes 10\ntexts\nquit\n");
        Assert.DoesNotContain("scene MenuScene", output);
        Assert.Contains("treasureWindow/dungeonName: The rat cellar", output);
        Assert.Contains("scene CampaignScene", output);
        Assert.Contains("questDetail/dungeonNameText: The spider den", output);
        string player = File.ReadAllText(Path.Combine(dir, "player.json"));
        Assert.Contains("\"currentQuestNumber\":1", player);
        Assert.Contains("\"gold\":110", player);
        Assert.Contains("\"itemId\":10000", File.ReadAllText(Path.Combine(dir, "inventory.json")));
        Assert.Contains("\"dungeon\":null", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    [Fact]
    public void TheMapShowsTheQuestsReachedLaunchesOneAfterItsDialogAndLeavingGoesBackToTheMap()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        Edit(dir, "player.json", "\"currentQuestNumber\":0", "\"currentQuestNumber\":1");
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nclick FlagManager.showPrevious\ntexts\nclick FlagObject#1.OnMouseDown\n"
            + "click FlagManager.zoomMore\nclick QuestDetailWindow.launchQuestHeroic\nclick QuestDetailWindow.launchQuest\ntexts\n"
            + "key Return\nkey Return\nkey Return\nkey Return\nframes 30\nclick ExplorationMain.showConfirmDialog\nclick ConfirmDialog.confirm\nframes 10\nquit\n");
        Assert.Contains("questDetail/dungeonNameText: The rat cellar", output);
        Assert.Contains("dialogModal/dialogStep1/nameText: Thorgrim", output);
        Assert.Contains("scene ExplorationScene\nscene CampaignScene", output.Replace("\r", ""));
        Assert.Contains("\"dungeon\":null", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    // Quest 0 played to its fight, then its saved dungeon rebuilt by the test and resumed from the entrance.
    static string Quest0Rebuilt(System.Action<JsonNode> change)
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, Quest0ToTheFight);
        string dip = Path.Combine(dir, "dip.json");
        JsonNode save = JsonNode.Parse(File.ReadAllText(dip));
        save["currentRoomIndex"] = 0;
        save["dungeon"]["roomList"][1]["group"] = null;
        change(save);
        File.WriteAllText(dip, save.ToJsonString());
        return dir;
    }

    [Fact]
    public void AMagicDoorOpensWithItsPasswordOnAVaseThenASignAndAnEventToInspect()
    {
        string dir = Quest0Rebuilt(save =>
        {
            JsonNode room = save["dungeon"]["roomList"][1], last = save["dungeon"]["roomList"][2];
            room["hasMagicDoor"] = true;
            room["password"] = "rat";
            room["vase"] = 1;
            last["secondaryEvent"] = JsonNode.Parse("{\"secondaryEventType\":9,\"inspectableElement\":{\"name\":\"CHEST\"}}");
            last["signPanel"] = JsonNode.Parse("{\"text\":\"Beware of rats\"}");
        });
        string output = HostRun.Run(dir, "frames 15\nwait 0.4\nkey UpArrow\nframes 40\ntype PasswordModal.passwordField rat\nclick PasswordModal.open\nframes 90\n"
            + "wait 0.4\nkey UpArrow\nframes 60\nclick SecondaryEventModal.inspectEvent\nframes 200\ntexts\nquit\n");
        Assert.Contains("secondaryEventModal/resultText: You feel refreshed", output);
        Assert.Contains("signModal/signText: Beware of rats", output);
        Assert.Contains("\"vaseDiscoveredList\":[1]", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    const string ThroughTheTrap = "frames 15\nwait 0.4\nkey UpArrow\nframes 60\nclick TrapModal.triggerTrap\nframes 150\nclick ExplorationMain.hideTrapResult\nframes 200\ntexts\n";

    [Fact]
    public void ATrapHurtsAKeyOpensTheDoorBeyond()
    {
        string dir = Quest0Rebuilt(save =>
        {
            save["dungeon"]["roomList"][1]["trapId"] = 3;
            save["dungeon"]["roomList"][1]["hasKey"] = true;
            save["dungeon"]["roomList"][2]["hasDoor"] = true;
        });
        string output = HostRun.Run(dir, ThroughTheTrap + "click InfoContainer.hide\nwait 1.2\nkey UpArrow\nframes 120\ntexts\nquit\n");
        Assert.Contains("infoContainer/infoText: You found a key", output);
        Assert.Contains("confirmOpenTreasureDialog", output);
        string dip = File.ReadAllText(Path.Combine(dir, "dip.json"));
        Assert.Contains("\"life\":51", dip);
        Assert.Contains("\"numberOfKey\":0", dip);
    }

    [Fact]
    public void ATrapThatKillsTheLastHeroEndsTheDungeonOnGameOverAndGoesBackToTheMap()
    {
        string dir = Quest0Rebuilt(save =>
        {
            save["dungeon"]["roomList"][1]["trapId"] = 3;
            save["team"]["warriorList"][0]["life"] = 5;
        });
        string output = HostRun.Run(dir, ThroughTheTrap + "click GameOverWindow.ExitDungeon\nframes 20\nquit\n");
        Assert.Contains("GAME_OVER_EXPLO(Clone)/continueText", output);
        Assert.Contains("scene CampaignScene", output);
        Assert.Contains("\"dungeon\":null", File.ReadAllText(Path.Combine(dir, "dip.json")));
    }

    [Fact]
    public void ALeverRevealsTheKeyItHidAndAPortalCarriesTheHeroToItsOtherEnd()
    {
        string dir = Quest0Rebuilt(save =>
        {
            JsonArray rooms = save["dungeon"]["roomList"].AsArray();
            JsonNode far = rooms[2].DeepClone();
            rooms[1]["portal"] = JsonNode.Parse("{\"portalId\":1}");
            rooms[1]["toggleSwitch"] = JsonNode.Parse("{\"toggleId\":1}");
            rooms[2]["toggleSwitchActionLinked"] = JsonNode.Parse("{\"toggleSwitchId\":1,\"toggleSwitchType\":5}");
            rooms[2]["hasKey"] = true;
            far["posX"] = 8;
            far["posY"] = 5;
            far["hasTreasure"] = false;
            far["linkedToPortalId"] = 1;
            rooms.Add(far);
        });
        HostRun.Run(dir, "frames 15\nwait 0.4\nkey UpArrow\nframes 150\nquit\n");
        JsonNode save = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "dip.json")));
        Assert.Equal(3, (int)save["currentRoomIndex"]);
        Assert.True((bool)save["dungeon"]["roomList"][2]["isRevealedByToggle"]);
    }

    [Fact]
    public void AnOutOfFightSkillFromTheSkillsBarSpendsItsCost()
    {
        string dir = Quest0Rebuilt(save => { });
        string output = HostRun.Run(dir, "frames 15\nwait 0.6\nclick SkillOutFight#0.useSkill\nclick CharSkillToUse.useSkillOutFight\nframes 120\ntexts\nquit\n");
        Assert.Contains("skillOutFightModal/charSkillToUse/staminaLeave: 38 / 43", output);
    }
}
