// Settings and credits, each job from the menu's settings button.
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Each script starts from the menu by clicking the settings button, then runs one frame before
    /// the next command.
    /// </summary>
    const string Open = "click Menus.OnButtonClick SettingsScene\nframes 1\n";

    /// <summary>
    /// Tests check the saved settings as raw JSON text, so the key order and number formatting in
    /// the file matter to the asserts.
    /// </summary>
    static string Saved(string dir) { return File.ReadAllText(Path.Combine(dir, "settings.json")); }

    [Fact]
    public void PanelsSwitchAndBackAndCreditsReturnToTheMenu()
    {
        string output = HostRun.Run(HostRun.NewDataDir(), Open + "click SettingsMain.changePanelTo 0\ntexts\nclick SettingsMain.changePanelTo 1\ntexts\n"
            + "click SettingsMain.Back\n" + Open + "click SettingsMain.loadCredits\nclick CreditsScene.Back\nquit\n");
        // Exactly one match: texts is dumped on panel 0 and again on panel 1, and the language
        // title must appear in only one of the two dumps.
        Assert.Single(Regex.Matches(output, "panelList0/language/languageListBox/title: English"));
        Assert.Contains("scene CreditsScene\nscene MenuScene\n", output);
        // Three menu scenes: the start, Back from settings, and Back from credits.
        Assert.Equal(3, Regex.Matches(output, "scene MenuScene").Count);
    }

    [Fact]
    public void ALanguageShowsAtOnceIsKeptAfterARestartAndOneWithNoStringsFallsBackToEnglish()
    {
        string dir = HostRun.NewDataDir();
        // Language 1 changes the title within the same run, before any restart.
        Assert.Contains("SettingsScene/title: Paramètres", HostRun.Run(dir, Open + "click SettingsMain.changePanelTo 0\nclick settings.LanguageSubPanel.changeLanguage 1\ntexts\nquit\n"));
        // The second run dumps texts before touching the language, so the French title there shows
        // that the choice survived the restart; language 2 then gives the English title.
        string output = HostRun.Run(dir, Open + "texts\nclick SettingsMain.changePanelTo 0\nclick settings.LanguageSubPanel.changeLanguage 2\ntexts\nquit\n");
        Assert.Contains("SettingsScene/title: Paramètres", output);
        Assert.Contains("SettingsScene/title: Settings", output);
    }

    [Fact]
    public void ResolutionAndFullScreenAreSaved()
    {
        string dir = HostRun.NewDataDir();
        // Resolution index 7 is chosen, then LeftArrow is pressed on panel 1, and the saved JSON
        // must hold both fullScreen false and index 7 next to each other.
        HostRun.Run(dir, Open + "click AssemblyCSharp.ResolutionPanel.OnScreenResolutionChange 7\nclick SettingsMain.changePanelTo 1\nkey LeftArrow\nquit\n");
        Assert.Contains("\"fullScreen\":false,\"selectedResolution\":7", Saved(dir));
    }

    [Fact]
    public void SoundVolumeAndMusicToggleAreSaved()
    {
        string dir = HostRun.NewDataDir();
        // On panel 2 the three keys must leave the sound volume at 0.95 and music disabled, while
        // music volume stays at 1.0.
        HostRun.Run(dir, Open + "click SettingsMain.changePanelTo 2\nkey LeftArrow\nkey DownArrow\nkey KeypadEnter\nframes 1\nquit\n");
        Assert.Contains("\"soundEnable\":true,\"soundVolume\":0.95,\"musicEnable\":false,\"musicVolume\":1.0", Saved(dir));
    }

    [Fact]
    public void AnEditedShortcutIsSavedUnderItsOwnAction()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, Open + "click SettingsMain.changePanelTo 3\nclick Shortcut#16.editShortcut\nkey G\nframes 1\nquit\n");
        // Action 16 gets G as its first key while action 0 keeps DownArrow, so the edit lands
        // under its own action and no other.
        Assert.Contains("{\"action\":16,\"key1\":" + (int)KeyCode.G + ",", Saved(dir));
        Assert.Contains("{\"action\":0,\"key1\":" + (int)KeyCode.DownArrow + ",", Saved(dir));
    }

    [Fact]
    public void AnActionMissingFromTheSavedShortcutsIsAddedAndTheEditedOnesKept()
    {
        string dir = HostRun.NewDataDir();
        // A first run that opens panel 3 writes the full shortcut list to disk.
        HostRun.Run(dir, Open + "click SettingsMain.changePanelTo 3\nquit\n");
        // a save from before action 16 was bound, with action 0 moved to G
        string settings = Regex.Replace(Saved(dir), "\\{\"action\":16,[^}]*\\},?", "").Replace("{\"action\":0,\"key1\":" + (int)KeyCode.DownArrow + ",", "{\"action\":0,\"key1\":" + (int)KeyCode.G + ",");
        File.WriteAllText(Path.Combine(dir, "settings.json"), settings);
        // The second run must add action 16 back and keep action 0 on G rather than resetting it
        // to the default key.
        HostRun.Run(dir, Open + "click SettingsMain.changePanelTo 3\nquit\n");
        Assert.Contains("{\"action\":0,\"key1\":" + (int)KeyCode.G + ",", Saved(dir));
        Assert.Contains("{\"action\":16,", Saved(dir));
    }

    [Fact]
    public void TheSpecialKeyAndTheCodeButtonOpenTheCodePopupThatShowsTheErrorWhenNoServerAnswers()
    {
        string output = HostRun.Run(HostRun.NewDataDir(), Open + "click InfoContainer.hide\nkey LeftControl+LeftShift+S+C\ntype SettingsMain.codeField ABC-123\nclick InfoContainer.hide\nframes 2\ntexts\n"
            + "click InfoContainer.hide\nclick SettingsMain#0.enterCodeButton\nclick InfoContainer.hide\nframes 2\ntexts\nquit\n");
        // the code popup is closed at first; the special key, then the code button, open it and each sent code shows the error
        Assert.Contains("error: no active InfoContainer in the scene", output);
        Assert.Equal(2, Regex.Matches(output, "SettingsScene/infoContainer/infoText: ERROR").Count);
    }

    [Fact]
    public void OnMobileTheCloudButtonShowsWithItsPanel()
    {
        const string Cloud = "click SettingsMain#0.cloudButton\nclick CloudSettingsPanel.LoadSaveFromCloud\ntexts\nquit\n";
        Assert.Contains("error: SettingsMain#0.cloudButton is not shown", HostRun.Run(HostRun.NewDataDir(), Open + Cloud));
        // Only the platform differs between the two runs, so whether the cloud button is shown
        // depends on it.
        string output = HostRun.Run(HostRun.NewDataDir(), Open + Cloud, platform: "Android");
        Assert.DoesNotContain("cloudButton is not shown", output);
        Assert.Contains("infoContainer/infoText: Save load from cloud", output);
    }
}
