/// <summary>
/// When a dialog triggers; DURING is its only value.
/// </summary>
public enum DialogTrigger
{
    DURING
}
