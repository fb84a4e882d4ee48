/*
 * Plain int codes, 0 to 10, for the ways a spell can pick its targets: enemies by line, front or
 * all, a single ally or all allies, the caster alone, or every ally but the caster.
 */
using UnityEngine;

public class SpellTarget {
	
	public const int TARGET_ONE_LINE = 0;
	public const int TARGET_ONLY_ONE = 1;
	public const int TARGET_ALL_FRONT = 2;
	public const int TARGET_ONE_IN_FRONT = 3;
	public const int TARGET_ALL = 4;
	public const int TARGET_ONLY_ONE_ALLY = 5;
	public const int TARGET_ALL_ALLIES = 6;
	public const int TARGET_ALL_FRONT_ALLIES = 7;
	public const int TARGET_ALL_BACK_ALLIES = 8;
	public const int TARGET_HIMSELF = 9;
	public const int TARGET_ALL_ALLIES_BUT_NOT_HIM = 10;
}
