/// <summary>
/// Workshop dungeon state: WORK_IN_PROGRESS is 0 and COMPLETED is 1, both explicit.
/// </summary>
public enum DungeonWorkshopStatus
{
    WORK_IN_PROGRESS = 0,
    COMPLETED = 1
}
