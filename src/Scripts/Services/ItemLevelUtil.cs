/*
 * Maps an item level from 1 to 10 to the minimum player level: each pair of levels shares the
 * pair's odd value, so 7 and 8 both give 7.
 */
using UnityEngine;

public class ItemLevelUtil {

    public ItemLevelUtil() {}

    public static int getMinLevelForItemLevel(int itemLevel)
    {
        switch (itemLevel)
        {
            case 1:
            case 2:
                return 1;
            case 3:
            case 4:
                return 3;
            case 5:
            case 6:
                return 5;
            case 7:
            case 8:
                return 7;
            case 9:
            case 10:
                return 9;
            default:
                // Any other value logs an error and falls back to 1.
                Debug.LogError("item level not managed well");
                return 1;
        }
    }

}
