/*
 * Drives the game through HostRun with a fresh data directory per test, feeding newline-separated
 * commands and inspecting both the printed output and the JSON saves left behind. Several tests
 * run once to create a save, edit the file on disk, then run again to see the edit take effect.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartMakesAGameShowsTheMenuAndAMenuClickLeadsToTheScene()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(dir, "texts\nclick Menus.OnButtonClick ProfileScene\nquit\n");
        Assert.Contains("scene SplashScene", output);
        Assert.Contains("MenuScene/buildText: version 1.0.0", output);
        Assert.Contains("scene ProfileScene", output);
        Assert.True(File.Exists(Path.Combine(dir, "player.json")));
    }

    [Fact]
    public void SecondStartLoadsTheSave()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        string playerFile = Path.Combine(dir, "player.json");
        // Replacing the default gold of 100 in the raw file shows that the second start reads the
        // save instead of making a new one.
        File.WriteAllText(playerFile, File.ReadAllText(playerFile).Replace("\"gold\":100", "\"gold\":345"));
        Assert.Contains("Menus/bottomBar/goldText: 345", HostRun.Run(dir, "texts\nquit\n"));
    }

    [Fact]
    public void AModeNotYetOpenStaysOnTheMenuWithAMessage()
    {
        string output = HostRun.Run(HostRun.NewDataDir(), "click Menus.OnButtonClick CraftScene\ntexts\nquit\n");
        Assert.DoesNotContain("scene CraftScene", output);
        Assert.Contains("infoContainer/infoText: This feature is not available", output);
    }

    [Fact]
    public void OnAndroidTheLicenceIsCheckedAtStartAndARefusalMarksThePlayer()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "frames 2\nquit\n", platform: "Android");
        Assert.Contains("\"isOnHackedVersion\":true", File.ReadAllText(Path.Combine(dir, "player.json")));
        string steamDir = HostRun.NewDataDir();
        // The same two frames on the default platform must leave the flag false, so the Android
        // run is the one that sets it.
        HostRun.Run(steamDir, "frames 2\nquit\n");
        Assert.Contains("\"isOnHackedVersion\":false", File.ReadAllText(Path.Combine(steamDir, "player.json")));
    }

    [Fact]
    public void ANewGameKeepsTheSystemsLanguageAndTheScreensSpeakIt()
    {
        string dir = HostRun.NewDataDir();
        // The language argument sets the locale the host reports; with French, the screens speak
        // it at once and the settings file stores French as the preferred language.
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CraftScene\ntexts\nquit\n", language: "fr_FR.UTF-8");
        Assert.Contains("infoText: Cette fonctionnalité n'est pas disponible", output);
        Assert.Contains("\"preferedLanguage\":\"French\"", File.ReadAllText(Path.Combine(dir, "settings.json")));
    }

    [Fact]
    public void OnSteamAPlayerNamedLikeATorrentNicknameWithTwoHeroesSeesTheBuyWindowWhichLeadsToTheStore()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        string team = Path.Combine(dir, "team.json"), player = Path.Combine(dir, "player.json");
        // The second hero is a deep copy of the first with classeId 1 at position 1, which gives
        // the team two heroes without writing one by hand.
        JsonNode save = JsonNode.Parse(File.ReadAllText(team)), hero = save["warriorList"][0].DeepClone();
        hero["classeId"] = 1;
        hero["position"] = 1;
        save["warriorList"].AsArray().Add(hero);
        File.WriteAllText(team, save.ToJsonString());
        const string Buy = "frames 5\nclick BuyTheGameWindow.BuyTheGame\nclick BuyTheGameWindow.Close\nclick BuyTheGameWindow.BuyTheGame\nquit\n";
        // With the default empty player name, no URL is opened during the script.
        Assert.DoesNotContain("Open URL", HostRun.Run(dir, Buy));
        File.WriteAllText(player, File.ReadAllText(player).Replace("\"playerName\":\"\"", "\"playerName\":\"ali213\""));
        // After the rename, the first BuyTheGame opens the store and Close removes the window, so
        // the second BuyTheGame click finds no active window.
        Assert.Contains("Open URL: http://game-store.example/#buynow\nerror: no active BuyTheGameWindow in the scene", HostRun.Run(dir, Buy));
    }
}
