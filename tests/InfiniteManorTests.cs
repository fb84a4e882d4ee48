// The infinite dungeon and the manor: a floor chosen, generated and played, through the host from the start; the generator's rules in process.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Drives the infinite dungeon and the manor through the host, editing the saved JSON between runs.
/// It also calls DungeonGenerator and DungeonValidator in process for floor 4 and floor 5
/// parameters.
/// </summary>
public class InfiniteManorTests
{
    // The moves to a room (the treasure, a group) on the floor that the game generated and saved, through as few groups, then
    // traps, as can be, each group fought and each trap set off; a position held twice is its first room (Room.Equals).
    static string MovesTo(JsonArray rooms, System.Func<JsonNode, bool> target)
    {
        // A room counts as guarded only if its group has at least one monster in position.
        System.Func<JsonNode, bool> hasGroup = r => r["group"]?["monsterInPositionList"]?.AsArray().Count > 0;
        // Encodes a position as posX·100 + posY, so a step of ±1 changes Y and a step of ±100
        // changes X.
        System.Func<JsonNode, int> pos = r => (int)r["posX"] * 100 + (int)r["posY"];
        var byPos = rooms.GroupBy(pos).ToDictionary(g => g.Key, g => g.First());
        // Builds a bare Room with only position and type, just enough to ask hasAnAccessToRoom
        // whether a move between two rooms is open.
        System.Func<JsonNode, Room> room = r => { Room made = new Room { posX = (int)r["posX"], posY = (int)r["posY"] }; made.setRoomType((int)r["roomType"]); return made; };
        JsonNode start = byPos[pos(rooms.First(r => (bool)r["isEntrance"]))];
        var from = new Dictionary<JsonNode, JsonNode> { [start] = null };
        var groups = new Dictionary<JsonNode, int> { [start] = 0 };
        // Relaxes costs until nothing improves, a Bellman–Ford style search over the room grid.
        for (bool changed = true; changed; )
        {
            changed = false;
            foreach (JsonNode at in groups.Keys.ToList())
                foreach (int step in new[] { 1, -1, 100, -100 })
                {
                    JsonNode next;
                    if (!byPos.TryGetValue(pos(at) + step, out next) || !room(at).hasAnAccessToRoom(room(next))) continue;
                    // A group costs 100 and a trap costs 1, so fewer groups always win while a
                    // path has under 100 traps. For example, one group and two traps (102) beats
                    // two groups and no traps (200).
                    int count = groups[at] + (hasGroup(next) ? 100 : 0) + ((int)next["trapId"] != 0 ? 1 : 0);
                    if (count < groups.GetValueOrDefault(next, int.MaxValue))
                    {
                        groups[next] = count;
                        from[next] = at;
                        changed = true;
                    }
                }
        }
        string moves = "";
        // Starts from the cheapest reachable target and walks back through from to the entrance,
        // whose from entry is null. If no target is reachable, First throws.
        for (JsonNode at = groups.Keys.Where(target).OrderBy(r => groups[r]).First(); from[at] != null; at = from[at])
        {
            // Moves are prepended, so the finished string runs from the entrance to the target. dx
            // = 1 is Right, dx = −1 is Left, dy = 1 is Up, and anything else is Down.
            int dx = (int)at["posX"] - (int)from[at]["posX"], dy = (int)at["posY"] - (int)from[at]["posY"];
            // A guarded room gets twelve fight rounds, each selecting spell 0 and clicking all six
            // monster positions. A trap room gets its trigger and the dismissal of the result.
            moves = "wait 1.2\nkey " + (dx == 1 ? "Right" : dx == -1 ? "Left" : dy == 1 ? "Up" : "Down") + "Arrow\nframes 60\n"
                + (hasGroup(at) ? "click MonsterModal.launchFight\nframes 90\n" + string.Concat(Enumerable.Repeat("click FightDialogBoxRaycast.Click\nframes 20\nclick SpellBehaviour#0.select\n"
                    + string.Concat(Enumerable.Range(0, 6).Select(i => "click MonsterInFight#" + i + ".PointerDown\nframes 5\n")) + "frames 300\n", 12)) + "click WinWindow.finishFight\nframes 30\nclick HelpWindow.close\n" : "")
                + ((int)at["trapId"] != 0 ? "click TrapModal.triggerTrap\nframes 150\nclick ExplorationMain.hideTrapResult\nframes 200\n" : "") + moves;
        }
        return moves;
    }

