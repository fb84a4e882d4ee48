/// <summary>
/// Room kinds: group, trap, key and door rooms, with implicit values 0 to 3.
/// </summary>
public enum TypeRoom
{
    GROUP_ROOM,
    TRAP_ROOM,
    KEY_ROOM,
    DOOR_ROOM
}
