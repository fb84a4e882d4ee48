/*
 * Admin screen that lists recipes per crafter. Start shows the first crafter's recipes and builds
 * a filter list box with one option per crafter: its index, localized name and filter sprite.
 * Choosing an option, through itemFilterChanged or onValueChange, clears every object tagged
 * recipeViewer. It then instantiates a RecipeView row for each recipe of the chosen crafter.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class RecipeViewer : MonoBehaviour {

    public GameObject list;
    public ListBox filterListBox;

    void Start()
    {
        // ElementAt(0) throws if crafterList is empty.
        loadRecipeForCrafter(GameModel.Instance.crafterList.ElementAt(0));
        loadFilterList();
    }
	// Update is called once per frame
	void Update () {
	
	}

    public void loadFilterList()
    {
        List<int> optionInts = new List<int>();
        List<string> optionStrings = new List<string>();
        List<Sprite> optionSprites = new List<Sprite>();

        int selectedIndex = 0;
        int index = 0;

        foreach (Crafter crafter in GameModel.Instance.crafterList)
        {
            string spriteName = crafter.name;
            // image
            Sprite itemSprite = (Sprite)Resources.Load<Sprite>("sprites/items/filter/" + spriteName);
            // A missing sprite is only logged. The null is still added below, so the three option
            // arrays stay the same length and aligned by index.
            if (itemSprite == null)
            {
                Debug.LogError("sprite not found : " + "sprites/items/filter/" + spriteName);
            }

            // The option value equals the crafter's position in crafterList, which
            // itemFilterChanged feeds back into ElementAt.
            optionInts.Add(index);
            optionStrings.Add(Strings.Get(spriteName)); // pas de 's' car engrenage+s =(
            optionSprites.Add(itemSprite);

            index++;
        }

        filterListBox.optionInts = optionInts.ToArray();
        filterListBox.optionStrings = optionStrings.ToArray();
        filterListBox.optionSprites = optionSprites.ToArray();

        filterListBox.onValueChanged = new ValueChangedMethod(itemFilterChanged);

        filterListBox.SetSelectedIndex(selectedIndex);
    }

    public void itemFilterChanged(ListBox aListBox)
    {
        Debug.Log("new filter = " + aListBox.valueInt);
        Crafter crafter = GameModel.Instance.crafterList.ElementAt(aListBox.valueInt);
        loadRecipeForCrafter(crafter);
    }

    public void loadRecipeForCrafter(Crafter crafter)
    {
        // remove all list item

        GameObject[] recipeViewerList = GameObject.FindGameObjectsWithTag("recipeViewer");

        // Every tagged object in the scene is destroyed, not only children of list. Destroy takes
        // effect at the end of the frame, so the old rows still exist while the new ones are
        // added.
        foreach (GameObject item in recipeViewerList)
        {
            Destroy(item);
        }

        // load 
        foreach (Recipe recipe in crafter.recipeList)
        {
            GameObject rv = (GameObject)Instantiate(Resources.Load("prefabs/admin/recipeViewer"));
            RecipeView recipeView = rv.GetComponent<RecipeView>();
            recipeView.loadRecipeInfo(recipe);
            rv.transform.SetParent(list.transform);
            // Rows are shrunk to 70% after parenting, because SetParent keeps the world transform
            // by default.
            rv.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            rv.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void onValueChange(int index)
    {
        loadRecipeForCrafter(GameModel.Instance.crafterList.ElementAt(index));
    }
}
