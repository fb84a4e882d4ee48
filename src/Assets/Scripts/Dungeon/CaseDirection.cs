/// <summary>
/// The four sides of a dungeon case, in clockwise order starting from the top.
/// </summary>
public enum CaseDirection
{
	TOP,
	RIGHT,
	BOTTOM,
	LEFT
}
