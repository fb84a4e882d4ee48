// The campaign map and dungeon exploration, played through the host from the start.
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class ExplorationTests
{
    const string Quest0ToTheFight = "click Menus.OnButtonClick CampaignScene\nframes 15\nclick ExplorationMain.hideIntroductionText\nframes 40\n"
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

    [Fact]
    public void AMagicDoorOpensWithItsPasswordOnAVaseThenASignAndAnEventToInspect()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, Quest0ToTheFight);
        string dip = Path.Combine(dir, "dip.json");
        JsonNode save = JsonNode.Parse(File.ReadAllText(dip));
        JsonNode room = save["dungeon"]["roomList"][1];
        save["currentRoomIndex"] = 0;
        room["group"] = null;
        room["hasMagicDoor"] = true;
        room["password"] = "rat";
        room["vase"] = 1;
        JsonNode last = save["dungeon"]["roomList"][2];
        last["secondaryEvent"] = JsonNode.Parse("{\"secondaryEventType\":9,\"inspectableElement\":{\"name\":\"CHEST\"}}");
        last["signPanel"] = JsonNode.Parse("{\"text\":\"Beware of rats\"}");
        File.WriteAllText(dip, save.ToJsonString());
        string output = HostRun.Run(dir, "frames 15\nwait 0.4\nkey UpArrow\nframes 40\ntype PasswordModal.passwordField rat\nclick PasswordModal.open\nframes 90\n"
            + "wait 0.4\nkey UpArrow\nframes 60\nclick SecondaryEventModal.inspectEvent\nframes 200\ntexts\nquit\n");
        Assert.Contains("secondaryEventModal/resultText: You feel refreshed", output);
        Assert.Contains("signModal/signText: Beware of rats", output);
        Assert.Contains("\"vaseDiscoveredList\":[1]", File.ReadAllText(dip));
    }
}
