/*
 * Checks that PlayerModel survives a save and a reload, since InProcess.DropPlayerModel discards
 * the instance and the next PlayerModel.Instance reads the files again. The second test damages
 * team.json to show that the backup copy is loaded first, and that SAVE_CORRUPTED is set only once
 * the backup is damaged too.
 */
using System.IO;
using System.Linq;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ANewGameIsSavedAndLoadedBack()
    {
        InProcess.FreshPlayer();
        PlayerModel model = PlayerModel.Instance;
        Assert.Equal(100, model.player.gold);
        Warrior hero = model.team.warriorList.Single();
        model.player.gold = 250;
        // The expected count is read before adding, so the test holds whatever number of item
        // 10000 a fresh player starts with.
        int potions = InventoryService.GetNumberOfItem(10000) + 3;
        InventoryService.AddNumberOfItem(10000, 3);
        hero.winExp(hero.getExpForNextLevel());
        Assert.Equal(2, hero.level);
        model.saveAll();

        InProcess.DropPlayerModel();
        PlayerModel loaded = PlayerModel.Instance;
        Assert.NotSame(model, loaded);
        Assert.Equal(250, loaded.player.gold);
        Assert.Equal(potions, InventoryService.GetNumberOfItem(10000));
        Assert.Equal(2, loaded.team.warriorList.Single().level);
        Assert.Equal(hero.exp, loaded.team.warriorList.Single().exp);
    }

    [Fact]
    public void ACorruptedSaveFallsBackToTheBackupThenIsMarkedCorrupted()
    {
        string dir = InProcess.FreshPlayer();
        PlayerModel.Instance.player.gold = 321;
        PlayerModel.Instance.saveAll();
        // The backup is refreshed after saving, so the fallback in the next step has a copy that
        // holds 321 gold.
        PlayerModel.Instance.tryToUpdateBackup();

        File.WriteAllText(Path.Combine(dir, "team.json"), "{ not json");
        InProcess.DropPlayerModel();
        Assert.Equal(321, PlayerModel.Instance.player.gold);
        Assert.False(PlayerModel.Instance.SAVE_CORRUPTED);

        // The main file is damaged again, together with the backup, so nothing readable is left
        // for the next load.
        File.WriteAllText(Path.Combine(dir, "team.json"), "{ not json");
        File.WriteAllText(Path.Combine(dir, "backup", "team.json"), "{ not json");
        InProcess.DropPlayerModel();
        Assert.True(PlayerModel.Instance.SAVE_CORRUPTED);
    }
}
