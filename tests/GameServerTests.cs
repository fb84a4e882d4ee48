using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Xunit;

// The game's server stand-in, started as its own process on a free port with a data folder of its own.
public class GameServerRun : IDisposable
{
    static readonly HttpClient client = new HttpClient();
    readonly Process process;
    public readonly string Url;

    public GameServerRun()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll")) { RedirectStandardOutput = true };
        info.Environment["GAME_SERVER_URL"] = Url;
        info.Environment["GAME_SERVER_DATA"] = HostRun.NewDataDir();
        process = Process.Start(info);
        process.StandardOutput.ReadLine();
        process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
    }

    public (int status, string body) Post(string page, string json, string hash = null)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, Url + page) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        if (hash != null) request.Headers.Add("hash", hash);
        HttpResponseMessage response = client.Send(request);
        return ((int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}

public class GameServerTests
{
    static string Id(string id, string more = "") { return "{\"deviceId\":\"" + id + "\",\"secretKey\":\"k\",\"platform\":0" + more + "}"; }

    static void Save(GameServerRun server, string id, string name, string dungeon)
    {
        Assert.Equal(200, server.Post("/save", Id(id, ",\"playerName\":\"" + name + "\",\"iconName\":\"icon2\",\"points\":0,\"dungeon\":" + dungeon)).status);
    }

    [Fact]
    public void APlayerIsRegisteredBySaveAndReadWithItsSecretKey()
    {
        using var server = new GameServerRun();
        Assert.Equal((404, "{\"errorMessage\":\"ERROR_PLAYER_NOT_FOUND\"}"), server.Post("/get", Id("p1")));
        Save(server, "p1", "Pia", "null");
        Assert.Contains("\"playerName\":\"Pia\"", server.Post("/get", Id("p1")).body);
        Assert.Equal(403, server.Post("/get", Id("p1").Replace("\"k\"", "\"other\"")).status);
    }

    [Fact]
    public void AMatchIsFoundOnlyAgainstADungeonAndItsHashedResultGoesToBothHistoriesWithThePoints()
    {
        using var server = new GameServerRun();
        Save(server, "m1", "Max", "{\"posX\":1}");
        Save(server, "m2", "Mia", "null");
        Assert.Equal((404, "{\"errorMessage\":\"ERROR_NO_OPPONENT_FOUND\"}"), server.Post("/match", Id("m1")));
        Assert.Contains("ERROR_PLAYER_DUNGEON_NOT_CREATED", server.Post("/match", Id("m2")).body);
        Save(server, "m2", "Mia", "{\"posX\":2}");
        string match = server.Post("/match", Id("m2")).body;
        Assert.Contains("\"playerName\":\"Max\"", match);
        Assert.Contains("\"dungeon\":{\"posX\":1}", match);
        string result = Id("m2", ",\"matchId\":1,\"points\":0,\"result\":0,\"score\":9,\"gold\":40,\"star\":80");
        Assert.Contains("ERROR_INVALID_HASH", server.Post("/match_result", result).body);
        Assert.Equal(200, server.Post("/match_result", result, "2ASH_ORIGIN_PLACEHOLDER").status);
        Assert.Contains("\"playerName\":\"Mia\",\"iconName\":\"icon2\",\"result\":2,\"score\":9,\"gold\":40,\"star\":80,\"points\":16",
            server.Post("/history", Id("m1", ",\"attacker\":false")).body);
        Assert.Contains("\"playerName\":\"Max\"", server.Post("/history", Id("m2", ",\"attacker\":true")).body);
        Assert.Contains("\"points\":16", server.Post("/get", Id("m2")).body);
    }

    [Fact]
    public void AFriendInvitedByNameAndAcceptedIsInTheList()
    {
        using var server = new GameServerRun();
        Save(server, "f1", "Fay", "null");
        Save(server, "f2", "Finn", "null");
        Assert.Equal((404, "{\"errorMessage\":\"ERROR_PLAYER_NOT_FOUND\"}"), server.Post("/friends/invite", Id("f1", ",\"friendName\":\"Nobody\"")));
        Assert.Equal(200, server.Post("/friends/invite", Id("f1", ",\"friendName\":\"Finn\"")).status);
        Assert.Contains("\"friends\":[]", server.Post("/friends/list", Id("f2", ",\"steamIds\":[]")).body);
        Assert.Equal(200, server.Post("/friends/accept", Id("f2", ",\"deviceIdFriend\":\"f1\",\"platformFriend\":0")).status);
        string list = server.Post("/friends/list", Id("f1", ",\"steamIds\":[]")).body;
        Assert.StartsWith("{\"invitations\":[],\"friends\":[{\"deviceId\":\"f2\"", list);
    }

    [Fact]
    public void ASpecialKeyIsAlwaysRefused()
    {
        using var server = new GameServerRun();
        Assert.Equal((403, "{\"errorMessage\":\"ERROR_SPECIAL_KEY_INVALID\"}"), server.Post("/consumeSpecialKey", "{\"specialKeyValue\":\"ABCD\"}"));
    }
}
