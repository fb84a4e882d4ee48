/// <summary>
/// Writes a level as Roman numerals by greedy subtraction: 14 gives X, then IV, so "XIV". Zero or a
/// negative level gives an empty string.
/// </summary>
public class EffectLevelDisplayer
{
	private static readonly int[] VALUES = { 10, 9, 5, 4, 1 };
	private static readonly string[] NUMERALS = { "X", "IX", "V", "IV", "I" };

	public static string getDisplayedEffectLevel(int effectLevel)
	{
		string text = string.Empty;
		for (int i = 0; i < VALUES.Length; i++) {
			while (effectLevel >= VALUES[i]) {
				text += NUMERALS[i];
				effectLevel -= VALUES[i];
			}
		}
		return text;
	}
}
