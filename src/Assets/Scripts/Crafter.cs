/*
 * Crafter with its recipes; JSONLoader.loadCrafters fills recipeList by crafterId.
 */
using System.Collections.Generic;

public class Crafter
{
	public int id;
	public string name;
	public List<Recipe> recipeList = new List<Recipe>();
}
