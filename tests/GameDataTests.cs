using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void StringsComeFromTheLanguageFile()
    {
        InProcess.FreshPlayer();
        // With no Strings component yet, a known key comes back wrapped in dollar signs.
        Assert.Equal("$CONFIRM$", Strings.Get("CONFIRM"));
        new GameObject("strings").AddComponent<Strings>();
        Assert.Equal("Confirm", Strings.Get("CONFIRM"));
        // A key missing from the loaded file comes back wrapped in angle brackets.
        Assert.Equal("<NO_SUCH_KEY>", Strings.Get("NO_SUCH_KEY"));
    }

    [Fact]
    public void TheLadderShareHoldsTheRank()
    {
        using var server = new GameServerRun();
        // Another profile is saved with 50 points, so the player below, with 10 points, ranks
        // second.
        server.Post("/save", "{\"deviceId\":\"max\",\"secretKey\":null,\"platform\":0,\"playerName\":\"Max\",\"iconName\":\"icon1\",\"points\":50,\"created\":1,\"savedOnline\":true}");
        string profile = "{\"deviceId\":\"76561197960265729\",\"secretKey\":null,\"platform\":0,\"playerName\":\"Pia\",\"iconName\":\"icon1\",\"points\":10,\"created\":1,\"savedOnline\":true}";
        server.Post("/save", profile);
        string dir = HostRun.NewDataDir(), file = Path.Combine(dir, "player.json");
        // A first run that quits at once creates player.json, which is then given the registered
        // profile.
        HostRun.Run(dir, "quit\n");
        JsonNode save = JsonNode.Parse(File.ReadAllText(file));
        save["onlineProfile"] = JsonNode.Parse(profile);
        File.WriteAllText(file, save.ToJsonString());
        // The share text is URL-encoded with + for spaces, and it has to hold the rank 2 that the
        // server computed.
        Assert.Contains("text=I+am+ranked+2+in+the+arena", HostRun.Run(dir, "scene LadderListScene\nframes 30\nclick LadderScene.ShareOnTwitter\nframes 40\nquit\n", server: server.Url));
    }
}
