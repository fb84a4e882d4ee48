/*
 * A modal that shows the crafted item's sprite and localized name after a craft, colouring the
 * name dark yellow for a plain item and blue for an enchanted one. It fills in once on the first
 * Update and then latches refreshed, so to show another item, set craftItem and clear refreshed.
 * Pressing the A binding hides the modal.
 */
using UnityEngine;
using UnityEngine.UI;


public class CraftSuccessModal : MonoBehaviour {

    public GameObject craftSuccessModalTitle;

    public GameObject craftItemImage;

    public GameObject craftItemName;

    public Item craftItem;

    public bool refreshed = false;

    // Use this for initialization
    void Start () {
        // Adds 1 to the z scale once on start.
        this.transform.localScale = this.transform.localScale + Vector3.forward;
        craftSuccessModalTitle.GetComponent<Text>().text = Strings.Get("CRAFT_SUCCESS_TITLE");
    }

    void Update() {
        if(!refreshed) {
            refreshCraftItem();
        }

        if(PlayerBindings.Instance.bindings.A.WasPressed) {
            dismissModal();
        }
    }

    public void refreshCraftItem() {
        // Set before the null check, so a missing item is logged only once and not retried.
        refreshed = true;
        if(craftItem != null) {
            craftItemImage.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(craftItem.getSpriteName());
            craftItemName.GetComponent<Text>().text = Strings.Get(craftItem.name);

            if (!craftItem.isEnchanted) {
                craftItemName.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.DARK_YELLOW_TEXT;
            } else {
                craftItemName.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.BLUE_TEXT;
            }
        } else {
            Debug.Log("Error itemI and item not defined");
        }
    }

    public void dismissModal() {
        this.gameObject.SetActive(false);
    }
}
