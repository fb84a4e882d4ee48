/*
 * Defines a craft recipe: its result, required items, level and crafter, with ids stored as
 * ObscuredInt values.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class Recipe
{
	public Recipe ()
	{
	}
	
	#region PROPERTIES
	public ObscuredInt recipeId {
		get;
		set;
	}
	
	public ObscuredInt lvlRequired {
		get;
		set;
	}
	
	public CraftItem craftResult {
		get;
		set;
	}
	
	public System.Collections.Generic.List<CraftItem> craftNeedList {
		get;
		set;
	}

	#endregion
	public ObscuredInt crafterId;
}
