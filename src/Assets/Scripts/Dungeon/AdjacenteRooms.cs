/*
 * Neighbouring rooms on the four sides of a room, where null means no room. getAdjacentRoomList
 * lists the non-null ones in up, right, bottom, left order. getWays marks every side that has a
 * room, and getOpenWays marks only sides whose room has an exit back. DungeonValidator compares
 * getOpenWays with a room's own type.
 */
using System.Collections.Generic;
using System.Linq;

public class AdjacenteRooms
{
	public Room roomUp;
	public Room roomRight;
	public Room roomBottom;
	public Room roomLeft;

	public List<Room> getAdjacentRoomList()
	{
		List<Room> list = new List<Room>();
		foreach (Room room in new Room[] { roomUp, roomRight, roomBottom, roomLeft }) {
			if (room != null) {
				list.Add(room);
			}
		}
		return list;
	}

	/// <summary>
	/// Keeps only the neighbours found in availableRooms, nearest to targetRoom first. OrderBy is
	/// stable, so ties keep the up, right, bottom, left order.
	/// </summary>
	public List<Room> getAdjacentRoomListOrByDistanceToRoom(Room targetRoom, List<Room> availableRooms)
	{
		return getAdjacentRoomList().Where(o => availableRooms.Contains(o)).OrderBy(o => o.getDistanceToRoom(targetRoom)).ToList();
	}

	// a way exists toward each neighbouring room
	public CellWays getWays()
	{
		return new CellWays() {
			top = roomUp != null,
			right = roomRight != null,
			bottom = roomBottom != null,
			left = roomLeft != null
		};
	}

	// a way is open toward a neighbouring room only if that room opens back
	public CellWays getOpenWays()
	{
		return new CellWays() {
			top = roomUp != null && roomUp.canGoBottom(),
			right = roomRight != null && roomRight.canGoLeft(),
			bottom = roomBottom != null && roomBottom.canGoTop(),
			left = roomLeft != null && roomLeft.canGoRight()
		};
	}
}
