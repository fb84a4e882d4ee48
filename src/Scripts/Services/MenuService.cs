/*
 * Decides which main-menu features are open, from build flags in DevUtils and the player's
 * finished quests, and maps scene names to menu button types. isButtonAccessible routes a button
 * type to the matching check, so callers can gate a button by its type alone.
 */
using UnityEngine;

public class MenuService
{
    public MenuService()
    {

    }

    public static bool canAccessArena()
    {
        if (DevUtils.IS_NETWORK_RESTRICTED)
        {
            return false;
        }
        // The arena opens after quest 5, and friendly matches follow the same rule.
        return PlayerService.hasFinishQuest(5);
    }

    public static bool canPlayBetweenFriends()
    {
        return canAccessArena();
    }

    public static bool canAccessTavern()
    {
        // The tavern needs no quest but is closed in demo and network-restricted builds.
        if (DevUtils.IS_DEMO || DevUtils.IS_NETWORK_RESTRICTED)
        {
            return false;
        }
        return true;
    }

    public static bool canAccessShop()
    {
        return PlayerService.hasFinishQuest(2);
    }

    public static bool canAccessWorkshop()
    {
        return PlayerService.hasFinishQuest(4);
    }

    public static bool canAccessMyDungeons()
    {
        if (DevUtils.IS_NETWORK_RESTRICTED)
        {
            return false;
        }
        // Demo builds open it once the build's quest limit is finished; otherwise quest 5 is
        // needed, as for the arena.
        if (DevUtils.IS_DEMO && PlayerService.hasFinishQuest(DevUtils.getQuestLimitForBuildType()))
        {
            return true;
        }
        return PlayerService.hasFinishQuest(5);
    }

    public static MenuButtonType getMenuButtonTypeForScene(string scene)
    {
        if (scene == "ArenaScene")
        {
            return MenuButtonType.ARENA_BUTTON;
        }
        if (scene == "ShopScene")
        {
            return MenuButtonType.SHOP_BUTTON;
        }
        if (scene == "CraftScene")
        {
            return MenuButtonType.WORKSHOP_BUTTON;
        }
        if (scene == "BuilderScene")
        {
            return MenuButtonType.MY_DUNGEONS_BUTTON;
        }
        if (scene == "InfiniteDungeonScene")
        {
            return MenuButtonType.INFINITE_DUNGEON_BUTTON;
        }
        if (scene == "SkinScene")
        {
            return MenuButtonType.SKIN_BUTTON;
        }
        // Names must match exactly; any other scene, including unknown ones, maps to OTHER.
        return MenuButtonType.OTHER;
    }

    public static bool isButtonAccessible(MenuButtonType buttonType)
    {
        switch (buttonType)
        {
            case MenuButtonType.SHOP_BUTTON:
                return MenuService.canAccessShop();
            case MenuButtonType.WORKSHOP_BUTTON:
                return MenuService.canAccessWorkshop();
            case MenuButtonType.MY_DUNGEONS_BUTTON:
                return MenuService.canAccessMyDungeons();
            case MenuButtonType.TAVERN_BUTTON:
                return MenuService.canAccessTavern();
            case MenuButtonType.ARENA_BUTTON:
                return MenuService.canAccessArena();
        }
        // Types without a case, such as INFINITE_DUNGEON_BUTTON, SKIN_BUTTON and OTHER, are always
        // accessible.
        return true;
    }
}
