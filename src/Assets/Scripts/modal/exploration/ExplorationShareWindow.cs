/*
 * Fills a share picture for the current team. Each warrior's fight sprite goes into the character
 * image and the shadow image at the same index, and the dungeon theme number picks the background.
 * Slots are filled in team list order, so both image lists need at least as many entries as there
 * are warriors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ExplorationShareWindow : MonoBehaviour
{
    public Image backgroundImage;

    public List<Image> charImageList;
    public List<Image> charShadowImageList;

	// Use this for initialization
	public void Start ()
	{
        
	}

    public void LoadForCurrentTeam()
    {
        int index = 0;
        foreach (Warrior warrior in PlayerModel.Instance.team.warriorList)
        {
            // For example, class id 3 gives sprites/fight/characters/char_3/ followed by the skin
            // string, with char_3_fight_0 appended directly after it.
            string warriorArtFile = "sprites/fight/characters/char_" + warrior.getClasse().classeId + "/" + warrior.getSkinString() + "char_" + warrior.getClasse().classeId + "_fight_0";
            // A missing sprite is only logged, and the null result is still assigned below.
            if (SpriteCacheGetter.GetSpriteCache().GetSprite(warriorArtFile) == null)
            {
                Debug.Log("sprite not found : " + warriorArtFile);
            }
            charImageList.ElementAt(index).sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(warriorArtFile);
            charShadowImageList.ElementAt(index).sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(warriorArtFile);
            index++;
        }

        int theme = DungeonModel.Instance.dungeon.theme;
        string pathToIllu = "sprites/fight/themes/theme_" + theme + "/theme_" + theme + "_background";
        backgroundImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(pathToIllu);
    }

}
