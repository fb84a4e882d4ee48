/*
 * Fills a DRDropdown with one entry per RecommendedLevel value, in the order Enum.GetValues yields
 * them, and labels each entry through RecommendedLevelUtils.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class RecommendedLevelDropdown : DRDropdown
{


    public void Load()
    {
        List<string> options = new List<string>();
        List<Dropdown.OptionData> optionsData = new List<Dropdown.OptionData>();
        
        foreach ( RecommendedLevel enumVal in Enum.GetValues(typeof(RecommendedLevel))) {
            string str = RecommendedLevelUtils.GetStringForRecommendedLevel(enumVal);
            options.Add(str);
            optionsData.Add( new Dropdown.OptionData(str, null));          
        }

        // Both lists hold the same labels in the same order; the base load receives them as plain
        // text and as Dropdown option data.
        this.Load(options, optionsData);
    }


}
