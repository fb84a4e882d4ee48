/*
 * Shows the recipe chosen for crafting through one RecipeObject. loadRecipe sets its recipe,
 * activates it and redraws its image; hideRecipe deactivates it. Drop events arrive through
 * IDropHandler.
 */
using UnityEngine;
using UnityEngine.EventSystems;            
using UnityEngine.UI;

public class SelectedRecipeContainer : MonoBehaviour, IDropHandler {
    
	public RecipeObject loadedRecipeObject;	

	// Use this for initialization
	void Start () {
       
    }
	
	// Update is called once per frame
	void Update () {
     
	}
       

    public void loadRecipe(Recipe recipe) {
		loadedRecipeObject.recipe = recipe;
        loadedRecipeObject.gameObject.SetActive(true);
		loadedRecipeObject.refreshImage();	        
    }

	public void hideRecipe() {
		loadedRecipeObject.gameObject.SetActive(false);
	}

	public void OnDrop (PointerEventData eventData) {
		
	}
}
