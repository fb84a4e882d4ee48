/*
 * A selectable button that shows the sprite of one recipe's crafted item and tints it by whether
 * the recipe can be crafted now. Clicking it passes the recipe to the player's crafting
 * controller. Update runs refresh until the refreshed flag latches; clearing the flag makes the
 * next frame draw it again. A mouse release, a right click and validateAction all end in
 * selectForCrafting.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;                     

public class RecipeObject : ButtonMenuSelectable {

    public GameObject recipeImage;
    
    public GameObject container;
                  
    public Recipe recipe;
    
    public ItemInScene itemInSceneType;

    public Item item { get; set; }

    /// <summary>
    /// Set by refreshImage; while true, Update and refresh return at once.
    /// </summary>
    public bool refreshed = false;

    public void Start() {                                              

        base.Start();
        
        gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
        recipeImage.transform.localScale = new Vector3 (1f, 1f, 1f);
    }

    public void Update() {
        if (refreshed) {
            return;
        }
        refresh();
    }

    public override void validateAction() {
        OnMouseUp();
    }


    public void OnMouseDown() {
        if(Input.GetMouseButton(1)) {
            OnRightClick();
        }
    }

    public void OnMouseUp() {
        if (Input.GetMouseButtonUp(1)) {
            OnRightClick();
        } else {
            selectForCrafting();
        }
    }

    public void OnRightClick() {
        selectForCrafting();
    }

    public void selectForCrafting() {
        PlayerModel.Instance.craftMain.selectForCrafting(recipe);
    }

    public void refresh() {
        if (refreshed) {
            return;
        }

        refreshImage();
        if (recipe != null) {
            if(CraftService.canCraft(recipe)) {
               // Full white means craftable; the 0.7 grey with 0.7 alpha below dims a recipe whose
               // needs are not met.
               container.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
               recipeImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            } else {
               container.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
               recipeImage.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
            }
        }
    }

    public void refreshImage() {
        // The flag is set before the null check, so a null recipe also counts as refreshed and is
        // not retried until the flag is cleared.
        refreshed = true;

        if (recipe != null) {
            // The recipe's result itemId is cast to int to look up the Item; it is stored in the
            // public item property as well as used for the sprite.
            item = GameModel.Instance.getItem((int)recipe.craftResult.itemId);

            recipeImage.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(item.getSpriteName());      
        }
        
    }

	public void applyAction() {
		// Only CRAFT acts, by calling craft() on the controller; every other value only logs.
		switch (itemInSceneType) {
			case ItemInScene.CRAFT:
				PlayerModel.Instance.craftMain.craft();
				break;			
			default:
				Debug.Log("not managed");				
			break;
		}		
	}
}
