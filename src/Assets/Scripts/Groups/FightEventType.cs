/// <summary>
/// NORMAL shares NONE's value 0, and FOG starts at 2, so the later members follow at 3, 4 and 5.
/// </summary>
public enum FightEventType {
	NONE,
	NORMAL = NONE,
	FOG = 2,
	CRUMBLING,
	CAMOUFLAGE,
	SAND_STORM
}
