/*
 * Opens the out-of-fight skill modal: it stops map scrolling, sets itself as charSkillToUse's
 * linked modal, shows itself and loads the skill for the dungeon's current room.
 */
using UnityEngine;

public class SkillOutFightModal : MonoBehaviour
{
    public CharSkillToUse charSkillToUse;
    // Use this for initialization
    void Start()
    {

    }

    public void load(Skill skill, Warrior warrior)
    {
        PlayerModel.Instance.exploMain.explorationMap.stopScroll();
        charSkillToUse.linkedModal = gameObject;
        gameObject.SetActive(true);
        charSkillToUse.loadWithSkillAndWarrior(skill, warrior, false, DungeonModel.Instance.currentRoomIndex);
    }
}
