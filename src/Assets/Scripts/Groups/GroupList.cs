/*
 * Wraps the group list, created empty, and sums every group's catalogue threat into one total.
 */
using System.Collections.Generic;

public class GroupList
{
	public GroupList ()
	{
		
		this.groupList = new List<Group>();
	}

	#region PROPERTIES
	public List<Group> groupList {
		get;
		set;
	}
	#endregion

	public int getTotalThreat(){
		int threat = 0;
		foreach (Group group in groupList) {
			threat += group.getTotalThreat();
		}
		return threat;
	}
}
