/*
 * Fills a DRDropdown with one entry per DungeonWorkshopStatus value, in Enum.GetValues order. Each
 * entry's label is the translation found under the member's own name as the Strings key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class WorkshopStatusDropdown : DRDropdown
{


    public void Load()
    {
        List<string> options = new List<string>();
        List<Dropdown.OptionData> optionsData = new List<Dropdown.OptionData>();
        
        foreach ( DungeonWorkshopStatus enumVal in Enum.GetValues(typeof(DungeonWorkshopStatus))) {
            string str = Strings.Get(enumVal.ToString());
            options.Add(str);
            optionsData.Add( new Dropdown.OptionData(str, null));          
        }

        this.Load(options, optionsData);
    }


}
