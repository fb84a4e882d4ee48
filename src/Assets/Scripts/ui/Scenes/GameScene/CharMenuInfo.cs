/*
 * Shows one warrior's face and level, and on click opens the team's character window on that
 * warrior.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharMenuInfo : MonoBehaviour
{
    public Image faceImage;
    public Text levelText;

    public Warrior warrior;

    public void loadWithWarrior(Warrior warrior)
    {
        this.warrior = warrior;
        // A null warrior hides the entry and leaves the face and level as they were.
        gameObject.SetActive(warrior != null);
        if (warrior == null)
        {
            return;
        }
        faceImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(warrior.getFaceName());
        levelText.text = "" + warrior.level;
    }

    public void OnMouseUp()
    {
        if (warrior == null)
        {
            return;
        }
        // Requires a TeamLoader on this object or a parent to supply the window.
        EquipmentMain characterWindow = GetComponentInParent<TeamLoader>().GetCharacterInformationWindow();
        characterWindow.gameObject.SetActive(true);
        characterWindow.selectWarrior(warrior);
    }
}
