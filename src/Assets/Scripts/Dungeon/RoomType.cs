/*
 * Describes a room shape by which of its four sides are open and maps any side combination to the
 * matching entry of the shared GameModel room catalogue. Lookups return the first entry whose four
 * flags all match, so later duplicates are never returned.
 */
using System.Linq;
using UnityEngine;

public class RoomType
{
	public RoomType()
	{
	}
	
	#region PROPERTIES
	public int roomId {
		get;
		set;
	}
	
	public bool top {
		get;
		set;
	}
	
	public bool right {
		get;
		set;
	}
	
	public bool bottom {
		get;
		set;
	}
	
	public bool left {
		get;
		set;
	}
	#endregion

	/// <summary>
	/// Returns the catalogue shape with the given side also open and the other three kept; an
	/// unrecognized direction looks up the current shape.
	/// </summary>
	public RoomType getNewRoomTypeByOpenAccess(CaseDirection directionToOpen){
		switch (directionToOpen){
		case CaseDirection.TOP:
			return RoomType.getRoomTypeForAccess(true, this.right, this.bottom, this.left);
		case CaseDirection.RIGHT :
			return RoomType.getRoomTypeForAccess(this.top, true, this.bottom, this.left);
		case CaseDirection.BOTTOM :
			return RoomType.getRoomTypeForAccess(this.top, this.right, true, this.left);
		case CaseDirection.LEFT :
			return RoomType.getRoomTypeForAccess(this.top, this.right, this.bottom, true);
		default:
			return RoomType.getRoomTypeForAccess(this.top, this.right, this.bottom, this.left);
		}
	}

	public int getNumberOfExit(){
		int result = 0;
		if (this.top){
			result++;
		}
		if (this.left){
			result++;
		}
		if (this.bottom){
			result++;
		}
		if (this.right){
			result++;
		}
		return result;
	}

	/// <summary>
	/// When nothing matches, logs an error and falls back to catalogue entry 14, while the boolean
	/// overload falls back to entry 0.
	/// </summary>
	public static RoomType getRoomTypeForAccess(CellWays cellWays)
	{
		foreach (RoomType roomType in GameModel.Instance.roomTypeList) {
			if (roomType.top == cellWays.top && roomType.right == cellWays.right && roomType.bottom == cellWays.bottom && roomType.left == cellWays.left)
			{
				return roomType;
			}
		}
		Debug.LogError("error, this room isn't find");
		return GameModel.Instance.roomTypeList.ElementAt(14);
	}

	/// <summary>
	/// Same match as getRoomTypeForAccess, but returns null instead of a fallback, so callers can
	/// test whether a combination exists.
	/// </summary>
	public static RoomType getRoomTypeForPropositionWithAccess(CellWays cellWays){
		
		foreach (RoomType roomType in GameModel.Instance.roomTypeList) {
			if (roomType.top == cellWays.top && roomType.right == cellWays.right && roomType.bottom == cellWays.bottom && roomType.left == cellWays.left)
			{
				return roomType;
			}
		}
		
		return null;	
	}

	public static RoomType getRoomTypeForAccess(bool top, bool right, bool bottom, bool left)
	{
		foreach (RoomType roomType in GameModel.Instance.roomTypeList) {
			if (roomType.top == top && roomType.right == right && roomType.bottom == bottom && roomType.left == left)
			{
				return roomType;
			}
		}
		Debug.LogError("error, this room isn't find");
		return GameModel.Instance.roomTypeList.ElementAt(0);
	}
}
