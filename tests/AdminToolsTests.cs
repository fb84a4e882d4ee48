/*
 * Drives the admin scenes through the host. Each test makes a new data directory and passes
 * HostRun.Run a script of newline-separated commands, most of them with a starting scene. It then
 * checks the printed texts, the HostRun.Errors log, or the files the scene wrote into that
 * directory.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class AdminToolsTests
{
    [Fact]
    public void TheQuestEditorListsTheQuestsAndSavesARowToItsFile()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(dir, "texts\nclick QuestRowEditor#1.save\nquit\n", "QuestEditor");
        // Expects one row per quest: the in-process quest list sets the count, and each row
        // appears once in the texts dump as a questEditorRow(Clone) path.
        Assert.Equal(GameModel.Instance.GetQuestList().Count, Regex.Matches(output, "questEditorRow\\(Clone\\)/roomText").Count);
        // The trailing comma keeps this from matching a number such as 10, so only quest 1's saved
        // file passes.
        Assert.Contains("\"number\":1,", File.ReadAllText(Path.Combine(dir, "quests_generated", "quest-1.json")));
    }

    [Fact]
    public void TheBehaviourEditorAddsAndDeletesABehaviourAndExportsTheList()
    {
        string dir = HostRun.NewDataDir();
        // This baseline is read in process before the host runs, and both exports are measured
        // against it.
        int count = GameModel.Instance.IABehaviourList.Count;
        HostRun.Run(dir, "click BehaviourEditorMain.newBehaviour\ntype NewBehaviourWindow.spellId 2\ntype NewBehaviourWindow.priorityBonus 7\n"
            + "click NewBehaviourWindow.addNewBehaviour\nquit\n", "BehaviourEditor");
        string exported = File.ReadAllText(Path.Combine(dir, "admin", "IABehaviours.json"));
        // Each exported behaviour carries one spellId key, so counting the keys counts the
        // behaviours.
        Assert.Equal(count + 1, Regex.Matches(exported, "spellId").Count);
        Assert.Contains("{\"spellId\":2,\"priorityChange\":{\"priorityBonus\":7,", exported);
        HostRun.Run(dir, "click IABehaviourEditor#0.deleteBehaviour\nquit\n", "BehaviourEditor");
        // The check expects one fewer than the baseline, not one fewer than the first export, so
        // the second run starts from the base list and not from the exported file.
        Assert.Equal(count - 1, Regex.Matches(File.ReadAllText(Path.Combine(dir, "admin", "IABehaviours.json")), "spellId").Count);
    }

    [Fact]
    public void TheTestSceneRunsItsChecksAndTheTestScripts()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "frames 70\nkey R\nframes 5\nquit\n", "TestsScene");
        Assert.Contains("====== missing translation in French ======> OK", HostRun.Errors);
        // the English checks (keys, traps, items, spells, skills, effects) find no string missing
        Assert.DoesNotContain("manquantes ======></color>", HostRun.Errors);
        Assert.Contains("submit score : 5 for leaderboard : endless_dungeon", HostRun.Errors);
        Assert.Contains("leader board found", HostRun.Errors);
        Assert.Contains("map scouted : 49", HostRun.Errors);
        Assert.Contains("QUEST_0_DIALOG_1=Villager", File.ReadAllText(Path.Combine(dir, "Description.txt")));
        Assert.Contains("\"Title\":\"Test donjon via admin scene 1\"", File.ReadAllText(Path.Combine(dir, "workshop", "published", "1", "item.json")));
        Assert.True(File.Exists(Path.Combine(dir, "workshop", "published", "1", "content", "dungeon.json")));
    }

    [Fact]
    public void TheGamePadTestReportsEachAction()
    {
        HostRun.Run(HostRun.NewDataDir(), "key Escape\nkey KeypadEnter\nkey UpArrow\nquit\n", "TestGamePad");
        // Where keeps only the three expected lines, so other log lines don't matter, but their
        // order must follow the keys: Escape gives button B and KeypadEnter gives button A.
        Assert.Equal(new[] { "button B", "button A", "Up" }, HostRun.Errors.Split('\n').Where(l => l == "button B" || l == "button A" || l == "Up"));
    }

    [Fact]
    public void TheTrailerRecorderFromTheMenuLoadsAFightWithItsTeam()
    {
        string output = HostRun.Run(HostRun.NewDataDir(), "key LeftControl+LeftShift+T\nclick TrailerRecorder.launchFakeFightForFrank\nframes 3\ntexts\nquit\n");
        Assert.Contains("scene trailerRecord\nscene FightScene", output);
        // Loads the model in process so the expected number of fighters, one turnDetailList row
        // each, can be computed from the trailer team plus the monsters of the group at index 19.
        InProcess.FreshPlayer();
        int fighters = LevelDesignTestHelper.fakeTeamTrailerFrankJungle().warriorList.Count + GameModel.Instance.groupList.ElementAt(19).monsterInPositionList.Count;
        Assert.Equal(fighters, Regex.Matches(output, "turnDetailList\\d+/debugSpeed").Count);
        Assert.Contains("infoFighter/nameText: Elian", output);
    }
}
