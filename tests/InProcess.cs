using System;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's singletons live for the process: each in-process test starts the player's model (and no Strings) afresh on its own save folder.
static class InProcess
{
    public static string FreshPlayer()
    {
        string dir = HostRun.NewDataDir();
        // The folder is set before the model is dropped, so the next PlayerModel instance uses the
        // new folder.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        DropPlayerModel();
        // Clearing the private static field makes Strings.Get fall back until a component is added
        // again.
        typeof(Strings).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return dir;
    }

    public static void DropPlayerModel()
    {
        typeof(PlayerModel).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }
}
