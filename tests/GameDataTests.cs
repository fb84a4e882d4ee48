using System.Linq;
using UnityEngine;
using Xunit;

public class GameDataTests
{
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
