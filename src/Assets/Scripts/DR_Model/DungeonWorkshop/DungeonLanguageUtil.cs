/*
 * Maps a DungeonLanguage to text in two ways. GetLanguageString gives the language's own name in
 * its own script, for display. GetLanguageForWorkshop gives the English name that is used as the
 * workshop language. Both are plain switches over the same members and return the literal "Not
 * found" for any value they do not list, so a new language needs a case in both methods.
 */
using UnityEngine;

public class DungeonLanguageUtil  {

    /// <summary>
    /// The language that will be displayed to the user
    /// </summary>
    /// <param name="dungeonLanguage"></param>
    /// <returns></returns>
    public static string GetLanguageString(DungeonLanguage dungeonLanguage)
    {
        // Each case returns a fixed literal written in that language's own script, so the result
        // does not depend on the current UI language.
        switch (dungeonLanguage)
        {
            case DungeonLanguage.ENGLISH: 
                return "English";

            case DungeonLanguage.FRENCH:
                return "Français";

            case DungeonLanguage.GERMAN:
                return "Deutsch";

            case DungeonLanguage.RUSSIAN:
                return "Pусский";

            case DungeonLanguage.SPANISH:
                return "Español";

            case DungeonLanguage.POLISH:
                return "Polski";

            case DungeonLanguage.ITALIAN:
                return "Italiano";

            case DungeonLanguage.PORTUGUESE:
                return "Português";

            case DungeonLanguage.CHINESE:
                return "简体中文";

            case DungeonLanguage.SWEDISH:
                return "Svenska";

            case DungeonLanguage.CZECH:
                return "Český";

            case DungeonLanguage.HUNGARIAN:
                return "Magyar";

            case DungeonLanguage.DANISH:
                return "Dansk";

            case DungeonLanguage.JAPANESE:
                return "日本の";

            case DungeonLanguage.GREEK:
                return "ελληνικά";

            case DungeonLanguage.NORWEGIAN:
                return "Norsk";

            case DungeonLanguage.KOREAN:
                return "한국의";

            // Any DungeonLanguage member without a case above, or an integer cast outside the
            // enum, falls through to this English text instead of throwing.
            default:
                return "Not found";
        }
    }

    /// <summary>
    /// The language that will be used for the workshop (this is the official name of the workshop)
    /// </summary>
    /// <param name="dungeonLanguage"></param>
    /// <returns></returns>
    public static string GetLanguageForWorkshop(DungeonLanguage dungeonLanguage)
    {
        // This method covers the same members as GetLanguageString but returns English names. A
        // language added to only one switch still reaches the default in the other.
        switch (dungeonLanguage)
        {
            case DungeonLanguage.ENGLISH:
                return "English";

            case DungeonLanguage.FRENCH:
                return "French";

            case DungeonLanguage.GERMAN:
                return "German";

            case DungeonLanguage.RUSSIAN:
                return "Russian";

            case DungeonLanguage.SPANISH:
                return "Spanish";

            case DungeonLanguage.POLISH:
                return "Polish";

            case DungeonLanguage.ITALIAN:
                return "Italian";

            case DungeonLanguage.PORTUGUESE:
                return "Portuguese";

            case DungeonLanguage.CHINESE:
                return "Chinese";

            case DungeonLanguage.SWEDISH:
                return "Swedish";

            case DungeonLanguage.CZECH:
                return "Czech";

            case DungeonLanguage.HUNGARIAN:
                return "Hungarian";

            case DungeonLanguage.DANISH:
                return "Danish";

            case DungeonLanguage.JAPANESE:
                return "Japanese";

            case DungeonLanguage.GREEK:
                return "Greek";

            case DungeonLanguage.NORWEGIAN:
                return "Norwegian";

            case DungeonLanguage.KOREAN:
                return "Korean";

            // This is the same fallback literal as the display lookup, so a caller that needs to
            // detect an unknown language must compare the result against this string.
            default:
                return "Not found";
        }
    }
}
