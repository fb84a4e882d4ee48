/*
 * Shows one ingredient of a craft: the item's sprite, localized name and needed count.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeededItemView : MonoBehaviour {

    public Image itemImage;
    public Text nameText;
    public Text numberText;

    public void loadNeededItemInfo(CraftItem craftItem)
    {
        Item item = GameModel.Instance.getItem((int)craftItem.itemId);
        itemImage.sprite = Resources.Load<Sprite>(item.getSpriteName());
        nameText.text = Strings.Get(item.name);
        // The count is shown as "x" and the whole number, for example "x3".
        numberText.text = "x" + (int)craftItem.number;
    }
}
