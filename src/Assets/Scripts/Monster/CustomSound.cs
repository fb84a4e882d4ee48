/// <summary>
/// Holds a sound key, its probability and the sound to use.
/// </summary>
public class CustomSound
{
	public string soundKey;
	public int soundProba;
	public string soundToUse;
}
