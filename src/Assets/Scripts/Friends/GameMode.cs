/// <summary>
/// Friend match game modes; NORMAL, value 0, is the only one declared.
/// </summary>
public enum GameMode {
    NORMAL = 0
}
