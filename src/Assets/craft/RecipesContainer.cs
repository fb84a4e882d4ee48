/*
 * Builds the recipe list for one crafter or for all of them, reusing child objects under
 * craftMain.recipesContainer before instantiating new ones. Each recipe that passes the filters
 * gets its RecipeObject set up and refreshed. Leftover children are then deactivated. The
 * GridWithSelectableElements on this object receives the new count, from which a scroll bound is
 * computed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class RecipesContainer : MonoBehaviour
{
    private Crafter crafter;
    public Scrollbar scrollbar;
    public int scrollMaxValue = 1000;

    private void Start()
    {
    }

    private void Update()
    {
    }
    public void loadRecipesByJob(int crafterId)
    {
        List<Recipe> listRecipeToShow = new List<Recipe>();

        bool allRecipes = false;
        // Crafter id 99, or an id equal to the number of crafters, selects the all-crafters view.
        // Recipes of crafters 0 through 6 are merged and, below, only craftable ones are kept;
        // crafter ends up as the last one read.
        if (crafterId == 99 || crafterId == GameModel.Instance.crafterList.Count)
        {
            allRecipes = true;

            for (int i = 0; i <= 6; i++)
            {
                this.crafter = GameModel.Instance.crafterList[i];
                foreach (var recipe in crafter.recipeList)
                {
                    listRecipeToShow.Add(recipe);
                }
            }
        }
        else
        {
            crafter = GameModel.Instance.crafterList[crafterId];
            // A single crafter's list is used as is, without the canCraft filter.
            listRecipeToShow = crafter.recipeList;
            Debug.Log("number of recipes : " + listRecipeToShow.Count);
        }
       
        var recipeObjectList = new List<RecipeObject>();
        var numberOfLoadedRecipe = 0;
        foreach (var recipe in listRecipeToShow)
        {
            // Recipes above the crafter's level are skipped in both views.
            if (!CraftService.doesCrafterHasTheLevelRequired(recipe))
            {
                continue;
            }

            if (allRecipes && !CraftService.canCraft(recipe))
            {
                continue;
            }

            GameObject recipeObject = null;
            // The n-th shown recipe reuses the n-th existing child and reactivates it if needed. A
            // new prefab is created only when the children run out, and it is parented with unit
            // scale and zero position.
            if (numberOfLoadedRecipe < PlayerModel.Instance.craftMain.recipesContainer.transform.childCount)
            {
                Debug.Log("reuse prefab");
                recipeObject = PlayerModel.Instance.craftMain.recipesContainer.transform.GetChild(numberOfLoadedRecipe).gameObject;

                if (!recipeObject.activeSelf)
                {
                    recipeObject.SetActive(true);
                }
            }
            else
            {
                recipeObject = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/RecipeObject"));

                recipeObject.transform.SetParent(PlayerModel.Instance.craftMain.recipesContainer.transform);
                recipeObject.transform.localScale = new Vector3(1f, 1f, 1f);
                recipeObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            RecipeObject recipeObjectScript = recipeObject.GetComponent<RecipeObject>();

            recipeObjectScript.recipe = recipe;
            recipeObjectScript.itemInSceneType = ItemInScene.CRAFT;

            // Clearing refreshed before calling refresh lets a reused object redraw for its new
            // recipe.
            recipeObjectScript.refreshed = false;
            recipeObjectScript.refresh();

            recipeObjectList.Add(recipeObjectScript);

            numberOfLoadedRecipe = numberOfLoadedRecipe + 1;
        }
        // Children past the last loaded recipe are hidden, not destroyed, so they can be reused
        // next time.
        for (; numberOfLoadedRecipe < PlayerModel.Instance.craftMain.recipesContainer.transform.childCount; numberOfLoadedRecipe++)
        {
            PlayerModel.Instance.craftMain.recipesContainer.transform.GetChild(numberOfLoadedRecipe).gameObject.SetActive(false);
        }
        
        GetComponent<GridWithSelectableElements>().numberOfElements = recipeObjectList.Count;
        GetComponent<GridWithSelectableElements>().refreshSelectedElement();

        // This is integer arithmetic: 25 elements give (24 / 3) * 89 - 445 = 267, while 10
        // elements give 3 * 89 - 445, which is negative and clamped to 0.
        scrollMaxValue = ((GetComponent<GridWithSelectableElements>().numberOfElements - 1) / 3) * 89 - 445;
        if (scrollMaxValue < 0)
        {
            scrollMaxValue = 0;
        }
        Debug.Log("numberOfElements : " + GetComponent<GridWithSelectableElements>().numberOfElements + " / scrollMaxValue : " + scrollMaxValue);

        scrollbar.value = 1;
    }
}
