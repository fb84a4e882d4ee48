/*
 * Wraps the room type catalogue in a property that starts null.
 */
using System.Collections.Generic;

public class RoomTypeList
{
	public RoomTypeList ()
	{
	}

	#region PROPERTIES
	public List<RoomType> roomTypeList {
		get;
		set;
	}
	#endregion
}
