/// <summary>
/// Placement preference values: none, front or back.
/// </summary>
public enum PlacementPreference
{
	NONE,
	FRONT,
	BACK
}
