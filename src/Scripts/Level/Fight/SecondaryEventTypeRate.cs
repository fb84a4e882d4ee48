/// <summary>
/// Pairs a secondary event type with a float rate.
/// </summary>
public class SecondaryEventTypeRate
{
    public SecondaryEventType type;
    public float rate;
}
