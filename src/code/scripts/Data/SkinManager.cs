/*
 * Tracks the skin product ids the player owns. HasUnlockSkin accepts an id found in
 * unlockedSkinList, or on Steam a "_skin_" id whose DLC is installed, or an id ending in "_skin_1"
 * or "_skin_2" covered by the unlock-all or pack 2 entry.
 */
using System;
using System.Collections.Generic;

public class SkinManager
{
    // Steam DLC app id of each skin (_skin_N): placeholders, the real ids are not in the sources; skin 0 is the base skin, no DLC
    private static readonly uint[] SKIN_PACK_DLC_IDS = { 0, 1000001, 1000002, 1000003 };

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
        if (DevUtils.shouldUseSteam() && productId.Contains("_skin_") && Steamworks.SteamApps.BIsDlcInstalled(new Steamworks.AppId_t(GetDLCIDOfSkin(productId))))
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

    public static uint GetDLCIDOfSkin(string productId)
    {
        // The number after the last "_skin_" indexes SKIN_PACK_DLC_IDS, so "x_skin_2" gives index
        // 2; a non-numeric suffix makes int.Parse throw, and an index above 3 throws
        // IndexOutOfRangeException.
        int pack = int.Parse(productId.Substring(productId.LastIndexOf("_skin_") + "_skin_".Length));
        return SKIN_PACK_DLC_IDS[pack];
    }

    public void RestorePurchaseAndroid()
    {
        Action<UM_PurchaseResult> restore = result =>
        {
            if (result.isSuccess)
            {
                UnlockSkin(result.product.id);
            }
        };
        // Each successful result this handler sees unlocks that product id; failed results are
        // ignored.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += restore;
        UM_InAppPurchaseManager.Client.RestorePurchases();
    }
}
