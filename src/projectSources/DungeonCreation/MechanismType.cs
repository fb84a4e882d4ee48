/// <summary>
/// Dungeon creation mechanisms: entrance, treasure, key, door, magic door and sign panel.
/// </summary>
public enum MechanismType {
  ENTRANCE,
  TREASURE,
  KEY,
  DOOR,
  MAGIC_DOOR,
  SIGN_PANEL
}
