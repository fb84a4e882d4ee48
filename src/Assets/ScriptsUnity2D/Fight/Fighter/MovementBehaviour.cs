/// <summary>
/// How a fighter moves: by default, or only vertically.
/// </summary>
public enum MovementBehaviour {
	DEFAULT,
	VERTICAL_ONLY
}
