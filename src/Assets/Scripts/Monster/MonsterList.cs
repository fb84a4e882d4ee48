/*
 * Wraps the monster catalogue in one list property, null until assigned.
 */
using System.Collections.Generic;

public class MonsterList
{
	public MonsterList ()
	{
	}

	#region PROPERTIES
	public List<Monster> monsterList {
		get;
		set;
	}
	#endregion
}
