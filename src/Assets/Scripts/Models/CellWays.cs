/// <summary>
/// Records which of the four sides of a cell are open; cellWayFromRoom fills it from a room's canGo
/// checks, and ToString formats the four flags.
/// </summary>
public class CellWays
{
	public bool top;
	public bool right;
	public bool bottom;
	public bool left;

	public CellWays ()
	{
	}

	public static CellWays cellWayFromRoom (Room room)
	{
		return new CellWays () {
			top = room.canGoTop (),
			right = room.canGoRight (),
			bottom = room.canGoBottom (),
			left = room.canGoLeft (),
		};
	}

	public override string ToString ()
	{
		return string.Format ("[CellWays: top={0}, right={1}, bottom={2}, left={3}]", top, right, bottom, left);
	}

}
