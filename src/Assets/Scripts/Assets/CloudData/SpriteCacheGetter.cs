using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Xml.Serialization;

public class SpriteCacheGetter
{
    public SpriteCacheGetter()
    {
    }

    /// <summary>
    /// Checked in this order: a running fight takes precedence over the campaign, which takes
    /// precedence over the other scenes, so the first non-null owner wins.
    /// </summary>
    public static SpriteImageCaching GetSpriteCache()
    {
        // attention a ne pas renvoyer du null ici ! ca peut entrainer des freeze qqpart
        if (FightModel.Instance.fightMain != null)
        {
            // si on se trouve dans un combat : utilisation du cache du combat
            if (FightModel.Instance.fightMain.imageCaching == null)
            {
                // The new cache is not stored on the fight, so each call gets a separate empty
                // one.
                return new SpriteImageCaching();
            }
            return FightModel.Instance.fightMain.imageCaching;
        }
        if (PlayerModel.Instance.campaignMain != null)
        {
            if (PlayerModel.Instance.campaignMain.imageCaching == null)
            {
                return new SpriteImageCaching();
            }
            return PlayerModel.Instance.campaignMain.imageCaching;
        }
        if (PlayerModel.Instance.exploMain != null)
        {
            // si on se trouve dans une exploration
            return PlayerModel.Instance.exploMain.imageCaching;
        }
        if (PlayerModel.Instance.skinScene != null)
        {
            return PlayerModel.Instance.skinScene.imageCaching;
        }
        if (PlayerModel.Instance.menuMain != null)
        {
            // si on se trouve dans le menu d'accueil
            return PlayerModel.Instance.menuMain.imageCaching;
        }
        if (PlayerModel.Instance.dungeonCreationMain != null)
        {
            return PlayerModel.Instance.dungeonCreationMain.imageCaching;
        }
        if (PlayerModel.Instance.shopMain != null)
        {
            // si on se trouve dans le shop
            return PlayerModel.Instance.shopMain.imageCaching;
        }
        else if (PlayerModel.Instance.craftMain != null)
        {
            return PlayerModel.Instance.craftMain.imageCaching;
        }

        // Reached when no owner is set; a throwaway cache is returned instead of null.
        Debug.LogError("no sprite cache defined !");

        return new SpriteImageCaching();
    }
}
