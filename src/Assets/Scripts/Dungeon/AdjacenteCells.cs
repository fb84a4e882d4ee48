/// <summary>
/// Holds the neighbouring CellCreation on each of the four sides of a cell.
/// </summary>
public class AdjacenteCells
{
	public CellCreation cellTop;
	public CellCreation cellRight;
	public CellCreation cellBottom;
	public CellCreation cellLeft;
}
