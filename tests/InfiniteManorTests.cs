// The infinite dungeon and the manor: a floor chosen, generated and played, through the host from the start; the generator's rules in process.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class InfiniteManorTests
{
    [Fact]
    public void AnInfiniteFloorIsGeneratedAndItsTreasureRaisesTheFloorAchievedAndTheFloorsShown()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(dir, "click Menus.OnButtonClick InfiniteDungeonScene\ntexts\nclick InfiniteDungeonFloorLevel#1.launchButton\n"
            + "click InfiniteDungeonFloorLevel#0.launchButton\nframes 200\ntexts\nquit\n");
        Assert.Contains("error: InfiniteDungeonFloorLevel#1.launchButton is not interactable", output);
        Assert.Contains("DungeonFloorLevel(Clone)/floorText: Floor 20\n", output.Replace("\r", ""));
        Assert.DoesNotContain("Floor 21", output);
        Assert.Contains("ExplorationScene/gameModeText: Infinite mode Floor 1", output);
        // the generated floor, left mid-way, is made short: its treasure beside the entrance, no monster, no trap
        string dip = Path.Combine(dir, "dip.json");
        JsonNode save = JsonNode.Parse(File.ReadAllText(dip));
        JsonArray rooms = save["dungeon"]["roomList"].AsArray();
        System.Func<JsonNode, Room> room = r => { Room made = new Room { posX = (int)r["posX"], posY = (int)r["posY"] }; made.setRoomType((int)r["roomType"]); return made; };
        Room entrance = room(rooms.First(r => (bool)r["isEntrance"]));
        Room next = rooms.Select(room).First(r => System.Math.Abs(r.posX - 6) + System.Math.Abs(r.posY - 5) == 1 && rooms.Select(room).Where(o => o.posX == r.posX && o.posY == r.posY).All(entrance.hasAnAccessToRoom));
        int dx = next.posX - 6, dy = next.posY - 5;
        foreach (JsonNode r in rooms)
        {
            r["group"] = null;
            r["trapId"] = 0;
            r["hasTreasure"] = (int)r["posX"] == next.posX && (int)r["posY"] == next.posY;
        }
        File.WriteAllText(dip, save.ToJsonString());
        string key = dx == 1 ? "RightArrow" : dx == -1 ? "LeftArrow" : dy == 1 ? "UpArrow" : "DownArrow";
        output = HostRun.Run(dir, "frames 15\nwait 0.4\nkey " + key + "\nframes 60\nclick ConfirmDialog.confirm\nframes 200\ntexts\n"
            + "click TreasureWindow.continueAfterSave\nframes 10\ntexts\nclick InfiniteDungeonMain.ShowLeaderboard\nclick InfiniteDungeonMain.Back\nquit\n");
        Assert.Contains("treasureWindow/dungeonName: Floor 1", output);
        Assert.Contains("InfiniteDungeonScene/floorAchievedText: Floor 1", output);
        Assert.Contains("DungeonFloorLevel(Clone)/floorText: Floor 21", output);
        Assert.Contains("Open URL: http://steamcommunity.com/stats/", output);
        Assert.Contains("scene CampaignScene", output);
        Assert.Contains("submit score : 1 for leaderboard : endless_dungeon", HostRun.Errors);
        Assert.Contains("leader board found", HostRun.Errors);
        Assert.Contains("\"floorAchieved\":1", File.ReadAllText(Path.Combine(dir, "player.json")));
    }

    [Fact]
    public void TheManorFromItsFlagShowsItsFiveFloorsAndLaunchesTheFirst()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        string player = Path.Combine(dir, "player.json");
        File.WriteAllText(player, File.ReadAllText(player).Replace("\"currentQuestNumber\":0", "\"currentQuestNumber\":21"));
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nclick FlagObject#20.OnMouseDown\nclick QuestDetailWindow.launchQuest\n"
            + "key Return\nkey Return\nkey Return\nkey Return\nframes 30\ntexts\nclick ManorFloorLevel#0.launchButton\nframes 200\nquit\n");
        Assert.Contains("ManorScene/manorFloorLevelList4/floorText: Floor 5", output);
        Assert.Contains("scene ExplorationScene", output);
        string dip = File.ReadAllText(Path.Combine(dir, "dip.json"));
        Assert.Contains("\"manorLevel\":1", dip);
        Assert.Contains("\"theme\":2", dip);
        Assert.Contains("MANOR_DIALOG", File.ReadAllText(player));
    }

    static bool HasBossBesideTreasure(Dungeon dungeon)
    {
        Room treasure = dungeon.getTreasureRoom();
        return dungeon.getAdajacentsRoomsForPos(treasure.posX, treasure.posY).getAdjacentRoomList()
            .Any(r => r.hasAGroup() && r.getMonsterGroup().monsterInPositionList.Any(m => GameModel.Instance.monsterList.ElementAt(m.monsterId).isABoss));
    }

    [Fact]
    public void AnInfiniteFloorsDungeonHasItsRoomsTrapsAndABossEveryFifthFloorAndPassesTheValidatorWithinTheMainsTries()
    {
        InProcess.FreshPlayer();
        // floor 5 as InfiniteDungeonMain.generateDungeon sizes it
        DungeonGenerator generator = new DungeonGenerator(new InfiniteDungeonLevel { buildingLevel = -1, maxRooms = 36, maxThreat = 80, maxTrap = 5 }, -1, 5);
        Dungeon dungeon = generator.generateDungeon(new System.Collections.Generic.List<int>());
        Assert.True(dungeon.roomList.Select(r => r.posX * 100 + r.posY).Distinct().Count() >= 27);
        Assert.Equal(5, dungeon.getNumberOfTraps());
        Assert.True(dungeon.getEntranceRoom().posX == 6 && dungeon.getEntranceRoom().posY == 5);
        Assert.Single(dungeon.roomList, r => r.hasTreasure);
        Assert.True(HasBossBesideTreasure(dungeon));
        Assert.False(HasBossBesideTreasure(new DungeonGenerator(new InfiniteDungeonLevel { buildingLevel = -1, maxRooms = 36, maxThreat = 80, maxTrap = 5 }, -1, 4).generateDungeon(new System.Collections.Generic.List<int>())));
        Assert.Contains(Enumerable.Range(0, 4), i => DungeonValidator.isDungeonValid(i == 0 ? dungeon : generator.generateDungeon(new System.Collections.Generic.List<int>()), false));
    }

    [Fact]
    public void AFloorButtonOfTheQuestDetailEntersTheManorAndAFloorsLostFightLeadsBackToTheCampaign()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        string player = Path.Combine(dir, "player.json"), dip = Path.Combine(dir, "dip.json");
        File.WriteAllText(player, File.ReadAllText(player).Replace("\"currentQuestNumber\":0", "\"currentQuestNumber\":21"));
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nclick FlagObject#20.OnMouseDown\nclick ManorFloorLevel#2.launchButton\nclick ManorFloorLevel#0.launchButton\n"
            + "key Return\nkey Return\nkey Return\nkey Return\nframes 30\nclick ManorFloorLevel#0.launchButton\nframes 200\nquit\n");
        Assert.Contains("error: ManorFloorLevel#2.launchButton is not interactable", output);
        Assert.Contains("scene ManorScene\nscene ExplorationScene", output);
        // the floor's first group waits in the room that the entrance opens onto (a short walk), against heroes at 1 life
        JsonNode save = JsonNode.Parse(File.ReadAllText(dip));
        JsonArray rooms = save["dungeon"]["roomList"].AsArray();
        System.Func<JsonNode, Room> room = r => { Room made = new Room { posX = (int)r["posX"], posY = (int)r["posY"] }; made.setRoomType((int)r["roomType"]); return made; };
        Room entrance = room(rooms.First(r => (bool)r["isEntrance"]));
        JsonNode next = rooms.First(r => System.Math.Abs((int)r["posX"] - 6) + System.Math.Abs((int)r["posY"] - 5) == 1 && !(bool)r["hasTreasure"] && entrance.hasAnAccessToRoom(room(r)));
        next["group"] = rooms.First(r => r["group"]?["monsterInPositionList"]?.AsArray().Count > 0)["group"].DeepClone();
        next["trapId"] = 0;
        foreach (JsonNode hero in save["team"]["warriorList"].AsArray()) hero["life"] = 1;
        File.WriteAllText(dip, save.ToJsonString());
        int dx = (int)next["posX"] - 6, dy = (int)next["posY"] - 5;
        output = HostRun.Run(dir, "frames 15\nwait 0.4\nkey " + (dx == 1 ? "RightArrow" : dx == -1 ? "LeftArrow" : dy == 1 ? "UpArrow" : "DownArrow") + "\nframes 60\nclick MonsterModal.launchFight\nframes 90\n"
            + "click SpellBehaviour#0.select\nclick MonsterInFight#0.PointerDown\nframes 300\ntexts\nclick GameOverWindow.ExitDungeon\nframes 20\nquit\n");
        Assert.Contains("FightScene/gameOverWindow/continueText: Click to continue", output);
        Assert.Contains("Analytics event GAME_OVER {quest=quest_20}", HostRun.Errors);
        Assert.EndsWith("scene CampaignScene\n", output);
        Assert.Contains("\"dungeon\":null", File.ReadAllText(dip));
    }
}
