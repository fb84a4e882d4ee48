/*
 * Fills an item detail panel from an Item: sprite, localized name, enchantment marks, price, level
 * requirement, category, up to caractViewerList.Count nonzero stat lines, owned quantity, an
 * optional effect entry and one info line. loadForItem is the entry point. It first switches the
 * panel from the empty message to the content, the same toggle showContent does and clean
 * reverses. Stat lines are found by reflection over the public properties of ObjectWithCaract and
 * read from the item, so the stats shown follow that type's property list. The price and the level
 * color depend on the scene kind passed in and on EquipmentMain.selectedWarrior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

public class ItemDetail : MonoBehaviour
{
    public Image itemImage;
    public GameObject content;
    public GameObject emptyText;
    public Text itemName;
    public Text levelRequired;
    /// <summary>
    /// GameObject whose Text component shows the owned count; it is hidden when one or fewer copies
    /// are owned.
    /// </summary>
    public GameObject quantityText;
    public Text priceText;
    public Text categoryText;
    public GameObject enchantedStar;
    public GameObject enchantedBorder;
    /// <summary>
    /// Pool of stat line objects; its count caps how many nonzero stats can be displayed.
    /// </summary>
    public List<GameObject> caractViewerList;
    public GameObject effectOnItemList;
    /// <summary>
    /// Single info line; when several item flags apply, the last matching check in loadForItem
    /// decides its key.
    /// </summary>
    public I18NText infoText;
    public static Warrior selectedWarrior = null;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void clean()
    {
        content.SetActive(false);
        emptyText.SetActive(true);
    }

    public void showContent()
    {
        content.SetActive(true);
        emptyText.SetActive(false);
    }

    public void loadForItem(Item item, ItemInScene itemInSceneType, SelectableObject itemObjectToSelect)
    {
        // A null item leaves the panel as it was, including whether the empty or the content state
        // is showing.
        if (item == null)
        {
            return;
        }
        content.SetActive(true);
        emptyText.SetActive(false);

        if (itemImage != null)
        {
            itemImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(item.getSpriteName());
        }
        itemName.text = Strings.Get(item.name);
        // The name is dark yellow for normal items and blue for enchanted ones; the star and
        // border are optional on a panel and are toggled only when assigned.
        if (!item.isEnchanted)
        {
            itemName.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.DARK_YELLOW_TEXT;
            if (enchantedStar != null)
            {
                enchantedStar.SetActive(false);
            }
            if (enchantedBorder != null)
            {
                enchantedBorder.SetActive(false);
            }
        }
        else
        {
            itemName.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.BLUE_TEXT;
            if (enchantedStar != null)
            {
                enchantedStar.SetActive(true);
            }
            if (enchantedBorder != null)
            {
                enchantedBorder.SetActive(true);
            }
        }

        if (priceText != null)
        {
            var price = item.price;
            // Any scene other than SHOP_BUY shows half the price with integer division, e.g. 15
            // becomes 7.
            if (itemInSceneType != ItemInScene.SHOP_BUY)
            {
                price = price / 2;
            }
            priceText.text = price.ToString();
        }
        else
        {
            Debug.LogError("impossible to change price");
        }

        levelRequired.text = Strings.Get("LEVEL_REQUIRED") + " " + item.lvl_req;
        // The text turns red only when a warrior is selected and its level is below the
        // requirement; with no selected warrior it stays white.
        if (EquipmentMain.selectedWarrior != null && EquipmentMain.selectedWarrior.level < item.lvl_req)
        {
            levelRequired.color = UnityEngine.Color.red;
        }
        else
        {
            levelRequired.color = UnityEngine.Color.white;
        }

        // All stat viewers are hidden first so that lines from a previously shown item do not
        // remain.
        foreach (var caractViewer in caractViewerList)
        {
            caractViewer.SetActive(false);
        }

        if (categoryText != null)
        {
            loadCategoryForItem(item);
        }

        int indexCaractViewer = 0;

        ObjectWithCaract owc = new ObjectWithCaract();
        var myType = owc.GetType();
        // Each PropertyInfo comes from ObjectWithCaract but is read from item, which relies on
        // item being an instance of the declaring type; the value goes through ToString and
        // int.Parse, so it must print as an integer.
        var infos = new List<PropertyInfo>(myType.GetProperties());
        var index = 0;
        foreach (var info in infos)
        {
            int value = int.Parse(info.GetValue(item, null).ToString());
            // Zero stats are skipped, so viewers are packed in order: with stats 0, 5, 0, -2 the
            // first viewer shows 5 and the second shows -2. Stats beyond the pool size are logged
            // and dropped.
            if (value != 0)
            {
                if (index >= caractViewerList.Count)
                {
                    Debug.LogError("Error : can't manage more than 3 caract");
                    continue;
                }
                caractViewerList.ElementAt(index).GetComponent<CaractViewer>().showReductionInPourcent = false;
                caractViewerList.ElementAt(index).SetActive(true);
                caractViewerList.ElementAt(index).GetComponent<CaractViewer>().loadWithCaract(value, info.Name);
                indexCaractViewer++;
                index++;
            }

        }

        if (quantityText != null)
        {
            // The quantity appears as e.g. "3x" only when more than one copy is in the inventory.
            if (InventoryService.GetNumberOfItem(item.item_id) > 1)
            {
                quantityText.SetActive(true);
                quantityText.GetComponent<Text>().text = InventoryService.GetNumberOfItem(item.item_id) + "x";
            }
            else
            {
                quantityText.SetActive(false);
            }
        }

        if (item.isEnchanted)
        {
            if (enchantedStar != null)
            {
                enchantedStar.SetActive(true);
            }
            if (enchantedBorder != null)
            {
                enchantedBorder.SetActive(true);
            }
        }

        // Star and border end up matching isEnchanted, whatever was set earlier in the method.
        if (enchantedStar != null)
        {
            enchantedStar.SetActive(item.isEnchanted);
        }

        if (enchantedBorder != null)
        {
            enchantedBorder.SetActive(item.isEnchanted);
        }


        if (item.effectId != 0)
        {
            // A panel without an effect list logs and returns here, so for items with an effect
            // the info text below is not updated.
            if (effectOnItemList == null)
            {
                Debug.LogError("Effect list not managed on this item !!!");
                return;
            }
            effectOnItemList.gameObject.SetActive(true);
            // Existing effect entries are destroyed before one new entry is created from the
            // prefab, so the list holds only the current item's effect. effectId is used as a
            // position in effectList, and the scale is reset to 1 after reparenting.
            foreach (Transform child in effectOnItemList.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            GameObject effectOnItemObject = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/equipment/effectOnItem"));
            effectOnItemObject.GetComponent<effectOnItem>().loadForEffect(GameModel.Instance.effectList.ElementAt(item.effectId), item.effectLevel);
            effectOnItemObject.transform.SetParent(effectOnItemList.transform);
            effectOnItemObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (effectOnItemList != null)
        {
            effectOnItemList.gameObject.SetActive(false);
        }

        // Panels without infoText stop here.
        if (infoText == null)
        {
            return;
        }
        // The info text starts hidden, and each matching check below shows it and replaces the
        // key. Later checks win, so an item with both an XP bonus and a gold bonus shows
        // BONUS_GOLD_DESC.
        infoText.gameObject.SetActive(false);

        if (item.removeAllEffects == true)
        {
            infoText.gameObject.SetActive(true);
            infoText.key = "REMOVE_ALL_NEGATIVE_EFFECT";
            infoText.reloadText();
        }

        if (item.type == 3)
        {
            infoText.gameObject.SetActive(true);
            infoText.key = "RESOURCE_DESCRIPTION";
            infoText.reloadText();
        }

        if (item.isStartingItem || item.needDesc)
        {
            infoText.gameObject.SetActive(true);
            // Starting items and items flagged needDesc use a key built from the item name plus
            // "_DESC".
            infoText.key = item.name + "_DESC";
            infoText.reloadText();
        }

        if (item.expBonus > 0)
        {
            infoText.gameObject.SetActive(true);
            infoText.key = "BONUS_XP_DESC";
            infoText.reloadText();
        }

        if (item.goldBonus > 0)
        {
            infoText.gameObject.SetActive(true);
            infoText.key = "BONUS_GOLD_DESC";
            infoText.reloadText();
        }
    }

    public void loadCategoryForItem(Item item)
    {
        // Type 1 maps to potion, 3 to resource and 2 to an equipment slot label. Any other type
        // leaves categoryText unchanged, as does an unknown place after it is logged.
        switch (item.type)
        {
            case 3:
                categoryText.text = Strings.Get("RESOURCE");
                break;
            case 1:
                categoryText.text = Strings.Get("POTION");
                break;
            case 2:
                switch (item.place)
                {
                    case Place.WEAPON:
                        // Weapons are split by the twoHandedWeapon flag.
                        if (item.twoHandedWeapon)
                        {
                            categoryText.text = Strings.Get("TWO_HANDED_WEAPON");
                        }
                        else
                        {
                            categoryText.text = Strings.Get("WEAPON");
                        }
                        break;
                    case Place.LEFT_HAND:
                        categoryText.text = Strings.Get("LEFT_HAND");
                        break;
                    case Place.ARMOR:
                        categoryText.text = Strings.Get("ARMOR");
                        break;
                    case Place.HELMET:
                        categoryText.text = Strings.Get("HELMET");
                        break;
                    case Place.BOOTS:
                        categoryText.text = Strings.Get("BOOTS");
                        break;
                    case Place.BELT:
                        categoryText.text = Strings.Get("BELT");
                        break;
                    case Place.RING:
                        categoryText.text = Strings.Get("RING");
                        break;
                    case Place.AMULET:
                        categoryText.text = Strings.Get("AMULET");
                        break;
                    default:
                        Debug.LogError("Place : " + item.place + " not manage");
                        break;
                }
                break;
        }
    }

}
