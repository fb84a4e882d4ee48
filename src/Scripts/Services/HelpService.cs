/*
 * Tracks which help messages the player has read, stored as strings in the player's helpReadList.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using System.Xml.Serialization;
using InControl;

public class HelpService {

    public HelpService()
    {}

    public static bool hasReadHelp(string help)
    {
        if (DevUtils.IS_SCREENSHOT)
        {
            return true;
        }
        return PlayerModel.Instance.player.helpReadList.Contains(help);
    }

    public static void setHelpAsRead(string help)
    {
        // Entries already read are skipped, so this method adds no duplicates and saves the player
        // only when it adds a new entry.
        if (PlayerModel.Instance.player.helpReadList.Contains(help))
        {
            return;
        }
        PlayerModel.Instance.player.helpReadList.Add(help);
        PlayerModel.Instance.player.Save();
    }
}
