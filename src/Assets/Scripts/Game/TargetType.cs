/// <summary>
/// How many targets an action takes; NO_TARGET shares the value of NONE.
/// </summary>
public enum TargetType
{
    NONE,
    NO_TARGET = NONE,
    SINGLE_TARGET,
    MULTI_TARGET
}
