/*
 * Plays the arena, friend invites, friend matches and the settings code and reset through the host
 * against a fresh GameServerRun. State is seeded by posting JSON straight to the server and by
 * editing player.json. The last test loses a friend-match fight in process and checks what is sent
 * to the server.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

// Online play through the host, against the server stand-in started by each test.
public class OnlinePlayTests
{
    /// <summary>
    /// Pia is the same id as HostRun.Run's default steamId, so runs for that player need no
    /// steamId; runs for Bob pass steamId: Bob.
    /// </summary>
    const string Pia = "76561197960265729", Bob = "76561197960265730";
    /// <summary>
    /// Two rooms: the entrance at (6,5) and the treasure at (6,6), one UpArrow away, which is why
    /// ToTheTreasure presses only that key.
    /// </summary>
    const string Dungeon = "{\"dungeonUniqueId\":\"d\",\"roomList\":[{\"posX\":6,\"posY\":5,\"roomType\":12,\"isEntrance\":true},{\"posX\":6,\"posY\":6,\"roomType\":11,\"hasTreasure\":true}],\"treasure\":{\"gold\":20,\"dropList\":[]}}";

    /// <summary>
    /// Builds the identity part of each request body, with extra fields appended inside the braces.
    /// </summary>
    static string Id(string id, string more = "") { return "{\"deviceId\":\"" + id + "\",\"secretKey\":null,\"platform\":0" + more + "}"; }

    // A save past quest 5; with a name, a profile registered on the server with that dungeon.
    static string Player(GameServerRun server, string id, string name = null, string dungeon = "null")
    {
        string dir = HostRun.NewDataDir(), file = Path.Combine(dir, "player.json");
        // A run that quits at once creates player.json, which is then edited.
        HostRun.Run(dir, "quit\n");
        JsonNode save = JsonNode.Parse(File.ReadAllText(file));
        save["questFinishedList"] = JsonNode.Parse("[{\"questId\":5,\"pourcentAchieved\":100}]");
        if (name != null)
        {
            string profile = Id(id, ",\"playerName\":\"" + name + "\",\"iconName\":\"icon1\",\"points\":0,\"created\":1,\"savedOnline\":true,\"dungeon\":" + dungeon);
            server.Post("/save", profile);
            // The same profile is registered on the server and stored in the save, so the game
            // starts already signed in.
            save["onlineProfile"] = JsonNode.Parse(profile);
        }
        File.WriteAllText(file, save.ToJsonString());
        return dir;
    }

    [Fact]
    public void TheArenaAsksForAProfileRefusesAnEmptyNameAndRegistersNameIconAndPlatformId()
    {
        using var server = new GameServerRun();
        string dir = Player(server, Pia);
        string output = HostRun.Run(dir, "click Menus.OnButtonClick ArenaScene\nclick ProfileMain.validate\ntexts\ntype ProfileMain.playerName Pia\n"
            + "click IconPicker#1.OnMouseDown\nclick ProfileMain.validate\nframes 3\ntexts\nquit\n", server: server.Url);
        // The first validate has an empty name and must be refused before the name is typed.
        Assert.Contains("ProfileScene/infoContainer/infoText: Please choose a name", output);
        Assert.Contains("ArenaScene/playerNameText: Pia", output);
        Assert.Contains("\"savedOnline\":true", File.ReadAllText(Path.Combine(dir, "player.json")));
        // Picker #1 stores icon2, as the server's copy of the profile shows.
        Assert.Contains("\"playerName\":\"Pia\",\"iconName\":\"icon2\"", server.Post("/get", Id(Pia)).body);
    }

    [Fact]
    public void AMatchLeftInTheOpponentsDungeonIsStoredAsALossWithItsHash()
    {
        using var server = new GameServerRun();
        server.Post("/save", Id("max", ",\"playerName\":\"Max\",\"iconName\":\"icon1\",\"points\":0,\"created\":1,\"savedOnline\":true,\"dungeon\":" + Dungeon));
        string dir = Player(server, Pia, "Pia", Dungeon);
        string output = HostRun.Run(dir, "click Menus.OnButtonClick ArenaScene\nclick ArenaMain.matchmakingButtonPressed\nframes 3\ntexts\nframes 70\n"
            + "click ExplorationMain.exitDungeon\nframes 3\nclick ArenaMain.filterAttackerClicked\nframes 3\ntexts\nquit\n", server: server.Url);
        Assert.Contains("PVPWindow/player2/playerNameText: Max", output);
        Assert.Contains("scene ExplorationScene", output);
        // The host writes the match hash to standard error when the match is stored.
        Assert.Contains("hash : 1ASH_ORIGIN_PLACEHOLDER", HostRun.Errors);
        Assert.Contains("historyPrefab(Clone)/playerNameText: Max", output);
        // Leaving the opponent's dungeon through exitDungeon is recorded in the attacker history
        // with result 1.
        Assert.Contains("\"result\":1", server.Post("/history", Id(Pia, ",\"attacker\":true")).body);
    }

    [Fact]
    public void AFriendIsInvitedByNameAndAcceptsThenAMatchIsProposedAndRefused()
    {
        using var server = new GameServerRun();
        string pia = Player(server, Pia, "Pia", Dungeon), bob = Player(server, Bob, "Bob");
        HostRun.Run(bob, "click Menus.OnButtonClick FriendsScene\nclick FriendsMain.addFriend\ntype FriendsMain.friendNameInputField Nobody\n"
            + "click FriendsMain.inviteFriend\ntype FriendsMain.friendNameInputField Pia\nclick FriendsMain.inviteFriend\nquit\n", server: server.Url, steamId: Bob);
        // Inviting a name with no profile gives a not-found error; the second invite uses a
        // registered name.
        Assert.Contains("ERROR_PLAYER_NOT_FOUND", HostRun.Errors);
        string output = HostRun.Run(pia, "click Menus.OnButtonClick FriendsScene\nframes 3\nclick FriendPrefab#0.acceptButton\nframes 3\n"
            + "click FriendPrefab#0.challengeButton\nframes 3\ntexts\nquit\n", server: server.Url);
        Assert.Contains("friendList/friendPrefab(Clone)/playerNameText: Bob", output);
        // The other player sees one pending friend event on the menu bar after the first player
        // accepts and challenges.
        Assert.Contains("Menus/bottomBar/friendText: 1", HostRun.Run(bob, "frames 3\ntexts\nquit\n", server: server.Url, steamId: Bob));
        HostRun.Run(bob, "click Menus.OnButtonClick FriendsScene\nframes 3\nclick FriendMatchRequestPrefab#0.refuseButton\nframes 3\nquit\n", server: server.Url, steamId: Bob);
        // After the refusal, no match request is left for the first player.
        Assert.Contains("\"requests\":[]", server.Post("/friends/match_history", Id(Pia)).body);
    }

    [Fact]
    public void ASpecialKeyIsRefusedAndAResetDeletesTheProfileAndStartsANewGame()
    {
        using var server = new GameServerRun();
        string dir = Player(server, Pia, "Pia");
        string output = HostRun.Run(dir, "scene SettingsScene\nclick SettingsMain.showCodePopup\ntype SettingsMain.codeField ABCD\nclick SettingsMain.validateACode\n"
            + "frames 3\ntexts\nclick SettingsMain.resetTheGame\nframes 3\nquit\n", server: server.Url);
        // The code ABCD is refused with the ERROR message.
        Assert.Contains("SettingsScene/infoContainer/infoText: ERROR", output);
        Assert.Contains("ERROR_PLAYER_NOT_FOUND", server.Post("/get", Id(Pia)).body);
        // After the reset, the save starts from quest 0 with no finished quests and an empty
        // profile name.
        Assert.Contains("\"currentQuestNumber\":0,\"floorAchieved\":0,\"questFinishedList\":[],\"onlineProfile\":{\"playerName\":\"\"", File.ReadAllText(Path.Combine(dir, "player.json")));
    }

    const string ToTheTreasure = "frames 90\nwait 0.4\nkey UpArrow\nframes 60\nclick ConfirmDialog.confirm\nframes 200\ntexts\nclick TreasureWindow.continueAfterSave\nframes 5\ntexts\nquit\n";

    [Fact]
    public void WithNoOpponentTheArenaShowsItsErrorAndAMatchWonAtTheTreasureBringsItsPoints()
    {
        using var server = new GameServerRun();
        string dir = Player(server, Pia, "Pia", Dungeon);
        // With no other profile on the server, matchmaking fails with error #A500.
        Assert.Contains("infoText: Technical error #A500", HostRun.Run(dir, "click Menus.OnButtonClick ArenaScene\nclick ArenaMain.matchmakingButtonPressed\nframes 3\ntexts\nquit\n", server: server.Url));
        server.Post("/save", Id("max", ",\"playerName\":\"Max\",\"iconName\":\"icon1\",\"points\":0,\"created\":1,\"savedOnline\":true,\"dungeon\":" + Dungeon));
        string output = HostRun.Run(dir, "click Menus.OnButtonClick ArenaScene\nclick ArenaMain.matchmakingButtonPressed\n" + ToTheTreasure, server: server.Url);
        Assert.Contains("treasureWindow/dungeonName: Dungeon of Max", output);
        Assert.Contains("hash : 2ASH_ORIGIN_PLACEHOLDER", HostRun.Errors);
        // Winning at the treasure raises the player's points from 0 to 16.
        Assert.Contains("ArenaScene/rankText: 16 points", output);
    }

    [Fact]
    public void AFriendMatchsSecondHalfIsPlayedWithContinueAndItsResultShownToBoth()
    {
        using var server = new GameServerRun();
        string pia = Player(server, Pia, "Pia", Dungeon), bob = Player(server, Bob, "Bob", Dungeon);
        // The match is set up on the server directly: an invite, its acceptance, and the other
        // side's result 1 for match 1.
        server.Post("/friends/match_invite", Id(Pia, ",\"friendId\":\"" + Bob + "\",\"friendPlatform\":0"));
        server.Post("/friends/match_accept", Id(Bob, ",\"friendId\":\"" + Pia + "\",\"friendPlatform\":0"));
        server.Post("/friends/match_result", Id(Bob, ",\"matchId\":1,\"result\":1"));
        string output = HostRun.Run(pia, "click Menus.OnButtonClick FriendsScene\nframes 3\nclick FriendMatchRequestPrefab#0.playButton\n" + ToTheTreasure, server: server.Url);
        Assert.Contains("treasureWindow/dungeonName: Dungeon of Bob", output);
        Assert.Contains("friendMatchDoneList/friendHistoryPrefab(Clone)/playerNameText: Bob", output);
        Assert.Contains("friendHistoryPrefab(Clone)/playerNameText: Pia", HostRun.Run(bob, "click Menus.OnButtonClick FriendsScene\nframes 3\ntexts\nquit\n", server: server.Url, steamId: Bob));
        // After the first player plays the second half, the history holds result 2.
        Assert.Contains("\"result\":2", server.Post("/friends/match_history", Id(Pia)).body);
    }

    [Fact]
    public void AFriendMatchLostInAFightSendsTheLossAndGoesBackToTheTavern()
    {
        using var server = new GameServerRun();
        server.Post("/save", Id(Pia, ",\"playerName\":\"Pia\",\"dungeon\":{}"));
        server.Post("/save", Id(Bob, ",\"playerName\":\"Bob\",\"dungeon\":{}"));
        server.Post("/friends/match_invite", Id(Pia, ",\"friendId\":\"" + Bob + "\",\"friendPlatform\":0"));
        server.Post("/friends/match_accept", Id(Bob, ",\"friendId\":\"" + Pia + "\",\"friendPlatform\":0"));
        // The fight is lost in process, so the following lines set up the state that ExitDungeon
        // reads.
        FightMain fight = FightTests.LoseAFight(DungeonType.FRIEND_MATCH);
        // the exploration that the fight replaced, where the loss call is hung
        UnityEngine.Object.Destroy(PlayerModel.Instance.exploMain = new UnityEngine.GameObject("explo").AddComponent<ExplorationMain>());
        // The loss is sent as Bob, so the match history asked for Bob must name Pia as the one to
        // play.
        PlayerModel.Instance.player.onlineProfile.deviceId = Bob;
        DungeonModel.Instance.match.matchId = 1;
        AbstractService.switchUrlTo(server.Url);
        fight.gameOverWindow.GetComponent<GameOverWindow>().ExitDungeon();
        // A few frames let the request finish and the scene change happen.
        for (int i = 0; i < 5; i++) UnityEngine.Engine.Frame();
        Assert.Equal("FriendsScene", UnityEngine.Engine.currentScene);
        Assert.Contains("\"deviceIdToPlay\":\"" + Pia + "\"", server.Post("/friends/match_history", Id(Bob)).body);
    }
}
