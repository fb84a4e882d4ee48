/*
 * Local data with one level record per crafter id; a lookup returns the first record with that id
 * or, on a miss, appends and returns a new one, so it never returns null. The new record is not
 * saved here.
 */
using System.Collections.Generic;

public class Workshop : LocalDataObject
{
    public string STORAGE_FILE = "workshop.json";

    public List<CrafterLevel> crafterLevelList;

    public Workshop()
    {
        crafterLevelList = new List<CrafterLevel>();
    }

    public CrafterLevel getCrafterLevelForCrafterId(int crafterId)
    {
        foreach (CrafterLevel crafterLevel in crafterLevelList)
        {
            if (crafterLevel.crafterId == crafterId)
            {
                return crafterLevel;
            }
        }
        return initializeCrafter(crafterId);
    }

    public CrafterLevel initializeCrafter(int crafterId)
    {
        CrafterLevel crafterLevel = new CrafterLevel();
        crafterLevel.crafterId = crafterId;
        crafterLevelList.Add(crafterLevel);
        return crafterLevel;
    }
}
