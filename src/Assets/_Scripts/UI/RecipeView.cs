/*
 * Fills one recipe row. It looks up the crafted item, shows its localized name coloured by whether
 * it is enchanted, its sprite and the required level. It then adds one needed-item prefab per
 * ingredient under nIList.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeView : MonoBehaviour {

    public Text nameCR;
    public Text nameL;
    public Image craftResultImage;
    public GameObject nIList;

    void Start () {
	
	}

    public void loadRecipeInfo(Recipe recipe)
    {

        Item craftResultItem = GameModel.Instance.getItem((int)recipe.craftResult.itemId);

        nameCR.text = "" + Strings.Get(craftResultItem.name);

        // Only the theme is set here. The TextWithColorTheme component on nameCR applies the
        // colour in its own LateUpdate.
        if (!craftResultItem.isEnchanted)
        {
            nameCR.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.DARK_YELLOW_TEXT;
        }
        else
        {
            nameCR.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.BLUE_TEXT;
        }

        Sprite itemSprite = (Sprite)Resources.Load<Sprite>(craftResultItem.getSpriteName());
        craftResultImage.sprite = itemSprite;

        nameL.text = "" + recipe.lvlRequired;

        // Rows are only appended. Calling this twice on the same view leaves both sets of
        // ingredient rows under nIList.
        foreach(CraftItem craftNeedItem in recipe.craftNeedList)
        {
            GameObject nI = (GameObject)Instantiate(Resources.Load("prefabs/admin/neededItemViewer"));
            NeededItemView nIItemView = nI.GetComponent<NeededItemView>();
            nIItemView.loadNeededItemInfo(craftNeedItem);
            nI.transform.SetParent(nIList.transform);
            // SetParent keeps the world transform by default, so scale and position are reset to
            // sit at the parent's origin at unit scale.
            nI.transform.localScale = new Vector3(1, 1, 1);
            nI.transform.localPosition = new Vector3(0,0,0);
        }
    }

}
