/*
 * Finds a room route: RoomPath.findNextPath searches outward from the start and stores the reached
 * end node in the static endPath, then MovementPath rebuilds the route from it; null means the end
 * was never reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MultipleMoveUtil  {

	public static RoomPath endPath { get;set; }

	public static List<Room> getShortestPath(Room startRoom, Room endRoom, Dungeon dungeon) {
		return MultipleMoveUtil.getShortestPath (startRoom, endRoom, dungeon, null, null);
	}

	public static List<Room> getShortestPath(Room startRoom, Room endRoom, Dungeon dungeon, List<int> visitedRoomIndex, List<int> clearedRoomList ) {



		var availableRoomList = new List<Room> ();


		
		// With no visited list every dungeon room is searchable; otherwise only visited rooms that
		// pass the test below, so the end room must be among the visited indices and
		// clearedRoomList must be non-null.
		if (visitedRoomIndex == null) {
			availableRoomList = dungeon.roomList;
		} else {
			foreach (var roomIndex in visitedRoomIndex) {

				var currentRoom = dungeon.roomList.ElementAt (roomIndex);

				if (clearedRoomList.Contains(roomIndex) 		|| 
				    currentRoom.Equals(startRoom) 				|| 
				    currentRoom.Equals(endRoom) 				||
				    currentRoom.hasNothingBlockerInTheCase () 	||
				    currentRoom.isEntrance) {
					availableRoomList.Add (currentRoom);
				}
			}
		}

		// Reset so a previous search's endPath does not stop this one.
		MultipleMoveUtil.endPath = null;

		var movementPath = new MovementPath ();
		movementPath.initialRoomPath = new RoomPath (startRoom);
		movementPath.roomPathList.Add (movementPath.initialRoomPath);
		movementPath.initialRoomPath.findNextPath (availableRoomList, endRoom, movementPath.roomPathList);

		if (MultipleMoveUtil.endPath == null) {
			return null;
		}

		var roomPathToFollow = movementPath.getRoomPathToFollow (endRoom);

		// Drops the start room: a route A, B, C is returned as B, C.
		roomPathToFollow.RemoveAt (0);
		return roomPathToFollow;
	}


}
