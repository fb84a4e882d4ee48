/*
 * Turns a RecommendedLevel into text. GetStringForRecommendedLevel builds UI text, translating
 * through Strings where a key exists. GetTagForWorkshop returns fixed English tags. Unlisted
 * values give "NOT_FOUND" in both.
 */
using UnityEngine;

public class RecommendedLevelUtils  {

    public static string GetStringForRecommendedLevel(RecommendedLevel recommendedLevel)
        {
        switch (recommendedLevel)
        {
            case RecommendedLevel.ALL_LEVEL:
                return Strings.Get("ALL_LEVELS");

            // The single-value levels, this one and LVL_10, use literal text instead of a
            // translation key, so they read the same in every language.
            case RecommendedLevel.LVL_3_AND_BEFORE:
                return "< 3";

            case RecommendedLevel.LVL_3_TO_5:
                return Strings.Get("3_TO_5");

            case RecommendedLevel.LVL_5_TO_7:
                return Strings.Get("5_TO_7");

            case RecommendedLevel.LVL_7_TO_9:
                return Strings.Get("7_TO_9");

            case RecommendedLevel.LVL_10:
                return "10";

            default:
                return "NOT_FOUND";
        }
    }

    /// <summary>
    /// The tags do not depend on the UI language. The ranges here match the keys translated above,
    /// e.g. LVL_3_TO_5 gives "3 to 5".
    /// </summary>
    public static string GetTagForWorkshop(RecommendedLevel recommendedLevel)
    {
        switch (recommendedLevel)
        {
            case RecommendedLevel.ALL_LEVEL:
                return "All levels";

            case RecommendedLevel.LVL_3_AND_BEFORE:
                return "< 3";

            case RecommendedLevel.LVL_3_TO_5:
                return "3 to 5";

            case RecommendedLevel.LVL_5_TO_7:
                return "5 to 7";

            case RecommendedLevel.LVL_7_TO_9:
                return "7 to 9";

            case RecommendedLevel.LVL_10:
                return "10";

            default:
                return "NOT_FOUND";
        }
    }
}
