/// <summary>
/// Dungeon editor tools; the scene facts give one to each toolbar button.
/// </summary>
public enum CreationToolType
{
	SELECT,
	DRAW,
	MOVE,
	DELETE,
	HIGHLIGHT
}
