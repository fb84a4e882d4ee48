/*
 * Holds one line of a dialog: the speaker, the portrait, the text, and flags for a special event,
 * a dungeon launch and a quest end. The displayed text is looked up in the localization table
 * unless the line is marked as raw.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class DialogSentence {


    public int eventType { get; set; }

    public string charImage { get; set; }

    public int speaker { get; set; }

    public string text { get; set; }

    public bool isBrutText { get; set; }

    public string specialEvent { get; set; }

    public bool launchDungeon { get; set; }

    public bool endQuest { get; set; }

    public string getText()
    {
        if (isBrutText)
        {
            return text;
        }
        return Strings.Get(text);

    }

    public DialogSentence()
    {
    }

    /// <summary>
    /// eventType, launchDungeon and endQuest are not set here and keep their defaults of 0 and
    /// false.
    /// </summary>
    public DialogSentence(int speaker, string charImage, string text, string specialEvent, bool isBrutText)
    {
        this.speaker = speaker;
        this.charImage = charImage;
        this.text = text;
        this.isBrutText = isBrutText;
        this.specialEvent = specialEvent;
    }

}
