/*
 * Wraps the skills in one list property, null until it is assigned.
 */
using System.Collections.Generic;

public class SkillList
{
	public SkillList ()
	{
	}

	#region PROPERTIES
	public List<Skill> skillList {
		get;
		set;
	}
	#endregion
}
