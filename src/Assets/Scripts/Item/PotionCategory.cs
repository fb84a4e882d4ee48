/// <summary>
/// Potion category enum that declares no named members at all.
/// </summary>
public enum PotionCategory
{
}
