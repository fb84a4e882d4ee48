/*
 * Decides whether a built dungeon is playable. isDungeonValid requires a reachable treasure,
 * matching ways between neighbouring rooms, at most one boss and, when asked, the builder limits.
 * The path search grows a set of reached rooms one room at a time. It uses getNextRooms for
 * adjacent links, secret passages and portal pairs. Keys are spent on the cheapest locked door
 * only when no free room is left.
 */
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;

public class DungeonValidator
{
	public static bool isDungeonValid(Dungeon dungeon, bool checkLimitation)
	{
		// && stops at the first failing check, so with checkLimitation false,
		// doesRespectLimitation is never called.
		return hasWayBetweenEntranceAndTreasure(dungeon)
			&& isAllWaysValid(dungeon)
			&& hasOnlyOneBoss(dungeon)
			&& (!checkLimitation || doesRespectLimitation(dungeon));
	}

	// walks from the entrance: doors open with the keys found on the way (spent), secret passages once their switch is reached, portals lead to their other side
	public static bool hasWayBetweenEntranceAndTreasure(Dungeon dungeon)
	{
		Room entrance = dungeon.roomList.FirstOrDefault(o => o.isEntrance);
		Room treasure = dungeon.roomList.FirstOrDefault(o => o.hasTreasure);
		// A dungeon with no entrance or no treasure is invalid; if several rooms match,
		// FirstOrDefault takes the first.
		if (entrance == null || treasure == null) {
			return false;
		}
		List<Room> reached = new List<Room>();
		// Door rooms seen next to the reached set but not yet entered.
		List<Room> lockedDoors = new List<Room>();
		int keys = 0;
		Room roomToAdd = entrance;
		while (roomToAdd != null) {
			reached.Add(roomToAdd);
			// A queued door room can also be reached through another way, so it leaves the waiting
			// list once reached.
			lockedDoors.Remove(roomToAdd);
			if (roomToAdd.hasKey) {
				keys++;
			}
			// Reset so that each pass of the scan below adds at most one new room; the loop ends
			// on a pass that finds none.
			roomToAdd = null;
			foreach (Room room in reached) {
				foreach (Room next in getNextRooms(dungeon, room, reached)) {
					if (reached.Contains(next)) {
						continue;
					}
					// A room without a door is entered at once, before any key is spent.
					if (!next.hasDoor) {
						roomToAdd = next;
						break;
					}
					if (!lockedDoors.Contains(next)) {
						lockedDoors.Add(next);
					}
				}
				if (roomToAdd != null) {
					break;
				}
			}
			// A door is opened only when no free room remains. The door needing the fewest keys is
			// tried, and if even it costs more keys than are held, the search stops. Example: with
			// 2 keys and doors needing 1 and 3, the first door opens and 1 key remains.
			if (roomToAdd == null && lockedDoors.Count > 0) {
				Room cheapestDoor = lockedDoors.OrderBy(o => o.numberOfKeyRequired).First();
				if (cheapestDoor.numberOfKeyRequired <= keys) {
					keys -= cheapestDoor.numberOfKeyRequired;
					roomToAdd = cheapestDoor;
				}
			}
		}
		return reached.Contains(treasure);
	}

	private static List<Room> getNextRooms(Dungeon dungeon, Room room, List<Room> reached)
	{
		List<Room> nextRooms = new List<Room>();
		foreach (Room adjacent in new Room[] {
			dungeon.getRoomForPositions(room.posX, room.posY + 1),
			dungeon.getRoomForPositions(room.posX + 1, room.posY),
			dungeon.getRoomForPositions(room.posX, room.posY - 1),
			dungeon.getRoomForPositions(room.posX - 1, room.posY) }) {
			if (adjacent == null || !isLinked(room, adjacent)) {
				continue;
			}
			// A secret passage counts only once some reached room holds the switch whose toggleId
			// matches the passage's linked toggleSwitchId.
			if (isSecretPassage(adjacent) && !reached.Exists(o => o.toggleSwitch != null && o.toggleSwitch.toggleId == adjacent.toggleSwitchActionLinked.toggleSwitchId)) {
				continue;
			}
			nextRooms.Add(adjacent);
		}
		foreach (Room other in dungeon.roomList) {
			// Portals link both ways: from a portal room to any room whose linkedToPortalId is
			// that portal's id, and back again. A linkedToPortalId of 0 or less is never followed,
			// and portal pairs skip the exit checks.
			bool isPortalPair = (room.portal != null && other.linkedToPortalId == room.portal.portalId)
				|| (room.linkedToPortalId > 0 && other.portal != null && other.portal.portalId == room.linkedToPortalId);
			if (isPortalPair) {
				nextRooms.Add(other);
			}
		}
		return nextRooms;
	}

	private static bool isSecretPassage(Room room)
	{
		return room.toggleSwitchActionLinked != null && room.toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.REVEAL_SECRET_PASSAGE;
	}

	// the rooms around a secret passage open toward it only once it is revealed
	private static bool isLinked(Room from, Room to)
	{
		return (hasExitToward(from, to) || isSecretPassage(to)) && (hasExitToward(to, from) || isSecretPassage(from));
	}

	/// <summary>
	/// Picks the side from the position difference, X first, with a larger posY meaning top.
	/// Callers pass orthogonal neighbours, so only one coordinate differs.
	/// </summary>
	private static bool hasExitToward(Room from, Room to)
	{
		if (to.posX > from.posX) {
			return from.canGoRight();
		}
		if (to.posX < from.posX) {
			return from.canGoLeft();
		}
		if (to.posY > from.posY) {
			return from.canGoTop();
		}
		return from.canGoBottom();
	}

	// every exit of a room leads to a room that opens back, and no room opens toward a room without a way back
	public static bool isAllWaysValid(Dungeon dungeon)
	{
		foreach (Room room in dungeon.roomList) {
			// Secret passage rooms are skipped here because isLinked lets their neighbours reach
			// them without matching exits.
			if (isSecretPassage(room)) {
				continue;
			}
			CellWays openWays = dungeon.getAdajacentsRoomsForPos(room.posX, room.posY).getOpenWays();
			RoomType roomType = room.getRoomType();
			// The open ways around the room must equal the room type's four exits exactly. An exit
			// whose neighbour has no way back fails, and so does a neighbour opening toward a
			// closed side.
			if (openWays.top != roomType.top || openWays.right != roomType.right || openWays.bottom != roomType.bottom || openWays.left != roomType.left) {
				return false;
			}
		}
		return true;
	}

	public static bool doesRespectLimitation(Dungeon dungeon)
	{
		return dungeon.roomList.Count <= BuilderUtils.getMaximumRoomNumber()
			&& dungeon.getThreat() <= BuilderUtils.getMaximumThreat()
			&& dungeon.getNumberOfTraps() <= BuilderUtils.getAvailableTraps();
	}

	public static bool hasOnlyOneBoss(Dungeon dungeon)
	{
		int bossNumber = 0;
		foreach (Room room in dungeon.roomList) {
			if (room.hasAGroup()) {
				// Counts bosses by using each monsterId as an index into GameModel's monster list.
				bossNumber += room.getMonsterGroup().monsterInPositionList.Count(o => GameModel.Instance.monsterList.ElementAt(o.monsterId).isABoss);
			}
		}
		// A dungeon with no boss also passes; only two or more bosses fail.
		return bossNumber <= 1;
	}
}
