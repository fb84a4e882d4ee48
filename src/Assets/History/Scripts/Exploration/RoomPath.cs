/*
 * Node of a depth-first room search: findNextPath expands open neighbours recursively, records
 * each new node in the shared roomPathList and as a child in linkedRoomPath, and stops adding
 * nodes once MultipleMoveUtil.endPath is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RoomPath  {

	public Room room { get; set; }
	public List<RoomPath> linkedRoomPath = new List<RoomPath>();

	public RoomPath() {
	}

	public RoomPath(Room room) {
		this.room = room;
	}

	/// <summary>
	/// Equality and hash use the room alone, so roomPathList.Contains works as a per-room visited
	/// check.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null) {
			return false;
		}
		
		RoomPath roomPath = (RoomPath) obj;
		
		return roomPath.room.Equals(this.room);
	}

	public override int GetHashCode()
	{
		return this.room.GetHashCode();
	}

	public void findNextPath (List<Room> availableRooms, Room endRoom, List<RoomPath> roomPathList) {

		var adjacentRooms = DungeonService.getAdajacentsRoomsForPosInList (room.posX, room.posY, availableRooms);

		var roomList = adjacentRooms.getAdjacentRoomListOrByDistanceToRoom(endRoom, availableRooms);

		foreach (var adjacentRoom in roomList) {

			if (!MovementPath.hasAPathBetweenRooms(adjacentRoom, room)) {
				continue;
			}

			var adjacentRoomPath = new RoomPath(adjacentRoom);
			// A neighbour is skipped when its room already has a node or when the end was already
			// found elsewhere in the recursion.
			if (!roomPathList.Contains(adjacentRoomPath) && MultipleMoveUtil.endPath == null) {

				roomPathList.Add(adjacentRoomPath);
				this.linkedRoomPath.Add(adjacentRoomPath);
				if (adjacentRoom.Equals(endRoom)) {
					MultipleMoveUtil.endPath = adjacentRoomPath;
					return;
				}
				adjacentRoomPath.findNextPath(availableRooms, endRoom, roomPathList);
			}

		}

	}
	
}
