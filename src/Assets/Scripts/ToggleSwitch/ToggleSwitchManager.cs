/*
 * Resolves an activated toggle switch to the room whose linked action matches its id, then plays
 * the reveal on the exploration map. The static roomToReveal carries that room from
 * ActivateToggleSwitch into the camera callbacks, so it must be set before
 * moveCameraAndRevealRoom, flipSelectedRoom, RevealSecretPassage or refreshAndFlip run. A second
 * activation before a callback fires replaces it. Both paths first center the camera on the room
 * and flip its cell only once the camera callback runs, marking the room visited along the way.
 */
using UnityEngine;

public class ToggleSwitchManager {

    /// <summary>
    /// Shared with the camera-completion callbacks, which take no arguments; it is left null after
    /// a switch with no linked room.
    /// </summary>
    public static Room roomToReveal;

    public static void ActivateToggleSwitch(ToggleSwitch toggleSwitch, Dungeon dungeon)
    {
        Debug.Log("Activate switch");
        roomToReveal = dungeon.getRoomWithActionOfToggleSwitchId(toggleSwitch.toggleId);
        // A switch with no room linked to its id does nothing further.
        if (roomToReveal == null)
        {
            return;
        }
        // Six action types share the plain flip path. Only the secret passage path also
        // regenerates the room image and redraws the surrounding map.
        switch (roomToReveal.toggleSwitchActionLinked.toggleSwitchType)
        {
            case ToggleSwitchType.HIDE_MONSTER_GROUP:
            case ToggleSwitchType.REVEAL_MONSTER_GROUP:
            case ToggleSwitchType.HIDE_TRAP:
            case ToggleSwitchType.REVEAL_TRAP:
            case ToggleSwitchType.REVEAL_KEY:
            case ToggleSwitchType.REVEAL_SWITCH:
                moveCameraAndRevealRoom();
                break;
            case ToggleSwitchType.REVEAL_SECRET_PASSAGE:
                RevealSecretPassage();
                break;
            default:
                Debug.LogError("Toggle not managed : " + roomToReveal.toggleSwitchActionLinked.toggleSwitchType);
                break;
        }
    }

    public static void moveCameraAndRevealRoom()
    {
        // flipSelectedRoom is passed as the callback, so the flip waits for the camera move to
        // finish.
        PlayerModel.Instance.exploMain.explorationMap.centerCameraOnRoom(roomToReveal, ExplorationMap.DEFAULT_SMOOTH, flipSelectedRoom);
    }

    public static void flipSelectedRoom()
    {
        Cell cell = PlayerModel.Instance.exploMain.explorationMap.getCellAtPosAndIgnoreNullRoom(roomToReveal.posX, roomToReveal.posY);
        cell.selectedForSpy = true;
        cell.isFlipping = true;
        // roomIndex is the room's position in the dungeon room list, which is the same index the
        // visited checks use.
        cell.roomIndex = DungeonModel.Instance.dungeon.roomList.IndexOf(roomToReveal);
        if (!DungeonModel.Instance.hasVisitedRoomIndex(cell.roomIndex))
        {
            DungeonModel.Instance.addRoomAsVisited(cell.roomIndex);
        }
        // This path asks for the cell refresh after a 0.75 second delay; the secret passage path
        // uses no delay.
        PlayerModel.Instance.exploMain.explorationMap.refreshCellForToggleWithDelay(cell, 0.75f);
    }

    public static void RevealSecretPassage()
    {
        // Set before the camera move, so the flag is already in place when refreshAndFlip runs.
        roomToReveal.isSecretRoom = true;
        PlayerModel.Instance.exploMain.explorationMap.centerCameraOnRoom(roomToReveal, ExplorationMap.DEFAULT_SMOOTH, refreshAndFlip);
    }
    public static void refreshAndFlip()
    {
        Cell cell = PlayerModel.Instance.exploMain.explorationMap.getCellAtPosAndIgnoreNullRoom(roomToReveal.posX, roomToReveal.posY);
        { cell.room.generateImage(DungeonModel.Instance.dungeon); }
        cell.selectedForSpy = true;
        cell.isFlipping = true;
        cell.roomIndex = DungeonModel.Instance.dungeon.roomList.IndexOf(roomToReveal);
        if (!DungeonModel.Instance.hasVisitedRoomIndex(cell.roomIndex))
        {
            DungeonModel.Instance.addRoomAsVisited(cell.roomIndex);
        }
        {cell.room.isRevealedByToggle = true; }
        PlayerModel.Instance.exploMain.explorationMap.refreshCellForToggleWithDelay(cell, 0f);

        // After the cell refresh, the whole map is redrawn and then the cell together with its
        // neighbours.
        PlayerModel.Instance.exploMain.explorationMap.refreshMap();
        PlayerModel.Instance.exploMain.explorationMap.refreshCellAndAround(cell.room.posX, cell.room.posY);
    }
}
