using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Example: "monster_5_face_1" yields folder "5", and the sprite is looked up as
/// "sprites/monsters/monster_&lt;id&gt;/monster_&lt;id&gt;_face_1".
/// </summary>
public class SpriteReplacer {

    //retourne le chemin du sprite dans le dossier du monstre correspondant à l'id donné
    public static string getNewSpritePath(string spriteName, int monsterId) {
        // The greedy group runs up to the last underscore, so "monster_12_face_1" captures
        // "12_face".
        string folder = Regex.Match(spriteName, "monster_([^)]*)_").Groups[1].Value;

        if (folder.Contains("_")) {
            // Keeps at most two characters: "12_face" becomes "12", and "5_face" becomes "5_",
            // which is trimmed to "5" below.
            folder = folder.Substring(0, 2);
        }

        folder = folder.Replace("_", string.Empty);

        string newSpriteName = "sprites/monsters/monster_" + monsterId + "/" + spriteName.Replace("monster_" + folder, "monster_" + monsterId);

        return newSpriteName;
    }
}