    [Fact]
    public void AnInfiniteFloorIsGeneratedResumedPlayedToItsTreasureInOneGoAndRaisesTheFloorAchievedAndTheFloorsShown()
    {
        string dir = HostRun.NewDataDir();
        // The first run only creates the save files that are edited below.
        HostRun.Run(dir, "quit\n");
        // a stronger team (two heroes at level 99), so that the floor's fights are won in a few rounds
        string team = Path.Combine(dir, "team.json");
        // Raises every level 1 in team.json to 99 by plain text replacement before parsing.
        JsonNode heroes = JsonNode.Parse(File.ReadAllText(team).Replace("\"level\":1,", "\"level\":99,"));
        JsonNode thorgrim = heroes["warriorList"][0].DeepClone();
        thorgrim["classeId"] = 1;
        thorgrim["position"] = 1;
        heroes["warriorList"].AsArray().Add(thorgrim);
        File.WriteAllText(team, heroes.ToJsonString());
        // Button #1 is tried first and expected to fail, because only floor 1 is open. Button #0
        // then launches floor 1.
        string output = HostRun.Run(dir, "click Menus.OnButtonClick InfiniteDungeonScene\ntexts\nclick InfiniteDungeonFloorLevel#1.launchButton\nclick InfiniteDungeonFloorLevel#0.launchButton\nframes 200\ntexts\nquit\n");
        // the floor is left at its entrance, resumed at the next start (Steam is up then too), and played through in one run
        JsonArray rooms = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "dip.json")))["dungeon"]["roomList"].AsArray();
        // The second run starts from the entrance saved in dip.json, follows the moves to the
        // treasure and confirms opening it.
        output += HostRun.Run(dir, "frames 15\n" + MovesTo(rooms, r => (bool)r["hasTreasure"]) + "click ConfirmDialog.confirm\nframes 200\ntexts\n"
            + "click TreasureWindow.continueAfterSave\nframes 10\ntexts\nclick InfiniteDungeonMain.ShowLeaderboard\nclick InfiniteDungeonMain.Back\nquit\n");
        Assert.Contains("error: InfiniteDungeonFloorLevel#1.launchButton is not interactable", output);
        Assert.Contains("DungeonFloorLevel(Clone)/floorText: Floor 20\n", output);
        // Up to the treasure window, the floor list shows no floor 21; it only appears after floor
        // 1 is achieved, as the next assertions check.
        Assert.DoesNotContain("Floor 21", output.Substring(0, output.IndexOf("treasureWindow")));
        Assert.Contains("ExplorationScene/gameModeText: Infinite mode Floor 1", output);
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
        // Setting the current quest to 21 makes flag 20, the manor quest, selectable.
        File.WriteAllText(player, File.ReadAllText(player).Replace("\"currentQuestNumber\":0", "\"currentQuestNumber\":21"));
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nclick FlagObject#20.OnMouseDown\nclick QuestDetailWindow.launchQuest\n"
            + "key Return\nkey Return\nkey Return\nkey Return\nframes 30\ntexts\nclick ManorFloorLevel#0.launchButton\nframes 200\nquit\n");
        Assert.Contains("ManorScene/manorFloorLevelList4/floorText: Floor 5", output);
        Assert.Contains("scene ExplorationScene", output);
        string dip = File.ReadAllText(Path.Combine(dir, "dip.json"));
        Assert.Contains("\"manorLevel\":1", dip);
        // Quest 20 lies between 11 and 29, so its dungeon theme is 2.
        Assert.Contains("\"theme\":2", dip);
        Assert.Contains("MANOR_DIALOG", File.ReadAllText(player));
    }

    /// <summary>
    /// Looks at the rooms next to the treasure for a group holding a boss. It indexes monsterList
    /// by monsterId, which GameDataIdsTests shows are the same.
    /// </summary>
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
        // Counts distinct grid positions, so rooms sharing a cell count once.
        Assert.True(dungeon.roomList.Select(r => r.posX * 100 + r.posY).Distinct().Count() >= 27);
        Assert.Equal(5, dungeon.getNumberOfTraps());
        Assert.True(dungeon.getEntranceRoom().posX == 6 && dungeon.getEntranceRoom().posY == 5);
        Assert.Single(dungeon.roomList, r => r.hasTreasure);
        Assert.True(HasBossBesideTreasure(dungeon));
        Assert.False(HasBossBesideTreasure(new DungeonGenerator(new InfiniteDungeonLevel { buildingLevel = -1, maxRooms = 36, maxThreat = 80, maxTrap = 5 }, -1, 4).generateDungeon(new System.Collections.Generic.List<int>())));
        // Passes if any of four dungeons is valid: the one already built or three freshly
        // generated ones.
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
        // Floor 3 (button #2) is locked while only floor 1 is open.
        Assert.Contains("error: ManorFloorLevel#2.launchButton is not interactable", output);
        Assert.Contains("scene ManorScene\nscene ExplorationScene", output);
        // the heroes, at 1 life, walk to the floor's nearest group (the only one on the way) and fight it
        JsonNode save = JsonNode.Parse(File.ReadAllText(dip));
        foreach (JsonNode hero in save["team"]["warriorList"].AsArray()) hero["life"] = 1;
        File.WriteAllText(dip, save.ToJsonString());
        // The target is any room with monsters, so the path ends at the cheapest such room.
        string moves = MovesTo(save["dungeon"]["roomList"].AsArray(), r => r["group"]?["monsterInPositionList"]?.AsArray().Count > 0);
        // The moves are cut before the scripted fight rounds; one spell on monster 0 is enough,
        // since the heroes are at 1 life and the fight is lost.
        output = HostRun.Run(dir, "frames 15\n" + moves.Substring(0, moves.IndexOf("click FightDialogBoxRaycast")) + "click SpellBehaviour#0.select\nclick MonsterInFight#0.PointerDown\nframes 300\ntexts\nclick GameOverWindow.ExitDungeon\nframes 20\nquit\n");
        Assert.Contains("FightScene/gameOverWindow/continueText: Click to continue", output);
        // Manor floors report their analytics under the manor's quest, quest_20.
        Assert.Contains("Analytics event GAME_OVER {quest=quest_20}", HostRun.Errors);
        Assert.EndsWith("scene CampaignScene\n", output);
        // After leaving through the game-over window, the saved dungeon is cleared.
        Assert.Contains("\"dungeon\":null", File.ReadAllText(dip));
    }
}
