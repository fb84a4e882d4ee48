/*
 * Builds a Description.txt that pairs each dialog line with the name of its speaker. It gathers
 * the sentences of every quest room's main dialog, then those of five out-of-exploration dialogs.
 * Each sentence text becomes a key mapped to a speaker name resolved from its charImage. The pairs
 * are written as "text=name" lines through ContextWriter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TranslationDescriptionGenerator : MonoBehaviour
{
    /// <summary>
    /// Keyed by sentence text; the first sentence seen with a text wins.
    /// </summary>
    private Dictionary<string, string> strings = new Dictionary<string, string>();

    private void Start()
    {
        List<DialogSentence> dialog = new List<DialogSentence>();
        // Dialog from donjons 
        foreach (var quest in GameModel.Instance.GetQuestList())
        {
            foreach (var room in quest.dungeon.roomList)
            {
                // Only the main dialog is gathered; alternativeDialog sentences are not included.
                if (room.hasADialog())
                {
                    foreach (var dialog1 in room.dialog.dialogSentenceList)
                    {
                        dialog.Add(dialog1);
                    }
                }
            }
        }
        // Add other dialogs
        foreach (var dialog1 in OutOfExplorationDialogs.getDialogForCrafting().dialogSentenceList)
        {
            dialog.Add(dialog1);
        }

        foreach (var dialog1 in OutOfExplorationDialogs.getDialogForDungeonBuilding().dialogSentenceList)
        {
            dialog.Add(dialog1);
        }

        foreach (var dialog1 in OutOfExplorationDialogs.getDialogForHeroic().dialogSentenceList)
        {
            dialog.Add(dialog1);
        }

        foreach (var dialog1 in OutOfExplorationDialogs.getDialogForManor().dialogSentenceList)
        {
            dialog.Add(dialog1);
        }

        foreach (var dialog1 in OutOfExplorationDialogs.getDialogForWitch().dialogSentenceList)
        {
            dialog.Add(dialog1);
        }

        foreach (var dialog1 in dialog)
        {
            // A repeated text is logged and skipped, so Add below never meets a duplicate key.
            if (strings.ContainsKey(dialog1.text))
            {
                Debug.LogError("duplicate key : " + dialog1.text);
                continue;
            }
            string charName = dialog1.charImage;
            if (charName.Contains("char"))
            {
                // A charImage such as char_3_face becomes "3", which indexes classeList, and the
                // class name is translated; int.Parse throws if anything other than digits
                // remains.
                string charNumber = charName.Replace("char_", string.Empty).Replace("_face", string.Empty);
                Debug.Log("char : " + charNumber);
                int classeIndex = int.Parse(charNumber);
                charName = Strings.Get(GameModel.Instance.classeList.ElementAt(classeIndex).name);
            }
            else if (charName.Contains("monster"))
            {
                // monster_2_face resolves the same way, through monsterList index 2.
                int classeIndex = int.Parse(charName.Replace("monster_", string.Empty).Replace("_face", string.Empty));
                charName = Strings.Get(GameModel.Instance.monsterList.ElementAt(classeIndex).name);
            }
            else
            {
                // Any other image name is itself treated as a string key, and "$" characters are
                // stripped from the translated result.
                charName = Strings.Get(charName);
                charName = charName.Replace("$", string.Empty);
            }
            strings.Add(dialog1.text, charName);
        }

        string text = string.Empty;
        foreach (var str in strings)
        {
            text = text + str.Key + "=" + str.Value;
            text += "\n";
        }

        // Each pair becomes one "text=name" line ending in "\n".
        ContextWriter.WriteInFilePath(ContextWriter.getPathOfFile("Description.txt"), text);
    }
}
