/*
 * Orders monsters by linked theme ascending, then by threat ascending; equal theme and threat
 * compare as zero.
 */
using System.Collections.Generic;

public class MonsterComparator : IComparer<Monster> {

	public int Compare(Monster ob1, Monster ob2)
	{
		if(ob1.linkedTheme < ob2.linkedTheme)
		{
			return -1;
		}

		if(ob1.linkedTheme > ob2.linkedTheme)
		{
			return 1;
		}

		if(ob1.threat < ob2.threat)
		{
			return -1;
		}

		if(ob1.threat > ob2.threat)
		{
			return 1;
		}

		return 0;
	}
}
