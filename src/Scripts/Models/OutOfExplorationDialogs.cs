/*
 * Gives named dialogs shown outside exploration, read once from a JSON resource into a static
 * dictionary on first use.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;

public class OutOfExplorationDialogs
{
    private const string DIALOGS_PATH = "jsons/out_of_exploration_dialogs";
    private static Dictionary<string, Dialog> dialogs;

    private static Dialog getDialog(string name)
    {
        if (dialogs == null) {
            // A missing file throws here and leaves dialogs null, so the next call tries again.
            string json = JSONLoader.OpenFile(DIALOGS_PATH);
            if (json == null) {
                throw new FileNotFoundException("game data not found : Resources/" + DIALOGS_PATH);
            }
            dialogs = JsonMapper.ToObject<Dictionary<string, Dialog>>(json);
        }
        // A name not in the file makes the dictionary indexer throw.
        return dialogs[name];
    }

    public static Dialog getDialogForWitch()
    {
        // Each getter below reads its own fixed key from the same file.
        return getDialog("WITCH");
    }

    public static Dialog getDialogForCrafting()
    {
        return getDialog("CRAFTING");
    }

    public static Dialog getDialogForDungeonBuilding()
    {
        return getDialog("DUNGEON_BUILDING");
    }

    public static Dialog getDialogForRose()
    {
        return getDialog("ROSE");
    }

    public static Dialog getDialogForHeroic()
    {
        return getDialog("HEROIC");
    }

    public static Dialog getDialogForManor()
    {
        return getDialog("MANOR");
    }

    public static Dialog getDialogForEpilogue()
    {
        return getDialog("EPILOGUE");
    }
}
