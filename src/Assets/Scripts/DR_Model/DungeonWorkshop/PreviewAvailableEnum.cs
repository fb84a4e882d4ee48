/// <summary>
/// Workshop preview choices; PreviewWorkshopUtils keeps NONE and CUSTOM out of the stock preview
/// list.
/// </summary>
public enum PreviewAvailableEnum
{
    NONE = 0,
    CUSTOM = 1,
    THEME_1_INTRO = 2
}
