/*
 * Holds the AI behaviours in one list, left null until assigned.
 */
using System.Collections.Generic;

public class IABehaviourList
{
	public List<IABehaviour> list;

	public IABehaviourList ()
	{
	}
}
