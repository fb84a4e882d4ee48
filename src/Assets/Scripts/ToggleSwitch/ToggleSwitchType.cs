/// <summary>
/// Toggle switch effect kinds, with fixed numeric values from 0 to 7.
/// </summary>
public enum ToggleSwitchType
{
    REVEAL_SECRET_PASSAGE = 0,
    HIDE_MONSTER_GROUP = 1,
    REVEAL_MONSTER_GROUP = 2,
    HIDE_TRAP = 3,
    REVEAL_TRAP = 4,
    REVEAL_KEY = 5,
    REVEAL_SWITCH = 6,
    CHANGER = 7
}
