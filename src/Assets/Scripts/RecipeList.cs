/*
 * Wraps the recipes in one list property, null until it is assigned.
 */
using System.Collections.Generic;

public class RecipeList
{
	public RecipeList ()
	{
	}
	
	#region PROPERTIES
	public List<Recipe> recipeList {
		get;
		set;
	}
	#endregion
}
