using System.Collections.Generic;

public class SkinManager
{
    public List<string> unlockedSkinList;

    public SkinManager()
    {
        unlockedSkinList = new List<string>();
    }

    public bool hasUnlockAllSkin
    {
        get { return unlockedSkinList.Contains("unlock_all_skins"); }
    }

    public bool hasUnlockedPack2
    {
        get { return unlockedSkinList.Contains("unlock_pack_2_skins"); }
    }

    public bool HasUnlockSkin(string productId)
    {
        if (unlockedSkinList.Contains(productId))
        {
            return true;
        }
        return (hasUnlockAllSkin && productId.EndsWith("_skin_1")) || (hasUnlockedPack2 && productId.EndsWith("_skin_2"));
    }

    public void UnlockSkin(string productId)
    {
        if (!unlockedSkinList.Contains(productId))
        {
            unlockedSkinList.Add(productId);
        }
    }
}
