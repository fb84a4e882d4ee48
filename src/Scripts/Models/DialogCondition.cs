/// <summary>
/// Conditions for a dialog: default, a dialog already read, or a room visited.
/// </summary>
public enum DialogCondition
{
    DEFAULT,
    HAS_READ_DIALOG,
    HAS_VISITED_ROOM
}
