/// <summary>
/// Vase kinds with explicit numbers: none, strength, magic, armor and magical resistance.
/// </summary>
public enum VaseType
{
    NONE = 0,
    STRENGTH_VASE = 1,
    MAGIC_VASE = 2,
    ARMOR_VASE = 3,
    MAGICAL_RES_VASE = 4
}
