/*
 * Uses the same theme and price-category routing as GamblingLD, but with a separate set of twelve
 * tables for blueprint gambling. Each builder returns a new list whose integers total 100. In
 * every matching cell, WEAPON and ARMOR weigh more here and RESOURCE less: theme 1 category 0
 * gives RESOURCE 15 here against 60 in GamblingLD, and WEAPON 20 against none. Category 2 tables
 * hold no RESOURCE entry, and ENCHANTED appears only in the theme 4 tables. Nothing is cached;
 * each call builds its list anew.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamblingLDBlueprint {

    /// <summary>
    /// Takes (priceCategory, theme) in the same order as GamblingLD.getGamblingRateFor, so (2, 4)
    /// resolves to getRateForTheme4Cat2. Pairs outside themes 1 to 4 or categories 0 to 2 fall
    /// through to null.
    /// </summary>
    public static List<GamblingRate> getGamblingRateFor(int priceCategory, int theme)
    {
        // The log text differs from GamblingLD's only by the word blueprint, which tells the two
        // lookups apart in the console.
        Debug.Log("get blueprint gambling rates for cat : " + priceCategory+ " and theme : "+theme);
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
        
        // There is no default table, so every caller needs a null check.
        return null;
    }
    
    /// <summary>
    /// Already includes WEAPON and ARMOR at 20 each and HEROIC_ITEM at 10 in the cheapest tier;
    /// eight entries, 15 + 10 + 5 + 20 + 20 + 5 + 10 + 15 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme1Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 15));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 10));
        rateList.Add(new GamblingRate(GamblingType.BEER, 5));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 20));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 20));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 5));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 15));
        return rateList;
    }
    
    
    /// <summary>
    /// Has no BEER entry; WEAPON and ARMOR rise to 25 each and RESOURCE falls to 10.
    /// </summary>
    public static List<GamblingRate> getRateForTheme1Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_1, 10));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 5));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 25));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 25));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 15));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 10));
        return rateList;
    }
    
    
    /// <summary>
    /// Only four entries, 35 + 35 + 15 + 15 = 100, with no potion level, BEER or RESOURCE;
    /// HEROIC_ITEM is listed before SUPER_POTION here, the reverse of the other four-entry tables.
    /// </summary>
    public static List<GamblingRate> getRateForTheme1Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 35));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 35));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 15));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 15));
        return rateList;
    }
    

    /// <summary>
    /// Moves potions up to levels 2 and 3 while keeping the eight-entry layout of theme 1 category
    /// 0.
    /// </summary>
    public static List<GamblingRate> getRateForTheme2Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 15));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 10));
        rateList.Add(new GamblingRate(GamblingType.BEER, 5));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 20));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 20));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 15));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 10));
        return rateList;
    }
    

    /// <summary>
    /// Has no BEER entry; 5 + 10 + 25 + 25 + 20 + 10 + 5 = 100, with RESOURCE at only 5.
    /// </summary>
    public static List<GamblingRate> getRateForTheme2Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_2, 5));
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 25));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 25));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 20));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 5));
        return rateList;
    }
    
    
    /// <summary>
    /// Identical in entries, order and values to getRateForTheme3Cat2: 30 + 30 + 25 + 15 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme2Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 30));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 30));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 25));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 15));
        return rateList;
    }
    

    /// <summary>
    /// POTION_LEVEL_3 is the only levelled potion; WEAPON, ARMOR and SUPER_POTION are at 20 each.
    /// </summary>
    public static List<GamblingRate> getRateForTheme3Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 20));
        rateList.Add(new GamblingRate(GamblingType.BEER, 5));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 20));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 20));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 20));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 10));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 5));
        return rateList;
    }
    

    /// <summary>
    /// Five entries with no BEER and no RESOURCE: 10 + 25 + 25 + 25 + 15 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme3Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 25));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 25));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 25));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 15));
        return rateList;
    }
    
    
    /// <summary>
    /// Same list as getRateForTheme2Cat2, so themes 2 and 3 give identical top-tier results.
    /// </summary>
    public static List<GamblingRate> getRateForTheme3Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 30));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 30));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 25));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 15));
        return rateList;
    }
    
    

    /// <summary>
    /// ENCHANTED first appears here at 1; the uneven values still sum correctly, 17 + 10 + 20 + 20
    /// + 9 + 5 + 18 + 1 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme4Cat0()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 17));
        rateList.Add(new GamblingRate(GamblingType.BEER, 10));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 20));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 20));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 9));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 5));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 18));
        rateList.Add(new GamblingRate(GamblingType.ENCHANTED, 1));
        return rateList;
    }
    

    /// <summary>
    /// ENCHANTED rises to 8; 10 + 5 + 25 + 25 + 11 + 7 + 9 + 8 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme4Cat1()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.POTION_LEVEL_3, 10));
        rateList.Add(new GamblingRate(GamblingType.BEER, 5));
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 25));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 25));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 11));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 7));
        rateList.Add(new GamblingRate(GamblingType.RESOURCE, 9));
        rateList.Add(new GamblingRate(GamblingType.ENCHANTED, 8));
        return rateList;
    }
    
    
    /// <summary>
    /// ENCHANTED reaches 18, its largest share in any table, while WEAPON and ARMOR sit at 29 each;
    /// 29 + 29 + 14 + 10 + 18 = 100.
    /// </summary>
    public static List<GamblingRate> getRateForTheme4Cat2()
    {
        List<GamblingRate> rateList = new List<GamblingRate>();
        rateList.Add(new GamblingRate(GamblingType.WEAPON, 29));
        rateList.Add(new GamblingRate(GamblingType.ARMOR, 29));
        rateList.Add(new GamblingRate(GamblingType.SUPER_POTION, 14));
        rateList.Add(new GamblingRate(GamblingType.HEROIC_ITEM, 10));
        rateList.Add(new GamblingRate(GamblingType.ENCHANTED, 18));
        return rateList;
    }
}
