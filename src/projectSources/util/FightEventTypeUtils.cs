/*
 * Maps a fight event type to the key used for its strings and sprite paths; NONE and any type not
 * listed give an empty string.
 */
using UnityEngine;

public class FightEventTypeUtils {
  public static string getFightEventTypeKey(FightEventType type) {
    string spriteName = string.Empty;
    switch (type) {
      case FightEventType.NONE        :
        return string.Empty;
      case FightEventType.FOG         :
        spriteName = "FOG";
        break;
      case FightEventType.CRUMBLING   :
        spriteName = "CRUMBLING";
        break;
      case FightEventType.CAMOUFLAGE  :
        spriteName = "CAMOUFLAGE";
        break;
      case FightEventType.SAND_STORM  :
        spriteName = "SAND_STORM";
        break;
    }
    return spriteName;
  }

}
