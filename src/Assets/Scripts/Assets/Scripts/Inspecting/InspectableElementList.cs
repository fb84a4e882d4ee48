/*
 * Wraps the inspectable elements in one list, null until it is assigned.
 */
using System.Collections.Generic;

public class InspectableElementList
{
	public List<InspectableElement> inspectableElementList;

	public InspectableElementList ()
	{
	}
}
