/*
 * Holds fixed reward tables for gambling. getGamblingRateFor routes a theme (1 to 4) and a price
 * category (0 to 2) to one of twelve builder methods. Each builder returns a new list of
 * GamblingRate pairs, each pairing a GamblingType with an integer, and the integers in every table
 * add up to 100. Every theme follows the same pattern by category: RESOURCE falls from 60 to 35 to
 * 20 as the category rises, WEAPON and ARMOR appear only from category 1, and HEROIC_ITEM appears
 * only in category 2. The potion levels offered climb with the theme. No state is kept between
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamblingLD {

    /// <summary>
    /// The argument order is price category first, theme second. Themes are tested in turn and then
    /// the category inside the matching theme, so getGamblingRateFor(1, 3) skips themes 1 and 2 and
    /// lands in getRateForTheme3Cat1. A theme outside 1 to 4, or a category outside 0 to 2 within a
    /// known theme, reaches the final null return, so callers must handle null.
    /// </summary>
    public static List<GamblingRate> getGamblingRateFor(int priceCategory, int theme)
    {
        // Logs on every call, including calls that end in null, so the console shows which pair
        // was requested.
        Debug.Log("get gambling rates for cat : " + priceCategory+ " and theme : "+theme);
        if (theme == 1)
        {
            if (priceCategory == 0)
            {
                return getRateForTheme1Cat0();
            }
        
            if (priceCategory == 1)
            {
                return getRateForTheme1Cat1();
            }
        
            if (priceCategory == 2)
            {
                return getRateForTheme1Cat2();
            }
        }
        
        if (theme == 2)
        {
            if (priceCategory == 0)
            {
                return getRateForTheme2Cat0();
            }
        
            if (priceCategory == 1)
            {
                return getRateForTheme2Cat1();
            }
        
            if (priceCategory == 2)
            {
                return getRateForTheme2Cat2();
            }
        }
        
        if (theme == 3)
        {
            if (priceCategory == 0)
            {
                return getRateForTheme3Cat0();
            }
        
            if (priceCategory == 1)
            {
                return getRateForTheme3Cat1();
            }
        
            if (priceCategory == 2)
            {
                return getRateForTheme3Cat2();
            }
        }
        
        if (theme == 4)
        {
            if (priceCategory == 0)
            {
                return getRateForTheme4Cat0();
            }
        
            if (priceCategory == 1)
            {
                return getRateForTheme4Cat1();
            }
        
            if (priceCategory == 2)
            {
                return getRateForTheme4Cat2();
            }
        }
        
        // Reached for every unmatched pair, for example (3, 1) or (0, 5); there is no fallback
        // table.
        return null;
    }
    
    /// <summary>
    /// Cheapest theme 1 tier: three entries, 25 + 15 + 60 = 100, with RESOURCE taking the largest
    /// share and no equipment types.
    /// </summary>
    public static List<GamblingRate> getRateForTheme1Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 25));
        rateList.Add(new GamblingRate(GamblingType.BEER, 15));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 60));
        return rateList;
    }
    
    
    /// <summary>
    /// First theme 1 tier with WEAPON, ARMOR and SUPER_POTION, each at 5; 30 + 20 + 5 + 5 + 5 + 35
    /// = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme1Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 30));
        rateList.Add(new GamblingRate(GamblingType.BEER, 20));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 5));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 5));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 35));
        return rateList;
    }
    
    
    /// <summary>
    /// Adds HEROIC_ITEM at 5, raises WEAPON and ARMOR to 15 each and lowers RESOURCE to 20; the
    /// total stays 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme1Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 25));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 15));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 15));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 10));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 20));
        return rateList;
    }
    

    /// <summary>
    /// Mixes POTION_LEVEL_1 and POTION_LEVEL_2 and, unlike theme 1 category 0, already offers
    /// SUPER_POTION at 5; RESOURCE keeps its 60.
    /// </summary>
    public static List<GamblingRate> getRateForTheme2Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 15));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 10));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 60));
        return rateList;
    }


    /// <summary>
    /// Weights POTION_LEVEL_2 (20) above POTION_LEVEL_1 (10); seven entries, 10 + 20 + 15 + 5 + 5 +
    /// 10 + 35 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme2Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 10));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 20));
        rateList.Add(new GamblingRate(GamblingType.BEER, 15));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 5));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 5));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 35));
        return rateList;
    }
    
    
    /// <summary>
    /// POTION_LEVEL_1 drops to 5 while POTION_LEVEL_2 stays at 20; eight entries, every type in
    /// these tables except POTION_LEVEL_3, totalling 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme2Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 5));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 20));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 15));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 15));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 10));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 20));
        return rateList;
    }
    

    /// <summary>
    /// Theme 3 drops POTION_LEVEL_1 and splits potions evenly between levels 2 and 3, at 10 each;
    /// RESOURCE stays at 60 as in every category 0 table.
    /// </summary>
    public static List<GamblingRate> getRateForTheme3Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 10));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 10));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 60));
        return rateList;
    }
    

    /// <summary>
    /// Favours POTION_LEVEL_3 (20) over POTION_LEVEL_2 (10) and raises SUPER_POTION to 15.
    /// </summary>
    public static List<GamblingRate> getRateForTheme3Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 10));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 20));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 5));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 5));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 15));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 35));
        return rateList;
    }
    
    
    /// <summary>
    /// Same eight-entry layout as theme 2 category 2, with potions moved up one level
    /// (POTION_LEVEL_3 at 15) and SUPER_POTION raised to 15.
    /// </summary>
    public static List<GamblingRate> getRateForTheme3Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 5));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 15));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 15));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 15));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 15));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 20));
        return rateList;
    }
    
    

    /// <summary>
    /// Only four entries, with POTION_LEVEL_3 as the sole levelled potion; 25 + 5 + 10 + 60 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme4Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 25));
        rateList.Add(new GamblingRate(GamblingType.BEER, 5));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 60));
        return rateList;
    }
    

    /// <summary>
    /// The only category 1 table where WEAPON and ARMOR get 10 each instead of 5.
    /// </summary>
    public static List<GamblingRate> getRateForTheme4Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 20));
        rateList.Add(new GamblingRate(GamblingType.BEER, 15));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 10));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 10));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 35));
        return rateList;
    }
    
    
    /// <summary>
    /// Seven entries, 20 + 10 + 15 + 15 + 15 + 5 + 20 = 100, with POTION_LEVEL_3 as the only
    /// levelled potion.
    /// </summary>
    public static List<GamblingRate> getRateForTheme4Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 20));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 15));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 15));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 15));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 20));
        return rateList;
    }
}
