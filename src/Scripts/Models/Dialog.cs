/*
 * Describes one dialog as a list of sentences plus a display condition and a trigger. It decides
 * whether the dialog is visible by asking PlayerModel whether the dialog was already read and
 * whether its condition holds. The dialog's id comes from the text key of its first sentence, so
 * the sentence list must be filled before the id or the read-state checks mean anything.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

[System.Serializable]
public class Dialog {

    public List<DialogSentence> dialogSentenceList { get; set; }
    public DialogCondition dialogConditionType;
    public string dialogCondition;
    public DialogTrigger trigger { get; set; }

    public Dialog()
    {
        dialogConditionType = DialogCondition.DEFAULT;
        dialogSentenceList = new List<DialogSentence>();
        trigger = DialogTrigger.DURING;
    }

    /// <summary>
    /// The id is the first sentence's text with every "_1" removed, so "intro_1" gives "intro"; an
    /// empty list yields "error_id".
    /// </summary>
    public string getDialogId()
    {
        if (dialogSentenceList.Count == 0)
        {
            return "error_id";
        }
        return dialogSentenceList.ElementAt(0).text.Replace("_1", string.Empty);
    }

    public bool isDialogVisible()
    {
        if (doesPlayerHasReadThisDialog())
        {
            return false;
        }
        if (!doesPlayerRespectCondition())
        {
            return false;
        }
        return true;
    }

    public bool doesPlayerHasReadThisDialog()
    {
        return PlayerModel.Instance.hasAlreadyReadDialog(this);
    }

    public bool doesPlayerRespectCondition()
    {
        if (dialogConditionType == DialogCondition.DEFAULT)
        {
            return true;
        }
        if (dialogConditionType == DialogCondition.HAS_READ_DIALOG)
        {
            Debug.Log("condition check : HAS_READ_DIALOG "+dialogCondition+" : "+PlayerModel.Instance.hasAlreadyReadDialogForCondition(dialogCondition));
            return PlayerModel.Instance.hasAlreadyReadDialogForCondition(dialogCondition);
        }
        else if(dialogConditionType == DialogCondition.HAS_VISITED_ROOM)
        {
            Debug.LogError("NOT IMPLEMENTED");
        }
        // Any other condition type counts as met.
        return true;
    }
}
