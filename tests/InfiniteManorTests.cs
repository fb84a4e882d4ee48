// The infinite dungeon and the manor: a floor chosen, generated and played, through the host from the start; the generator's rules in process.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

public class InfiniteManorTests
{
    // The moves to the treasure on the floor that the game generated and logged (the last dungeon logged before it is found
    // valid), through as few groups as can be, each group fought and each trap set off; a position held twice is its first room (Room.Equals).
    static string ToTheTreasure(string log)
    {
        JsonArray rooms = JsonNode.Parse(log.Split('\n').Last(l => l.StartsWith("{\"maxSecondaryEvent\"") && log.IndexOf(l) < log.IndexOf("Dungeon valid")))["roomList"].AsArray();
        System.Func<JsonNode, int> pos = r => (int)r["posX"] * 100 + (int)r["posY"];
        var byPos = rooms.GroupBy(pos).ToDictionary(g => g.Key, g => g.First());
        System.Func<JsonNode, Room> room = r => { Room made = new Room { posX = (int)r["posX"], posY = (int)r["posY"] }; made.setRoomType((int)r["roomType"]); return made; };
        JsonNode start = byPos[pos(rooms.First(r => (bool)r["isEntrance"]))];
        var from = new Dictionary<JsonNode, JsonNode> { [start] = null };
        var groups = new Dictionary<JsonNode, int> { [start] = 0 };
        for (bool changed = true; changed; )
        {
            changed = false;
            foreach (JsonNode at in groups.Keys.ToList())
                foreach (int step in new[] { 1, -1, 100, -100 })
                {
                    JsonNode next;
                    int count = groups[at] + 1;
                    if (byPos.TryGetValue(pos(at) + step, out next) && room(at).hasAnAccessToRoom(room(next)) && (count -= next["group"] == null ? 1 : 0) < groups.GetValueOrDefault(next, int.MaxValue))
                    {
                        groups[next] = count;
                        from[next] = at;
                        changed = true;
                    }
                }
        }
        string moves = "";
        for (JsonNode at = byPos[pos(rooms.Single(r => (bool)r["hasTreasure"]))]; from[at] != null; at = from[at])
        {
            int dx = (int)at["posX"] - (int)from[at]["posX"], dy = (int)at["posY"] - (int)from[at]["posY"];
            moves = "wait 1.2\nkey " + (dx == 1 ? "Right" : dx == -1 ? "Left" : dy == 1 ? "Up" : "Down") + "Arrow\nframes 60\n"
                + (at["group"] != null ? "click MonsterModal.launchFight\nframes 90\n" + string.Concat(Enumerable.Repeat("click FightDialogBoxRaycast.Click\nframes 20\nclick SpellBehaviour#0.select\n"
                    + string.Concat(Enumerable.Range(0, 6).Select(i => "click MonsterInFight#" + i + ".PointerDown\nframes 5\n")) + "frames 300\n", 12)) + "click WinWindow.finishFight\nframes 30\nclick HelpWindow.close\n" : "")
                + ((int)at["trapId"] != 0 ? "click TrapModal.triggerTrap\nframes 150\nclick ExplorationMain.hideTrapResult\nframes 200\n" : "") + moves;
        }
        return moves;
    }

    [Fact]
    public void AnInfiniteFloorIsGeneratedPlayedToItsTreasureInOneGoAndRaisesTheFloorAchievedAndTheFloorsShown()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        // a stronger team (two heroes at level 99), so that the floor's fights are won in a few rounds
        string team = Path.Combine(dir, "team.json");
        JsonNode heroes = JsonNode.Parse(File.ReadAllText(team).Replace("\"level\":1,", "\"level\":99,"));
        JsonNode thorgrim = heroes["warriorList"][0].DeepClone();
        thorgrim["classeId"] = 1;
        thorgrim["position"] = 1;
        heroes["warriorList"].AsArray().Add(thorgrim);
        File.WriteAllText(team, heroes.ToJsonString());
        string errors = "", output = "";
        var info = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = dir };
        info.Environment["GAME_DATA_DIR"] = dir;
        info.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:9";
        using (Process host = Process.Start(info))
        {
            host.ErrorDataReceived += (o, e) => { lock (info) errors += e.Data + "\n"; };
            host.OutputDataReceived += (o, e) => { lock (info) output += e.Data + "\n"; };
            host.BeginErrorReadLine();
            host.BeginOutputReadLine();
            host.StandardInput.Write("click Menus.OnButtonClick InfiniteDungeonScene\ntexts\nclick InfiniteDungeonFloorLevel#1.launchButton\nclick InfiniteDungeonFloorLevel#0.launchButton\nframes 200\ntexts\n");
            host.StandardInput.Flush();
            // the player looks at the floor once it is made
            for (int i = 0; i < 600 && !errors.Contains("launch with theme"); i++) Thread.Sleep(100);
            host.StandardInput.Write(ToTheTreasure(errors) + "click ConfirmDialog.confirm\nframes 200\ntexts\n"
                + "click TreasureWindow.continueAfterSave\nframes 10\ntexts\nclick InfiniteDungeonMain.ShowLeaderboard\nclick InfiniteDungeonMain.Back\nquit\n");
            host.StandardInput.Close();
            host.WaitForExit();
        }
        Assert.Contains("error: InfiniteDungeonFloorLevel#1.launchButton is not interactable", output);
        Assert.Contains("DungeonFloorLevel(Clone)/floorText: Floor 20\n", output);
        Assert.DoesNotContain("Floor 21", output.Substring(0, output.IndexOf("treasureWindow")));
        Assert.Contains("ExplorationScene/gameModeText: Infinite mode Floor 1", output);
        Assert.Contains("treasureWindow/dungeonName: Floor 1", output);
        Assert.Contains("InfiniteDungeonScene/floorAchievedText: Floor 1", output);
        Assert.Contains("DungeonFloorLevel(Clone)/floorText: Floor 21", output);
        Assert.Contains("Open URL: http://steamcommunity.com/stats/", output);
        Assert.Contains("scene CampaignScene", output);
        Assert.Contains("submit score : 1 for leaderboard : endless_dungeon", errors);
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
}
