/*
 * Computes the experience thresholds for character and crafter levels and the experience a craft
 * grants.
 */
using UnityEngine;

public class ExpCalculator {

    public static int MAX_LEVEL=10;
    public static int MAX_CRAFT_LEVEL = 10;

    public ExpCalculator()
    {
    }

    public static int getExpForLevel(int level){
        if (level == MAX_LEVEL)
        {
            return 99999999;
        }
        if (level == 0)
        {
            return 0;
        }
        // Grows with the cube of the level: level 2 needs 2×2×2×75+75 = 675, and MAX_LEVEL returns
        // a cap of 99999999.
        int exp = level * level*level*75+75;
        return exp;
    }

    public static int getCrafterExpForLevel(int level){
        if (level == MAX_LEVEL)
        {
            return 99999999;
        }
        int exp = level * level * 45 + (level * 15);
        return exp;
    }

    public static int getExpForNumberOfIngredients(int numberOfIngredient)
    {
        return numberOfIngredient * 8;
    }
}
