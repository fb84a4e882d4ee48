/*
 * Turns the tree of RoomPath nodes built by the room search into an ordered room route, and checks
 * whether two rooms open onto each other. getRoomPathToFollow climbs from MultipleMoveUtil.endPath
 * up to initialRoomPath through parent nodes and removes each one from roomPathList as it goes, so
 * one instance serves a single walk.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MovementPath  {

	public RoomPath initialRoomPath { get; set; }
	public Room roomToFocus;

	public List<RoomPath> roomPathList { get; set; }

	public MovementPath() {
		this.roomPathList = new List<RoomPath>();
	}

	public List<Room> getRoomPathToFollow(Room roomToFocus) {

		this.roomToFocus = roomToFocus;

		var result = new List<Room>();
		this.roomPathList.Remove(MultipleMoveUtil.endPath);
		result.Add (MultipleMoveUtil.endPath.room);

		var foundIt = false;
		var i = 0;
		var currentRoomPath = MultipleMoveUtil.endPath;
		// The walk stops on reaching initialRoomPath or after 500 steps; the reference test above
		// keeps the start room from being added twice.
		while (!foundIt && i < 500) {
			i++;
			var newCurrentRoomPath = this.getParentWhichHasRoomPath(currentRoomPath);
			if (newCurrentRoomPath != this.initialRoomPath) {
				result.Add(newCurrentRoomPath.room);	
			}
				if (newCurrentRoomPath.Equals(this.initialRoomPath)) {
					foundIt = true;
					result.Add(newCurrentRoomPath.room);	
				} else {
				currentRoomPath = newCurrentRoomPath;
			}
		}
		result.Reverse();
		
		return result;
	}

	public RoomPath getParentWhichHasRoomPath(RoomPath roomPathToFound) {

		foreach (var roomPath in this.roomPathList) {
			if (roomPath.linkedRoomPath.Contains(roomPathToFound)) {
				foreach(var linkedRoomPath in roomPath.linkedRoomPath) {
					if (linkedRoomPath.Equals(roomPathToFound)) {
						this.roomPathList.Remove(roomPath);
						return roomPath;
					}
				}
			}
		}
		Debug.LogError ("impossible to found parent for room : " + roomPathToFound.room.ToString());
		return null;
	}


	public static bool hasAPathBetweenRooms(Room room1, Room room2) {
		
		// Only the x axis is checked when x differs; e.g. room1 at x 3 and room2 at x 2 need room1
		// open to the left and room2 open to the right.
		if (room1.posX > room2.posX) {
			return room1.canGoLeft() && room2.canGoRight();
		} 
		if (room1.posX < room2.posX) {
			return room1.canGoRight() && room2.canGoLeft();
		}
		if (room1.posY < room2.posY) {
			return room1.canGoTop() && room2.canGoBottom();
		}
		if (room1.posY > room2.posY) {
			return room1.canGoBottom() && room2.canGoTop();
		}
		Debug.LogError ("ERROR : it's the same room ?");
		return false;
	}


}
