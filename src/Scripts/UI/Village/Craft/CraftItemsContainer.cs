/*
 * Shows the items a recipe needs by filling a fixed list of CraftItemObject slots, one slot per
 * needed item, placed under the grid layout. clean hides every slot and shows the empty text.
 * loadItemsByRecipe hides the text, hides all slots, and then activates one slot for each need in
 * order.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class CraftItemsContainer : MonoBehaviour {

    Recipe recipe;
    
    GridLayoutGroup gridLayout;

	public List<CraftItemObject> craftItemObjectList;

    public GameObject empty_text;


    // Use this for initialization
    void Start ()
    {
        clean();
        gridLayout = GetComponent<GridLayoutGroup>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void clean()
    {
        // Remove child items

        empty();
        empty_text.SetActive(true);
        
        
    }

    public void empty()
    {

        foreach (CraftItemObject item in craftItemObjectList)
        {
            item.gameObject.SetActive(false);
        }
    }

    
    public void loadItemsByRecipe(Recipe recipe)
    {
        empty_text.SetActive(false);
        this.recipe = recipe;

        CraftItem[] craftItemList = this.recipe.craftNeedList.ToArray();
        
        empty();

        // The container stays inactive while the slots are filled and is activated again after the
        // loop.
        gameObject.SetActive(false);
        int rank = 0;
        foreach (CraftItem item in craftItemList)
        {
            // The need at position rank uses the slot at the same position, so a recipe may not
            // need more items than there are slots; for example, three needs use slots 0, 1 and 2.
            CraftItemObject needItemObject = craftItemObjectList.ElementAt<CraftItemObject>(rank);

            needItemObject.craftItem = item;
            needItemObject.refreshImage();
            needItemObject.transform.SetParent(gridLayout.transform);
            // Each slot is placed one unit along the container's forward axis from the container's
            // position.
            needItemObject.transform.position = transform.position + transform.forward;
            needItemObject.gameObject.SetActive(true);
            
            rank++;
        }

        gameObject.SetActive(true);
        
    }

}
