/// <summary>
/// Conditions for replacing a fight group; HAS_CHAR is the only one.
/// </summary>
public enum GroupReplacementConditon
{
	HAS_CHAR
}
