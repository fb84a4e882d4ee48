/// <summary>
/// Achievement record with no fields of its own; JSONLoader.loadAchievements builds lists of it.
/// </summary>
public class Achievement
{
}
