/*
 * Picks a random inspectable element from the game model for a secondary event and lets the
 * element decide the event's type. That type then drives the rest: a random item or effect drawn
 * from the game model's lists, a localized text key, an icon path built from the element's name,
 * and the type-group checks. Call generateSecondaryEvent before the name and text methods, because
 * they read inspectableElement and secondaryEventType. The icon lookup regenerates the event if
 * the element is still missing.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.UI;

public class SecondaryEvent   
{
    /// <summary>
    /// Set by generateSecondaryEvent; getSecondaryEventName dereferences it without a null check.
    /// </summary>
    public InspectableElement inspectableElement;
    public SecondaryEventType secondaryEventType;
    /// <summary>
    /// XmlIgnore keeps this field out of XmlSerializer output, so it is absent after
    /// deserialization.
    /// </summary>
    [XmlIgnore]
    public SecondaryEventImage secondaryEventImage;
    public Effect selectedEffect;
    public Item selectedItem;
    /// <summary>
    /// XmlSerializer requires a public parameterless constructor; the fields stay unset until
    /// generateSecondaryEvent runs or the serializer fills them.
    /// </summary>
    public SecondaryEvent()
    {


    }

    public void generateSecondaryEvent()
    {
        // An empty element list makes ElementAt(0) throw; the exception is caught and its message
        // sent to the server, leaving both fields unchanged.
        try
        {
            List<InspectableElement> elemList = GameModel.Instance.inspectableElementList;
            // Unity's integer Random.Range excludes the upper bound, so with 5 elements the index
            // is 0 to 4.
            inspectableElement = elemList.ElementAt(UnityEngine.Random.Range(0, elemList.Count));
            secondaryEventType = inspectableElement.GetGenerateSecondaryEventType();
        }
        catch (Exception e)
        {
            PlayerModel.Instance.exploMain.sendErrorToServer(e.Message);
        }
    }

    public Item getItemForSecondaryEvent(int itemLevel)
    {
        // Types not listed in the switch leave itemType at 0, and that value is what
        // getAllItemByType is queried with.
        int itemType = 0;
        switch (secondaryEventType)
        {
            case SecondaryEventType.RESOURCE: itemType = 3; break;
            case SecondaryEventType.POTION: itemType = 1; break;
            case SecondaryEventType.ITEM: itemType = 2; break;
            // WATER skips the level filtering and always returns the item with id 1001.
            case SecondaryEventType.WATER:
                return GameModel.Instance.getItem(1001);
        }
        List<Item> possItem = GameModel.Instance.getAllItemByType(itemType);
        int minItemLevel = ItemLevelUtil.getMinLevelForItemLevel(itemLevel);
        // Items marked ignoreLevel pass at any level; the rest need lvl_req inside [minItemLevel,
        // itemLevel] inclusive. If the minimum were 7, itemLevel 10 would accept lvl_req 7 to 10.
        // Items marked onlyAvailableInDrop are always excluded.
        List<Item> possibleItem = possItem.Where((Item o) => (o.ignoreLevel || (o.lvl_req <= itemLevel && o.lvl_req >= minItemLevel)) && !o.onlyAvailableInDrop).ToList<Item>();
        Debug.Log("Number of item possible : " + possibleItem.Count + " for item level : " + minItemLevel + " to " + itemLevel);
        int itemRandomIndex = UnityEngine.Random.Range(0, possibleItem.Count);

        // If nothing matched, Random.Range(0, 0) returns 0, which equals the count, so this branch
        // catches the empty list and returns null.
        if (itemRandomIndex >= possibleItem.Count)
        {
            Debug.LogError("impossible to get item " + itemRandomIndex + " in possible item list with count : " + possibleItem.Count);
            return null;
        }

        return possibleItem.ElementAt(itemRandomIndex);
    }

    public Effect getEffectForSecondaryEvent(SecondaryEventType esType)
    {
        List<Effect> possEffects = new List<Effect>();
        foreach (Effect effect in GameModel.Instance.effectList)
        {
            // This check comes before the availableInSecondaryEvent test, so effect 14 qualifies
            // for DRUNK_EFFECT even if not flagged as available. For DRUNK_EFFECT every other
            // effect falls into the switch, which has no case for it.
            if (esType == SecondaryEventType.DRUNK_EFFECT && effect.effectId == 14)
            {
                possEffects.Add(effect);
            }
            else
            if (effect.availableInSecondaryEvent)
            {
                switch (esType)
                {
                    case SecondaryEventType.BUFF:
                        if (effect.buff)
                        {
                            possEffects.Add(effect);
                        }
                        break;
                    case SecondaryEventType.DEBUFF:
                        // DEBUFF and DAMAGE_DEBUFF split non-buff effects by damagePerTurn:
                        // exactly 0 versus above 0.
                        if (!effect.buff && effect.damagePerTurn == 0)
                        {
                            possEffects.Add(effect);
                        }
                        break;
                    case SecondaryEventType.DAMAGE_DEBUFF:
                        if (!effect.buff && effect.damagePerTurn > 0)
                        {
                            possEffects.Add(effect);
                        }
                        break;
                    case SecondaryEventType.POISON:
                        if (effect.effectId == 4)
                        {
                            possEffects.Add(effect);
                        }
                        break;
                }
            }
        }

        // Types with no case above, such as HEAL, always end up here and return null.
        if(possEffects.Count == 0)
        {
            Debug.LogError("no effect possible found for secondary event = " + esType);
            return null;
        }

        int randomEffect = UnityEngine.Random.Range(0, possEffects.Count);

        Debug.Log("secondary event, possible effect number : " + possEffects.Count + " for " + esType + " selected index : " + randomEffect);

        return possEffects.ElementAt(randomEffect);
    }

    public string getSecondaryEventName()
    {
        string elemName = inspectableElement.name.ToLower();
        // A name "Chest" becomes "chest", or "chest_" plus the dungeon theme when the element
        // adapts to the theme.
        if (inspectableElement.adaptableOnTheme)
        {
            elemName += "_" + DungeonModel.Instance.dungeon.theme;
        }
        return elemName;
    }

    string getSecondaryEventImageName()
    {
        // Regenerating replaces both the element and secondaryEventType with a new random pick, so
        // the type can change as a side effect of fetching the image.
        if(inspectableElement == null){
            Debug.LogError("inspectableElement is null, should never happens !!");
            generateSecondaryEvent();
        }
        return getSecondaryEventName() + "_icon";
    }

    public string getSecondaryEventImagePath()
    {
        // With the "chest" example this yields "sprites/mapping/icons/chest_icon".
        return "sprites/mapping/icons/" + getSecondaryEventImageName();
    }

    public string getSecondaryEventTextKeyForType()
    {
        // All the debuff-like types share one key, as do RESOURCE with WATER and the three heal
        // types.
        switch (secondaryEventType)
        {
            case SecondaryEventType.BUFF:
                return "SECONDARY_EVENT_TEXT_BUFF";
            case SecondaryEventType.DEBUFF:
            case SecondaryEventType.POISON:
            case SecondaryEventType.DAMAGE_DEBUFF:
            case SecondaryEventType.DRUNK_EFFECT:
                return "SECONDARY_EVENT_TEXT_DEBUFF";
            case SecondaryEventType.ITEM:
                return "SECONDARY_EVENT_TEXT_ITEMS";
            case SecondaryEventType.POTION:
                return "SECONDARY_EVENT_TEXT_POTION";
            case SecondaryEventType.RESOURCE:
            case SecondaryEventType.WATER:
                return "SECONDARY_EVENT_TEXT_RESOURCES";
            case SecondaryEventType.HEAL:
            case SecondaryEventType.MANA_HEAL:
            case SecondaryEventType.STAMINA_HEAL:
                return "SECONDARY_EVENT_TEXT_HEAL";

        }
        // MONSTERS has no case, so it reaches this fallback and returns "ERROR".
        Debug.Log("can't find text for secondary event type:  " + secondaryEventType);
        return "ERROR";
    }

    public string getSecondaryEventTextForType()
    {
        return Strings.Get(getSecondaryEventTextKeyForType());
    }

    public bool isBuffOrDebuffEvent()
    {
        switch (secondaryEventType)
        {
            case SecondaryEventType.POISON:
            case SecondaryEventType.DAMAGE_DEBUFF:
            case SecondaryEventType.DRUNK_EFFECT:
            case SecondaryEventType.BUFF:
            case SecondaryEventType.DEBUFF:
                return true;
        }
        return false;
    }

    public bool isItemEvent()
    {
        switch (secondaryEventType)
        {
            case SecondaryEventType.RESOURCE:
            case SecondaryEventType.POTION:
            case SecondaryEventType.ITEM:
            case SecondaryEventType.WATER:
                return true;
        }
        return false;
    }

    public bool isARegenEvent()
    {
        switch (secondaryEventType)
        {
            case SecondaryEventType.HEAL:
            case SecondaryEventType.MANA_HEAL:
            case SecondaryEventType.STAMINA_HEAL:
                return true;
        }
        return false;
    }

    public bool isAFight()
    {
        switch (secondaryEventType)
        { 
           case SecondaryEventType.MONSTERS:
                return true;
        }
        return false;
    }
    /// <summary>
    /// Returns an empty string for every type outside the three heal types.
    /// </summary>
    public string regenTypeText()
    {
        switch (secondaryEventType)
        {
            case SecondaryEventType.HEAL:
                return "Life";
            case SecondaryEventType.MANA_HEAL:
                return "Mana";
            case SecondaryEventType.STAMINA_HEAL:
                return "Stamina";
        }
        Debug.Log("can't find text for regen type:  " + secondaryEventType);
        return string.Empty;
    }
}
