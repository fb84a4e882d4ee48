/*
 * Drives one toggle row of the room mechanism editor. refreshInfos sets the row's icon, label key
 * and toggle state from the room. When the user turns the toggle on, changeValue first asks for
 * confirmation if the room holds another mechanism, or if the dungeon already has this
 * single-instance one. The dialog's confirm callbacks clear the conflict and call
 * changeValue(true) again. After a change the room is written, the editor tabs and current panel
 * are refreshed, and the room's map cell is redrawn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MechanismRow : MonoBehaviour {
  public Toggle       toggle;
  public Image        image;
  public I18NText     label;

  /// <summary>
  /// True only while refreshInfos writes toggle.isOn, so changeValue ignores calls made during that
  /// write.
  /// </summary>
  bool                isInitialization = false;

  public MechanismType  mechanismType;
  /// <summary>
  /// Used only by DOOR rows, to pick the label and icon and to tell door rows apart.
  /// </summary>
  public int            numberOfKeyRequired;
  public Room           currentRoom;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {

  }

  public void refreshInfos(Room currentRoom) {

    isInitialization = true;

    string spriteName       = "sprites/mapping/icons/";
    string key              = string.Empty;
    bool activate           = false;
    this.currentRoom        = currentRoom;

    switch(mechanismType) {
      // ENTRANCE
      case MechanismType.ENTRANCE:
        key         = "ENTRANCE";
        spriteName  += "Entrance_icon";
        activate    = currentRoom.isEntrance;
        break;

      case MechanismType.TREASURE:
        key         = "TREASURE";
        spriteName  += "Treasure_icon";
        activate    = currentRoom.hasTreasure;
        break;

      case MechanismType.KEY:
        key         = "KEY";
        spriteName  += "key_icon";
        activate    = currentRoom.hasKey;
        break;

      case MechanismType.DOOR:
        key              = "DOOR";
        // Example: a DOOR row with numberOfKeyRequired 2 gets key DOOR_2_KEYS and icon path
        // sprites/mapping/icons/door_2_keys. It is on only if the room has a door needing exactly
        // 2 keys. Any count other than 1 to 3 keeps key DOOR and leaves the icon path as the bare
        // folder.
        switch (numberOfKeyRequired) {
          case 1 :
            key        = "DOOR_1_KEY";
            spriteName += "door_1_key";
            break;
          case 2 :
            key        = "DOOR_2_KEYS";
            spriteName += "door_2_keys";            
            break;
          case 3 :
            key        = "DOOR_3_KEYS";
            spriteName += "door_3_keys";
            break;
          default :
            break;
        }
        activate = (currentRoom.hasDoor) && (numberOfKeyRequired == currentRoom.numberOfKeyRequired);
        break;

      case MechanismType.MAGIC_DOOR:
        key         = "MAGIC_DOOR";
        spriteName  += "magic_door";
        activate    = currentRoom.hasMagicDoor;
        break;

      case MechanismType.SIGN_PANEL:
        key         = "SIGN_PANEL";
        spriteName  += "sign_icon";
        activate    = currentRoom.signPanel != null;
        break;

      default :
          Debug.LogError("Mechanism not managed : " + mechanismType);
        break;
    } 

    image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spriteName);
    label.key = key;
    toggle.isOn = activate;
    isInitialization = false;
  }

  public void refreshRoomCell(Room room) {
    // Looks up the map cell at the room's coordinates and redraws its token.
    Cell cell = PlayerModel.Instance.dungeonCreationMain.explorationMap.getCellAtPos(room.posX, room.posY);
    cell.fillWithToken();
  }

  /// <summary>
  /// Checks every other mechanism type against this row's room. For a DOOR row the DOOR type is
  /// skipped, so switching between key counts in the same room raises no prompt.
  /// </summary>
  public bool roomHasAnotherMechanism(MechanismType mechanismType) {
    System.Array types = System.Enum.GetValues(typeof(MechanismType));
    foreach (MechanismType innerMechanismType in types) {
      if (innerMechanismType == mechanismType) {
        continue;
      }
      if (doesRoomHaveMechanism(innerMechanismType, currentRoom)) {
        return true;
      }
    }
    return false;
  }

  public void changeValue(bool newValue) {
    if (isInitialization) {
      return;
    }

    // Only turning a mechanism on is checked; turning it off skips to writing false directly.
    if (newValue) {

      // Each branch opens the dialog and returns without writing. Confirming re-enters this method
      // through a callback, and cancelling turns the toggle back off.
      if (roomHasAnotherMechanism(mechanismType)) {
        PlayerModel.Instance.dungeonCreationMain.confirmDialog.load("ANOTHER_MECANISM_IN_THIS_ROOM", "CANCEL", "CONFIRM", confirmReplaceMecanismInThisRoom);
        PlayerModel.Instance.dungeonCreationMain.confirmDialog.cancelAction = cancelActivation;
        return;
      }

      if (dungeonAlreadyHaveMechanism(mechanismType)) {
        PlayerModel.Instance.dungeonCreationMain.confirmDialog.load("DUNGEON_ALREADY_HAVE_ONE", "CANCEL", "CONFIRM", confirmActivate);
        PlayerModel.Instance.dungeonCreationMain.confirmDialog.cancelAction = cancelActivation;
        return;
      }
    } 

    if (currentRoom == null) {
      return;
    }

    switch(mechanismType) {
      case MechanismType.ENTRANCE:
        currentRoom.isEntrance = newValue;
        break;

      case MechanismType.TREASURE:
        currentRoom.hasTreasure = newValue;
        break;

      case MechanismType.KEY:
        currentRoom.hasKey = newValue;
        break;

      case MechanismType.DOOR:
        currentRoom.hasDoor = newValue;
        // The row's key count is copied even when the door is switched off.
        currentRoom.numberOfKeyRequired = numberOfKeyRequired;
        break;

      case MechanismType.MAGIC_DOOR:
        currentRoom.hasMagicDoor = newValue;
        break;

      case MechanismType.SIGN_PANEL:
        if (newValue) {
          currentRoom.signPanel = new SignPanel();
        } else {
          currentRoom.signPanel = null;
        }
        break;
      default :
        break;
    }
    // After the room changes, this row, the editor tabs, the open panel and the room's map cell
    // are all redrawn from it.
    refreshInfos(currentRoom);
    PlayerModel.Instance.dungeonCreationMain.cellEdition.GetComponent<CellEdition>().refreshTabs();
    PlayerModel.Instance.dungeonCreationMain.cellEdition.GetComponent<CellEdition>().currentPanel.refresh();
    refreshRoomCell(currentRoom);
  }



  /// <summary>
  /// Sign panels, keys and doors may appear in several rooms, so they never count as already
  /// present; a missing dungeon also returns false.
  /// </summary>
  public bool dungeonAlreadyHaveMechanism(MechanismType type) {
    if (DungeonModel.Instance.dungeon == null) {
      return false;
    }
    // CAN BE MORE THAN ONE
    if (type == MechanismType.SIGN_PANEL) {
      return false;
    }

    // CAN BE MORE THAN ONE
    if (type == MechanismType.KEY || type == MechanismType.DOOR) {
      return false;
    }

    foreach(Room room in DungeonModel.Instance.dungeon.roomList) {
      if (doesRoomHaveMechanism(type, room)) {
        return true;
      }
    }
    return false;
  }

  public bool doesRoomHaveMechanism(MechanismType type, Room room) {
    if (room == null) {
      return false;
    }
    switch(type) {
      case MechanismType.ENTRANCE:
        if (room.isEntrance) {
          return true;
        }
        break;

      case MechanismType.TREASURE:
        if (room.hasTreasure) {
          return true;
        }
        break;

      case MechanismType.KEY:
        if (room.hasKey) {
          return true;
        }
        break;

      case MechanismType.DOOR:
        // When this row is itself a door row, a door only matches if its key count equals the
        // row's; for any other row every door matches.
        if (room.hasDoor && (mechanismType != MechanismType.DOOR || room.numberOfKeyRequired == numberOfKeyRequired)) {
          return true;
        }
        break;

      case MechanismType.MAGIC_DOOR:
        if (room.hasMagicDoor) {
          return true;
        }
        break;

      case MechanismType.SIGN_PANEL:
        if (room.signPanel != null) {
          return true;
        }
        break;

      default :
        break;
    }
    return false;
  }

  /// <summary>
  /// Clears every mechanism of the room, including any toggle switch and not only this row's type,
  /// then redraws its cell.
  /// </summary>
  public void removeOldMechanismOfTypeInRoom() {
    currentRoom.isEntrance    = false;
    currentRoom.hasTreasure   = false;
    currentRoom.hasDoor       = false;
    currentRoom.hasKey        = false;
    currentRoom.hasMagicDoor  = false;
    currentRoom.toggleSwitch  = null;
    currentRoom.signPanel     = null;

    refreshRoomCell(currentRoom);
  }

  /// <summary>
  /// Clears this row's type from every room in the dungeon and redraws each changed cell; sign
  /// panels are not handled here.
  /// </summary>
  public void removeOldMechanismOfTypeInDungeon() {
    switch(mechanismType) {

      case MechanismType.ENTRANCE:
        foreach(Room room in DungeonModel.Instance.dungeon.roomList) {
          if (room.isEntrance) {
            room.isEntrance = false;
            refreshRoomCell(room);
          }
        }
        break;

      case MechanismType.TREASURE:
        foreach(Room room in DungeonModel.Instance.dungeon.roomList) {
          if (room.hasTreasure) {
            room.hasTreasure = false;
            refreshRoomCell(room);
          }
        }
        break;

      case MechanismType.KEY:
        foreach(Room room in DungeonModel.Instance.dungeon.roomList) {
          if (room.hasKey) {
            room.hasKey = false;
            refreshRoomCell(room);
          }
        }
        break;

      case MechanismType.DOOR:
        foreach(Room room in DungeonModel.Instance.dungeon.roomList) {
          if (room.hasDoor) {
            room.hasDoor = false;
            refreshRoomCell(room);
          }
        }
        break;

      case MechanismType.MAGIC_DOOR:
        foreach(Room room in DungeonModel.Instance.dungeon.roomList) {
          if (room.hasMagicDoor) {
            room.hasMagicDoor = false;
            refreshRoomCell(room);
          }
        }
        break;

      default :
        break;
    }
  }

  /// <summary>
  /// Confirm callback for the dungeon-wide check: once the old instance is removed,
  /// changeValue(true) passes that check and writes the room.
  /// </summary>
  public void confirmActivate() {
    Debug.Log("remove old " + mechanismType + " in dungeon");
    removeOldMechanismOfTypeInDungeon();
    changeValue(true);
  }

  /// <summary>
  /// Confirm callback for the same-room check; the re-entered changeValue(true) may still ask about
  /// a dungeon-wide duplicate.
  /// </summary>
  public void confirmReplaceMecanismInThisRoom() {
    removeOldMechanismOfTypeInRoom();
    changeValue(true);
  }

  public void cancelActivation() {
    // Cancel callback: unticks the toggle so it matches the unchanged room.
    toggle.isOn = false;
  }
}
