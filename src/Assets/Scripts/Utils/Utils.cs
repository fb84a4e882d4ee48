/*
 * Shuffles a list in place with Fisher-Yates, using Unity's integer random range.
 */
using System.Collections.Generic;

public class Utils
{
	public static void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
