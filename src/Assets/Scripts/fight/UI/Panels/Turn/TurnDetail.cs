/*
 * Shows one fighter's face in the turn order. RefreshWithFighter stores the fighter and sets the
 * face sprite, the turn star, the background color and a faded look for dead fighters. LateUpdate
 * keeps the sprite name and hides the face behind a bush until the fighter is discovered. Hovering
 * opens the info panel and releasing a click opens the full detail, both only when the fight
 * allows interaction and the fighter is discovered.
 */
using AssemblyCSharp;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TurnDetail : MonoBehaviour {

    public SpriteRenderer charFaceSprite;
    public GameObject star;
    public GameObject faceBackground;
    public GameObject deathIcon;
    public string spriteName;
    private bool DEBUG_SPEED_VALUE = false;// put this at false when you finish to debug
    public GameObject debugSpeed;

    public bool hisTurn;

    private Fighter fighter;

    public GameObject bush;

    // Use this for initialization
    void Start () {

        // The speed label appears only when both the global debug flag and this local flag are
        // true, though RefreshWithFighter always writes its text.
        if(DevUtils.IS_DEBUG && DEBUG_SPEED_VALUE) {
            debugSpeed.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void LateUpdate() {
        if (charFaceSprite.sprite != null) {
            charFaceSprite.sprite.name = spriteName;
        }

        if(fighter != null) {
            bush.SetActive(!fighter.isDiscovered);
            charFaceSprite.gameObject.SetActive(fighter.isDiscovered);
        }
    }

    void OnMouseOver() {

        if (!FightModel.Instance.canInteract()) {
            return;
        }

        if(!fighter.isDiscovered) {
            return;
        }

        CursorManager.SetViewInfoCursor();

        // isHovered is set while the pointer is over the tile or pressed on it, and cleared on
        // exit and on release.
        fighter.isHovered = true;

        FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(fighter);
    }
    
    void OnMouseExit() {
        fighter.isHovered = false;

        CursorManager.SetDefaultCursor();
    }

    void OnMouseDown() {
        fighter.isHovered = true;
    }

    void OnMouseUp() {
        fighter.isHovered = false;

        if (!FightModel.Instance.canInteract()) {
            return;
        }

        if (!fighter.isDiscovered) {
            return;
        }

        // The full detail opens only once fightMain reports detailLoaded.
        if (!FightModel.Instance.fightMain.detailLoaded) {
            return;
        }

        FightModel.Instance.fightMain.fighterFullDetail.loadForFighter(fighter);
    }

    public void RefreshWithFighter(Fighter fighter, bool hisTurn) {

        // need to had hack because fighter is initialized before Instance.fightMain (when they use Hop)
        if (FightModel.Instance.fightMain != null && FightModel.Instance.fightMain.fightIsOver) {
            return;
        }

        this.fighter = fighter;
        debugSpeed.GetComponent<Text>().text = fighter.getFighter().speed + "";
        spriteName = fighter.getFaceName();
        this.hisTurn = hisTurn;
        charFaceSprite.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(fighter.getFaceName());

        star.SetActive(hisTurn);

        //set background color depends on theme colors

        if (hisTurn) {
            // Themes count from 1: theme 1 uses the first color of themeColorList.
            int theme = DungeonModel.Instance.dungeon.theme;

            if(ColorsUtil.themeColorList().Count < theme) {
                Debug.LogError("theme " + theme + " doesn't have color associated");
            }

            faceBackground.GetComponent<SpriteRenderer>().color = ColorsUtil.themeColorList().ElementAt(theme - 1);
        }
        else {
            // Tiles whose turn it is not get a nearly transparent white background with alpha
            // 0.06.
            faceBackground.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.06f);
        }

        // Fighters with zero or less life are drawn at 30% opacity.
        if(fighter.getFighter().life <= 0) {
            charFaceSprite.color = new Color(1, 1, 1, 0.3f);
        }
        else {
            charFaceSprite.color = new Color(1, 1, 1, 1);
        }
    }
}
