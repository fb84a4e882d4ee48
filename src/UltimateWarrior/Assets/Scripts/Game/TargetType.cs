public enum TargetType
{
    NONE,
    SINGLE_TARGET,
    MULTI_TARGET,
    NO_TARGET
}
