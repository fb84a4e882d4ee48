/*
 * Each cell shows one fight event type as a toggle. loadForRoom shows the type's name, description
 * and sprite, and ticks the toggle when the room already uses that type; changeToggleValue writes
 * the choice back into the room.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventFightEditionPrefab : MonoBehaviour {
  public Toggle toggle;
  public Text  eventName, eventDescription;
  public Image eventImage;

  Room linkedRoom    = null;
  FightEventType fightEventType;

  /* load */
  public void loadForRoom(Room room, FightEventType eventType) {
    this.linkedRoom    = room;
    this.fightEventType  = eventType;

    toggle.isOn = (room.fightEventType == eventType);

    string key = FightEventTypeUtils.getFightEventTypeKey(eventType);
    eventName.text     = Strings.Get(key);

    Debug.Log("load desc : " + key + "_DESC");

    eventDescription.text = Strings.Get(key + "_DESC");
    eventImage.sprite     = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/events/" + key);
  }

  public void changeToggleValue() {
    // Before loadForRoom runs there is no room to write to, so the change is dropped.
    if (linkedRoom == null) {
      return;
    }

    if (toggle.isOn) {
      linkedRoom.fightEventType = this.fightEventType;
    } else {
      linkedRoom.fightEventType = FightEventType.NONE;
    }
  }
}
