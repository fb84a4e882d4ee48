/*
 * Drives one portrait tile in the skin scene. Load resolves a warrior for the tile's class and
 * shows its face sprite. Select moves the highlight to this tile and asks the scene to load that
 * warrior's skins, and Unselect clears the highlight and the class background. Tiles coordinate
 * through PlayerModel.Instance.skinScene.selectedCharacter, which each Select reads to unselect
 * the previous tile and then overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CharacterFace : MonoBehaviour {

    /// <summary>
    /// Used as the class index into classeList, as the suffix of the Strings key (index 2 gives
    /// "char_2"), and as the index into the scene's characterBackgroundList.
    /// </summary>
    public int characterIndex;
    public bool locked;
    public bool selected;
    public Image face;
    public GameObject lockChara;
    public GameObject unselectedBorder;
    public GameObject selectedBorder;
    public Warrior myWarrior;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Load()
    {
        myWarrior = null;
        myWarrior = TeamService.GetWarriorOfClass(characterIndex);
        string faceName;
        // With no team warrior of this class, the face comes from the class at characterIndex with
        // skin 0, and a new Warrior(characterIndex, 1, 1) is created, so myWarrior is non-null
        // after Load either way.
        if (myWarrior != null)
        {
            faceName = GameModel.Instance.classeList.ElementAt(myWarrior.classeId).getFaceName(myWarrior.skin);
        }
        else
        {
            faceName = GameModel.Instance.classeList.ElementAt(characterIndex).getFaceName(0);
            myWarrior = new Warrior(characterIndex, 1, 1);
        }
        
        if (faceName != null)
        {
            face.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(faceName);
        }
    }

    public void Select()
    {
        // Clears whichever tile the scene currently marks as selected, possibly this same one; the
        // highlight is reapplied below when myWarrior is set.
        PlayerModel.Instance.skinScene.characterFaceList[PlayerModel.Instance.skinScene.selectedCharacter].Unselect();
        if (myWarrior != null)
        {
            selected = true;
            unselectedBorder.SetActive(false);
            selectedBorder.SetActive(true);
            PlayerModel.Instance.skinScene.selectedCharacter = characterIndex;
            PlayerModel.Instance.skinScene.currentCharSelected = characterIndex;
            PlayerModel.Instance.skinScene.characterName.text = Strings.Get("char_" + characterIndex);
        
            PlayerModel.Instance.skinScene.LoadSkinPanelForWarrior(myWarrior);
            PlayerModel.Instance.skinScene.characterBackgroundList[characterIndex].SetActive(true);
        }
    }

    public void Unselect()
    {
        selected = face != null;
        unselectedBorder.SetActive(true);
        selectedBorder.SetActive(false);
        PlayerModel.Instance.skinScene.characterBackgroundList[characterIndex].SetActive(false);
    }
}
