using System.IO;
using UnityEngine;

public class PreviewWorkshopUtils
{
    // NONE means no choice yet and CUSTOM is a file of the player's: neither is a stock preview
    public static bool displayedInPreviewList(PreviewAvailableEnum preview)
    {
        return preview != PreviewAvailableEnum.NONE && preview != PreviewAvailableEnum.CUSTOM;
    }

    // THEME_n_INTRO is the intro image of theme n; a dungeon without stock preview shows the first theme's
    public static string getLocalPathForPreview(PreviewAvailableEnum preview)
    {
        string name = preview.ToString();
        int theme = name.StartsWith("THEME_") ? int.Parse(name.Split('_')[1]) : 1;
        return "sprites/exploration/intro/intro_" + theme + "_background";
    }

    public static string savePreviewInLocalAndReturnPath(PreviewAvailableEnum preview)
    {
        string pathFile = Application.persistentDataPath + "/workshop/images/" + preview + ".jpg";
        if (File.Exists(pathFile)) {
            return pathFile;
        }
        Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(getLocalPathForPreview(preview));
        Texture2D texture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
        texture.SetPixels(sprite.texture.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y, (int)sprite.textureRect.width, (int)sprite.textureRect.height));
        texture.Apply();
        Directory.CreateDirectory(Path.GetDirectoryName(pathFile));
        File.WriteAllBytes(pathFile, texture.EncodeToJPG());
        return pathFile;
    }
}
