/*
 * Wraps the item catalogue in one list property, null until assigned.
 */
using System.Collections.Generic;

public class ItemList
{
	public ItemList ()
	{
	}

	#region PROPERTIES
	public List<Item> itemList {
		get;
		set;
	}
	#endregion
}
