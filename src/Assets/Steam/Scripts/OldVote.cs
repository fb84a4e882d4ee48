/// <summary>
/// Three-state vote value: none, true or false.
/// </summary>
public enum OldVote {
	NONE,
	TRUE,
	FALSE
}
