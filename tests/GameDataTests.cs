using System.Linq;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void GameModelAnswersFromTheShippedFiles()
    {
        InProcess.FreshPlayer();
        GameModel game = GameModel.Instance;
        Assert.Equal("SMALL_HEALTH_POTION", game.getItem(10000).name);
        Assert.Null(game.getItem(424242));
        Assert.Equal("IRON_SKIN", game.getTalentWithId(101).name);
        Assert.Equal(70, game.GetQuestList().Count);
        var potions = game.getAllItemByType(Item.TYPE_POTION);
        Assert.Equal(11, potions.Count);
        Assert.All(potions, item => Assert.Equal(Item.TYPE_POTION, item.type));
    }

    [Fact]
    public void StringsComeFromTheLanguageFile()
    {
        InProcess.FreshPlayer();
        Assert.Equal("$CONFIRM$", Strings.Get("CONFIRM"));
        new GameObject("strings").AddComponent<Strings>();
        Assert.Equal("Confirm", Strings.Get("CONFIRM"));
        Assert.Equal("<NO_SUCH_KEY>", Strings.Get("NO_SUCH_KEY"));
    }
}
